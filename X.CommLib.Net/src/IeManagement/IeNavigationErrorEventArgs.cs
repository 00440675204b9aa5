/*
 * Navigation-error event data; the constructor puts a fixed ApplicationException in Error
 * alongside the caller's message.
 */
using System;

namespace X.CommLib.Net.IeManagement
{
    public class IeNavigationErrorEventArgs : IeControlEventArgs
    {
        public IeNavigationErrorEventArgs(string message)
            : base(message, new ApplicationException("浏览器导航时发生错误"))
        {
        }
    }
}
