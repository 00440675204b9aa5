/*
 * Reads the server's local address and the client's address from the server variables of the one
 * HttpRequest given at construction.
 */
using System;
using System.Web;

namespace X.CommLib.Net.Tools
{
    /// <summary>
    /// 客户端的IP
    /// </summary>
    public class ClientIpGatter
    {
        private readonly HttpRequest _request;

        public ClientIpGatter(HttpRequest request)
        {
            _request = request;
        }

        /// <summary>
        /// 获取本机IP
        /// </summary>
        /// <returns></returns>
        public string LocalIpAddress()
        {
            return _request.ServerVariables.Get("Local_Addr");
        }

        /// <summary>
        ///     获取客户端IP地址
        /// </summary>
        public string GetClientIpAddress()
        {
            // When HTTP_VIA is present, the request is treated as proxied and HTTP_X_FORWARDED_FOR
            // is returned as is, which may hold several addresses. Otherwise REMOTE_ADDR is used.
            var ipAdress = String.IsNullOrEmpty(_request.ServerVariables["HTTP_VIA"])
                               ? _request.ServerVariables["REMOTE_ADDR"]
                               : _request.ServerVariables["HTTP_X_FORWARDED_FOR"];
            // If the chosen variable is empty, UserHostAddress is the fallback.
            if (String.IsNullOrEmpty(ipAdress))
            {
                ipAdress = _request.UserHostAddress;
            }
            return ipAdress;
        }
    }
}
