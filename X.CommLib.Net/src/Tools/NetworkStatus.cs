/*
 * Checks connectivity either by asking whether any network interface is available or by pinging a
 * host. The ping check can optionally be retried until a time limit.
 */
using System;
using System.Net.NetworkInformation;
using System.Threading;

namespace X.CommLib.Net.Tools
{
    public class NetworkStatus
    {
        private static void Test()
        {
        }

        public static bool IsNetworkAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        public static bool IsPingAvailable(string address = "")
        {
            // A null or empty address falls back to a fixed default host.
            address = string.IsNullOrEmpty(address) ? "www.baidu.com" : address;
            using (var ping = new Ping())
            {
                // Send uses Ping's default timeout, and failures such as an unresolvable host
                // surface as exceptions from this method.
                var result = ping.Send(address);
                return result != null && result.Status == IPStatus.Success;
            }
        }

        public static bool IsPingAvailable(TimeSpan timeOut, string address = "")
        {
            var endTime = DateTime.Now.Add(timeOut);
            // Retries every 500 ms and swallows exceptions until a ping succeeds or the deadline
            // passes. A 2-second limit allows roughly four attempts plus ping time, and a zero or
            // negative limit returns false without pinging.
            while (DateTime.Now < endTime)
            {
                try
                {
                    if (IsPingAvailable(address))
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                }
                Thread.Sleep(TimeSpan.FromMilliseconds(500));
            }
            return false;
        }
    }
}
