/*
 * Builds HttpWebRequest objects and reads their responses. CreateRequest is the single place
 * requests are made: it applies the redirect setting and, when a body is given, switches to POST
 * and writes the body before the caller asks for the response. GetWebContent reads and disposes
 * the response and throws on error statuses. GetResponse hands back even error responses, and the
 * caller must read and dispose them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace X.CommLib.Net.WebRequestHelper
{
    /// <summary>
    /// Http 请求工具
    /// </summary>
    public static class WebRequestCtrl
    {
        public enum GetWebContentMethod
        {
            Get,
            Post
        }

        /// <summary>
        /// 请求参数
        /// </summary>
        public class GetWebContentParam
        {
            /// <summary>
            /// 每次返回新的默认参数，可以放心修改
            /// </summary>
            public static GetWebContentParam Default => new GetWebContentParam();

            public bool AutoRedirect { get; set; } = true;

            public string ContentType { get; set; } = "application/x-www-form-urlencoded";
        }

        /// <summary>
        /// 表单数据：key=value&amp;...，UTF-8 编码
        /// </summary>
        public static byte[] BuildPostDatas(IDictionary<string, string> postDatas)
        {
            // Keys and values are URL-encoded, e.g. {q: "a b"} gives "q=a+b"; pairs follow the
            // dictionary's enumeration order.
            var pairs = postDatas.Select(pair => $"{HttpUtility.UrlEncode(pair.Key)}={HttpUtility.UrlEncode(pair.Value)}");
            return Encoding.UTF8.GetBytes(string.Join("&", pairs));
        }

        public static byte[] BuildPostDatas(string content, Encoding encoding)
        {
            // The text is sent as given; no form encoding is applied.
            return encoding.GetBytes(content);
        }

        /// <summary>
        /// 取得网页内容；失败的状态码（如 404）引发 WebException。charset 返回内容使用的字符集
        /// </summary>
        public static string GetWebContent(string url, byte[] postDatas, ref string charset, GetWebContentMethod method)
        {
            // A GET never sends a body even when postDatas is given; a POST with null data sends
            // an empty body.
            var request = CreateRequest(url, method == GetWebContentMethod.Post ? postDatas ?? new byte[0] : null, null, GetWebContentParam.Default);
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                // Falls back to "utf-8" when the server names no charset, matching how
                // GetWebContentString decodes.
                charset = string.IsNullOrEmpty(response.CharacterSet) ? Encoding.UTF8.WebName : response.CharacterSet;
                return response.GetWebContentString();
            }
        }

        /// <summary>
        /// 取得响应；post 为 true 时以 POST 发送 postDatas（encodType 不为空时作为 Content-Type 的 charset）。
        /// 4xx/5xx 的响应同样返回，以便读取错误内容
        /// </summary>
        public static HttpWebResponse GetResponse(string url, byte[] postDatas, bool post, string encodType, GetWebContentParam param)
        {
            var request = CreateRequest(url, post ? postDatas ?? new byte[0] : null, encodType, param);
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException exception) when (exception.Response is HttpWebResponse)
            {
                // Only HTTP responses are returned this way; timeouts and name-resolution failures
                // have no response and still throw.
                return (HttpWebResponse)exception.Response;
            }
        }

        public static HttpStatusCode? GetStatusCode(this WebResponse response)
        {
            // Null for responses that are not HTTP.
            return (response as HttpWebResponse)?.StatusCode;
        }

        /// <summary>
        /// 按响应的字符集读取内容，没有字符集时用 UTF-8
        /// </summary>
        public static string GetWebContentString(this WebResponse response)
        {
            var charset = (response as HttpWebResponse)?.CharacterSet;
            // An unknown charset name makes Encoding.GetEncoding throw.
            var encoding = string.IsNullOrEmpty(charset) ? Encoding.UTF8 : Encoding.GetEncoding(charset);
            using (var reader = new StreamReader(response.GetResponseStream(), encoding))
            {
                return reader.ReadToEnd();
            }
        }

        public static bool IsFileNotFoundException(WebException exception)
        {
            // False when no response came back, for example on a timeout.
            return (exception.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound;
        }

        private static HttpWebRequest CreateRequest(string url, byte[] postDatas, string encodType, GetWebContentParam param)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.AllowAutoRedirect = param.AutoRedirect;
            if (postDatas == null)
            {
                return request;
            }
            request.Method = "POST";
            // An encodType of "utf-8" gives "application/x-www-form-urlencoded; charset=utf-8".
            request.ContentType = string.IsNullOrEmpty(encodType) ? param.ContentType : $"{param.ContentType}; charset={encodType}";
            // ContentLength has to be set before the request stream is opened; the body is written
            // here, so the returned request already carries it.
            request.ContentLength = postDatas.Length;
            using (var stream = request.GetRequestStream())
            {
                stream.Write(postDatas, 0, postDatas.Length);
            }
            return request;
        }
    }
}
