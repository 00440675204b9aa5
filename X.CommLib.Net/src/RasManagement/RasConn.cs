/*
 * Mirrors the native RASCONN record that RAS connection enumeration fills. The ByValTStr fields
 * are inline fixed-length character buffers sized by SizeConst rather than pointers, so they set
 * the marshaled size that dwSize must match.
 */
using System;
using System.Runtime.InteropServices;

namespace X.CommLib.Net.RasManagement
{
    public struct RASCONN
    {
        //StructSize of RASCONN structure.
        //Must be set before calling RAS functions.
        public Int32 dwSize;
        //Handle to the RAS connection.
        public IntPtr hrasconn;
        //Entry Name.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
        public String szEntryName;
        //Device Type.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public String szDeviceType;
        //Device Name.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
        public String szDeviceName;
    };
}
