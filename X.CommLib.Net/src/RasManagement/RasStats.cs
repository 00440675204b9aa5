/*
 * Mirrors the native RAS statistics record: a size field followed by byte and frame counters,
 * error counters, compression ratios, speed and connection duration, all 32-bit and in native
 * order.
 */
using System;
using System.Runtime.InteropServices;

namespace X.CommLib.Net.RasManagement
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct RasStats
    {
        /// <summary>
        /// As with RASCONN, set this to the marshaled size before passing the struct to a RAS call.
        /// </summary>
        public Int32 dwSize;
        public Int32 dwBytesXmited;
        public Int32 dwBytesRcved;
        public Int32 dwFramesXmited;
        public Int32 dwFramesRcved;
        public Int32 dwCrcErr;
        public Int32 dwTimeoutErr;
        public Int32 dwAlignmentErr;
        public Int32 dwHardwareOverrunErr;
        public Int32 dwFramingErr;
        public Int32 dwBufferOverrunErr;
        public Int32 dwCompressionRatioIn;
        public Int32 dwCompressionRatioOut;
        public Int32 dwBps;
        public Int32 dwConnectionDuration;
    };
}
