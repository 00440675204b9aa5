/*
 * Progress event data: a message with current and total counts, which ToString renders as a
 * percentage line.
 */
using System;

namespace X.CommLib.Net.Ftps
{
    public class DataProcessEventArgs : EventArgs
    {
        public DataProcessEventArgs() { }
        public DataProcessEventArgs(string message, long current, long total)
        {
            Message = message;
            Current = current;
            Total = total;
        }
        public string Message { get; set; }
        public long Current { get; set; }
        public long Total { get; set; }

        public override string ToString()
        {
            // Multiplying by 1.0 forces floating division, so 1 of 3 shows as 33.333 %; a zero
            // Total gives infinity or NaN rather than an exception.
            double d = (1.0 * Current / Total);
            return string.Format("{0:P3} # {1}/{2} # {3}", d, Current, Total, Message);
        }
    }
}
