/*
 * Small helpers for machine facts: the logical processor count and a stable id for the machine and
 * user.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace X.CommLib.Miscellaneous
{
    /// <summary>
    /// 系统信息
    /// </summary>
    public static class GetSystemInfo
    {
        public static int GetProcessCoreCount()
        {
            return Environment.ProcessorCount;
        }

        /// <summary>
        /// 由机器名和用户名生成的固定标识
        /// </summary>
        public static string GetClientMachineId()
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "\\" + Environment.UserName));
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
            }
        }
    }
}
