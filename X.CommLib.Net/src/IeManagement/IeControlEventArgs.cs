/*
 * Event data for browser-control events: a message, an optional exception and a free Tag object;
 * the document-completed subclass always passes a null exception.
 */
using System;

namespace X.CommLib.Net.IeManagement
{
    public class IeDocumentCompletedEventArgs : IeControlEventArgs
    {
        public IeDocumentCompletedEventArgs(string message) : base(message, null)
        {
        }
    }

    public class IeControlEventArgs : EventArgs
    {
        public string Message { get; set; }
        public Exception Error { get; set; }
        public Object Tag { get; set; }
        public IeControlEventArgs(string message, Exception error = null)
        {
            Message = message;
            Error = error;
        }
    }
}
