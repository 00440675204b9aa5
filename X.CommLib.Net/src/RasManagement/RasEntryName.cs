/*
 * Pairs a RAS phonebook entry name with the dwSize field that starts the native record.
 */
using System.Runtime.InteropServices;

namespace X.CommLib.Net.RasManagement
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct RasEntryName
    {
        public int dwSize;
        public string szEntryName;
    }
}
