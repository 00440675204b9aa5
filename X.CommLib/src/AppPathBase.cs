using System;

namespace X.CommLib
{
    /// <summary>
    /// 应用程序路径
    /// </summary>
    public static class AppPathBase
    {
        /// <summary>
        /// 程序运行目录
        /// </summary>
        public static string RunPath => AppDomain.CurrentDomain.BaseDirectory;
    }
}
