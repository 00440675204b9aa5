/*
 * Event data whose constructor pairs the caller's message with a fixed ApplicationException in
 * Error.
 */
using System;

namespace X.CommLib.Net.IeManagement
{
    public class IeQuiteEventArgs : IeControlEventArgs
    {
        public IeQuiteEventArgs(string message)
            : base(message, new ApplicationException("浏览器已经退出"))
        {
        }
    }
}
