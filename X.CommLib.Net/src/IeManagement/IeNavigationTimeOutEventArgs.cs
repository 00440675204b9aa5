/*
 * Navigation-timeout event data that sets Error to a fixed ApplicationException next to the
 * caller's message.
 */
using System;

namespace X.CommLib.Net.IeManagement
{
    public class IeNavigationTimeOutEventArgs : IeControlEventArgs
    {
        public IeNavigationTimeOutEventArgs(string message)
            : base(message, new ApplicationException("浏览器导航时超时错误"))
        {
        }
    }
}
