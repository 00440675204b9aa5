using System;
using System.Linq;
using System.Security.AccessControl;
using X.CommLib.Miscellaneous;
using X.CommLib.Net.RasManagement;
namespace X.CommLib.Net.RasManagement
{
    public class RasDialParams
    {
        public string Account { get; set; }
        public string Pass { get; set; }
        /// <summary>
        /// Gets or sets the name of the conn.
        /// </summary>
        /// <value>
        /// The name of the conn.
        /// </value>
        public string ConnName { get; set; }
        /// <summary>
        /// Gets or sets the book.
        /// 定义 拨号 地址本(文件) 下面的名为 ConnName 的 配置信息 
        /// </summary>
        /// <value>
        /// The book.
        /// </value>
        public RasDialBookType BookType { get; set; }

        public override string ToString()
        {
            return string.Join(" # ", new string[] { ConnName, Account, Pass });
        }
    }

    /// <summary>
    /// Passing true to Obsolete makes any reference to this type a compile error rather than a
    /// warning.
    /// </summary>
    [Obsolete("没有完全完成", true)]
    public class RasManager_delete
    {

        #region p/invoke

        private const int RAS_MaxEntryName = 256;
        private const int RAS_MaxDeviceType = 16;
        private const int RAS_MaxDeviceName = 128;
        private const int MAX_PATH = 260;
        private const int ERROR_BUFFER_TOO_SMALL = 603;
        private const int ERROR_SUCCESS = 0;

        [System.Runtime.InteropServices.DllImport("rasapi32.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern int RasEnumConnections(
        [System.Runtime.InteropServices.In,
        System.Runtime.InteropServices.Out]
        RASCONN[] rasconn,
        [System.Runtime.InteropServices.In,
        System.Runtime.InteropServices.Out]
        ref int cb,
         out int connections);
        /// <summary>
        /// Uses the two-call pattern: the first call only sizes, and the second fills the buffer.
        /// Throws Win32Exception with the RAS code on failure.
        /// </summary>
        private static RASCONN[] RasEnumConnections()
        {
            // Starts at 0 so the sizing call, made with a null buffer, reports the byte count it
            // needs in cb.
            int cb = 0;
            int connections;
            int result;

            // Estimate the size required for enumeration.
            result = RasEnumConnections(null, ref cb, out connections);

            // If no buffer is passed, the cb is filled with the required size
            // and the return code is ERROR_BUFFER_TOO_SMALL or 0 if no other 
            // RAS connections are active.
            if (result == ERROR_SUCCESS && connections == 0)
            {
                // Returns an empty array, never null, when no connection is active.
                return new RASCONN[0];
            }
            // 603 (ERROR_BUFFER_TOO_SMALL) is the expected reply to the sizing call, so it is
            // treated like success here.
            if (result == ERROR_SUCCESS || result == ERROR_BUFFER_TOO_SMALL)
            {
                // Allocate the structure array to receive data.
                RASCONN[] conns = new RASCONN[connections];

                // The first structure in the array must contain the structure size.
                for (int i = 0; i < conns.Length; i++)
                {
                    conns[i].dwSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(RASCONN));
                }

                // Call again to get the data.
                result = RasEnumConnections(conns, ref cb, out connections);

                if (result != ERROR_SUCCESS)
                {
                    // A connection that appears between the two calls can make this second call
                    // fail with 603.
                    throw new System.ComponentModel.Win32Exception(result);
                }
                return conns;
            }
            else
            {
                throw new System.ComponentModel.Win32Exception(result);
            }
        }
        /// <summary>
        /// Struct RASCONN
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/bb773174(v=vs.85).aspx
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,
            CharSet = System.Runtime.InteropServices.CharSet.Auto,
            Pack = 4)]
        public struct RASCONN
        {
            /// <summary>
            /// dwSize must stay the first field, since the API reads it to check the structure
            /// size.
            /// </summary>
            public int dwSize;
            public IntPtr hrasconn;
            /// <summary>
            /// With CharSet.Auto on NT-based Windows these are inline UTF-16 buffers, so SizeConst
            /// counts characters, not bytes.
            /// </summary>
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = RAS_MaxEntryName + 1)]
            public string szEntryName;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = RAS_MaxDeviceType + 1)]
            public string szDeviceType;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = RAS_MaxDeviceName + 1)]
            public string szDeviceName;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string szPhonebook;
            public int dwSubEntry;
            public Guid guidEntry;
            public int dwFlags;
            public long luid;

        }

        #endregion p/invoke
        public RasManager_delete()
        {

            // The result is discarded, but construction still throws Win32Exception on any RAS
            // error.
            var conns = RasEnumConnections();

        }
        static void TestRasManager()
        {
            new ObjectDetailOutput(new RasManager_delete());
        }
    }
}
