/*
 * Pushes a batch of page URLs to a link submission endpoint and turns the reply into one
 * SubmitResult per URL. Submit checks Site and Token, posts the URLs as a plain-text body with
 * site and token in the query string, then picks a parser by HTTP status. A 200 reply is read as
 * JSON listing rejected URLs, and everything else counts as accepted. Any other status is turned
 * into an exception. Submit catches it and reports every URL as failed with that message. Remain
 * holds the quota from the last reply and is set to 0 on an "over quota" error.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using X.CommLib.Logs;
using X.CommLib.Net.WebRequestHelper;
using X.CommLib.Net.Miscellaneous;
using X.CommLib.Office;
using Newtonsoft.Json.Linq;
using X.CommLib.Threader;

namespace Baidu.Core.LinkSubmit
{
	/// <summary>
	/// 网站链接推送
	/// </summary>
	public class LinkSubmiter : NormalLogginger
	{
		/// <summary>
		/// 链接推送令牌
		/// </summary>
		public string Token { get; set; } 
		/// <summary>
		/// 网站域名
		/// </summary>
		public string Site { get; set; }	
		/// <summary>
		/// 当前剩余提交配额
		/// </summary>
		public int? Remain { get; set; }

		/// <summary>
		/// 解析推送结果
		/// </summary>
		/// <param name="result">服务器结果</param>
		/// <param name="urls">推送目标链接集</param>
		/// <param name="statusCode">服务器状态码</param>
		/// <returns>推送结果列表</returns>
		private SubmitResult[] CreateSubmitResults(string result, string[] urls, System.Net.HttpStatusCode statusCode)
		{
			// On a non-200 reply, the code and message start as the numeric status and its
			// standard reason phrase, and are replaced by the JSON "error" and "message" fields
			// when the body parses. For example, 400 with {"error":400,"message":"over quota"}
			// sets Remain to 0 and throws "(400) 超过每日配额了…(over quota)".
			var jObject = TryParseJObject(result);
			int error = (int)statusCode;
			string message = GetHttpStatusCodeDescription(statusCode);
			if (jObject != null)
			{
				error = JsonHelper.TryReadJobjectValue<int>(jObject, "error", error);
				message = JsonHelper.TryReadJobjectValue<string>(jObject, "message", message);
			}

			// This runs before translation because translation changes the text compared here.
			if (message.Same("over quota", true)) this.Remain = 0;
			message = this.TranslateErrorMessage(message);
			// This overload always throws. Submit's catch turns the exception into one failed
			// result per URL.
			throw new ApplicationException(string.Format("({0}) {1}", error, message));
		}

		/// <summary>
		/// 解析推送结果
		/// </summary>
		/// <param name="result">服务器结果</param>
		/// <returns>推送结果列表</returns>
		private SubmitResult[] CreateSubmitResults(string result, string[] urls)
		{
			// A 200 reply that is not JSON is treated as a failure through the same catch in
			// Submit.
			var jObject = TryParseJObject(result);
			if (jObject == null) throw new ApplicationException("无法获取正确的推送结果");
			var failList =new  List<SubmitResult>(urls.Length);
			// The set starts with every submitted URL, compared case-insensitively, so duplicate
			// inputs give a single result. Each URL the server rejects is removed, and whatever is
			// left is reported as a success.
			var hash = new HashSet<string>(urls, StringComparer.OrdinalIgnoreCase);
			Remain = JsonHelper.TryReadJobjectValue<int?>(jObject, "remain");
			// Example: urls [a, b, c] and {"remain":4999,"not_valid":["b"]} give [b failed
			// "无效链接格式", a ok, c ok] and Remain 4999. Failures always come before successes.
			TrySetFailSumbitResults(failList, hash, jObject, "not_same_site", "非主站链接");
			TrySetFailSumbitResults(failList, hash, jObject, "not_valid", "无效链接格式");
			failList.AddRange(Array.ConvertAll(hash.ToArray(), url => new SubmitResult {
				Url = url,
				Success = true,
				Message = "推送成功"
			}));
			return failList.ToArray();
		}

		/// <summary>
		/// 解析推送结果
		/// </summary>
		/// <param name="urls">推送目标链接集</param>
		/// <param name="exception">操作异常</param>
		/// <returns>推送结果列表</returns>
		private SubmitResult[] CreateSubmitResults(string[] urls, Exception exception)
		{
			// Every URL gets the same failed result carrying the exception's message, so the
			// caller still receives one entry per input.
			return Array.ConvertAll(urls, url =>
			{
				return new SubmitResult
				{
					Url = url,
					Success = false,
					Message = exception.Message
				};
			});
		}

		/// <summary>
		/// 获取 HTTP 状态码的字符串表示形式。
		/// </summary>
		/// <param name="statusCode">指示要返回其关联说明的 HTTP 状态代码的整数</param>
		/// <returns>HTTP 状态代码的说明</returns>
		private string GetHttpStatusCodeDescription(System.Net.HttpStatusCode statusCode)
		{
			// Returns the reason phrase from System.Web's table, e.g. 404 gives "Not Found".
			return System.Web.HttpWorkerRequest.GetStatusDescription((int)statusCode);
		}

		/// <summary>
		/// 提交链接
		/// </summary>
		/// <param name="urls">提交链接数据</param>
		/// <returns>处理结果</returns>
		public SubmitResult[] Submit(string[] urls)
		{
			// These checks run before the try, so a missing Site or Token throws to the caller
			// instead of becoming failed results.
			if (string.IsNullOrWhiteSpace(this.Site)) throw new ArgumentException("没有设置网站域名");
			if (string.IsNullOrWhiteSpace(this.Token)) throw new ArgumentException("没有设置准入密钥");
			var encoding = Encoding.UTF8;
			// The body holds one URL per line.
			string content = string.Join(Environment.NewLine, urls);
			var postdata = WebRequestCtrl.BuildPostDatas(content, encoding);
			NameValueCollection nvc = new NameValueCollection
			{
				{ "site", this.Site },
				{ "token", this.Token }
			};
			// The LinkSubmitUrl app setting overrides the default endpoint. Site and token are
			// appended as query parameters.
			string url = Url.CombinFullUrl(System.Configuration.ConfigurationManager.AppSettings["LinkSubmitUrl"] ?? "http://data.zz.baidu.com/urls", string.Empty, nvc, string.Empty, encoding);
			try
			{
				this.PostLoggingMessage(string.Format("准备推送链接数据，共 {0}条", urls.Length), null);
				string encodType = string.Empty;
				WebRequestCtrl.GetWebContentParam p = WebRequestCtrl.GetWebContentParam.Default;
				// With redirects off, a redirect status reaches the non-200 branch instead of
				// being followed.
				p.AutoRedirect = false;
				p.ContentType = "text/plain";
				using (var response = WebRequestCtrl.GetResponse(url, postdata, true, encodType, p))
				{
					var code = response.GetStatusCode();
					if (!code.HasValue) throw new ApplicationException("无法从服务器获取结果");
					this.PostLoggingMessage("开始解析服务器返回结果", null);
					string result = response.GetWebContentString();
					var statusCode = code.Value;
					// Only exactly 200 is parsed as a success list. Every other status goes to the
					// overload that throws.
					return statusCode == System.Net.HttpStatusCode.OK ?
						this.CreateSubmitResults(result, urls) :
						this.CreateSubmitResults(result, urls, statusCode);
				}
			}
			catch (Exception ex)
			{
				// This catches failures from the request, a missing status code and the throwing
				// parse overload alike. The error is logged and returned as failed results.
				this.PostLoggingMessage("链接推送失败", ex);
				return this.CreateSubmitResults(urls, ex);
			}
		}

		/// <summary>
		/// 测试链接推送
		/// </summary>
		internal static void Test()
		{
			// Submits one URL with a fixed site and token, and prints log messages, the remaining
			// quota and each result's tab-separated text.
			string token = "YOUR_PUSH_TOKEN";
			string site = "www.demo-site.example";
			string[] urls = new string[] {
				"http://www.baidu.com"
			};
			var submiter = new LinkSubmiter
			{
				Site = site,
				Token = token,
			};
			submiter.OnLogginEvent += delegate(object sender, LoggingEventArgs args)
			{
				System.Console.WriteLine(args.Message);
			};
			var results = submiter.Submit(urls);
			Console.WriteLine("剩余：" + submiter.Remain);
			Array.ForEach(results, Console.WriteLine);
		}

		/// <summary>
		/// 将推送结果错误信息转换成中文提示
		/// </summary>
		/// <param name="message">错误提示</param>
		/// <returns>中文提示</returns>
		private string TranslateErrorMessage(string message)
		{
			// Matching is exact and case-sensitive. A known message becomes Chinese text followed
			// by the original, e.g. "token is not valid" gives "token错误(token is not valid)".
			// Unknown messages are returned unchanged.
			string msg = string.Empty;
			switch (message)
			{
				case "site error": msg = "站点未在站长平台验证!"; break;
				case "empty content": msg = "post内容为空"; break;
				case "only 2000 urls are allowed once": msg = "每次最多只能提交2000条链接"; break;
				case "over quota": msg = "超过每日配额了，超配额后再提交都是无效的"; break;
				case "token is not valid": msg = "token错误"; break;
				case "not found": msg = "接口地址填写错误"; break;
				case "internal error, please try later": msg = "服务器偶然异常，通常重试就会成功"; break;
				default: return message;
			}
			return string.Format("{0}({1})", msg, message);
		}

		/// <summary>
		/// 尝试解析 json 为 JObject
		/// </summary>
		/// <param name="json">json 字段</param>
		/// <returns>JObject 对象</returns>
		private JObject TryParseJObject(string json)
		{
			try
			{
				// Callers handle the null differently: the 200 path throws, while the error path
				// keeps the status-code fallback values.
				return JObject.Parse(json);
			}
			catch (Exception ex)
			{
				this.PostLoggingMessage("解析服务器返回结果失败", ex);
				return null;
			}
		}

		/// <summary>
		/// 尝试从推送链接解析出推送权限密钥
		/// </summary>
		/// <param name="url">百度站长平台推送链接</param>
		/// <returns>推送权限密钥</returns>
		/// <remarks>
		/// 百度站长平台推送链接参考：http://data.zz.baidu.com/urls?site={网站域名}&amp;token={推送密钥}
		/// </remarks>
		public static string TryParseTokenFromUrl(string url)
		{
			// Relative or malformed URLs give null without parsing. Otherwise the token comes from
			// the query string.
			if (!Uri.IsWellFormedUriString(url, UriKind.Absolute)) return null;
			var nvc = Url.ParseQueryString(url);
			return nvc["token"];
		}

		/// <summary>
		/// 将推送失败的结果集添加到列表里
		/// </summary>
		/// <param name="results">结果列表</param>
		/// <param name="urlHashSet">待推送链接哈希表</param>
		/// <param name="jObject">推送失败链接信息</param>
		/// <param name="property">属性名</param>
		/// <param name="message">备注信息</param>
		private void TrySetFailSumbitResults(List<SubmitResult> results, HashSet<string> urlHashSet, JObject jObject, string property, string message)
		{
			// If the property is absent, nothing changes and those URLs stay counted as successes.
			var token = JsonHelper.TryReadJobjectToken(jObject, property);
			if (token == null) return;
			var urls = token.Values<string>();
			foreach (var url in urls)
			{
				// Removing the URL keeps it from also being reported as a success. The set's
				// comparer makes this removal case-insensitive.
				urlHashSet.Remove(url);
				results.Add(new SubmitResult
				{
					Url = url,
					Success = false,
					Message = message,
				});
			}
		}
	}
}
