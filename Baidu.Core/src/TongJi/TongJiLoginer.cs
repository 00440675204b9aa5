/*
 * Signs into a web analytics account through a CAS login form. It first tries TryRelogin,
 * otherwise it fetches a captcha image and asks UserCodeParser for the code. It then posts
 * credentials and code, follows the meta-refresh jump URL and verifies the session. Cookies is
 * shared state: every request sends it and writes back the updated value, so the steps must run in
 * order on one instance. A failure at any step throws instead of returning partial cookies.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.XPath;
using X.CommLib.Ctrl.UserCodes;
using X.CommLib.Logs;
using X.CommLib.Threader;
using X.CommLib.Net.WebRequestHelper;
using X.CommLib.Net.Miscellaneous;
using X.CommLib.Office;
using Newtonsoft.Json.Linq;
using X.CommLib.Net;

namespace Baidu.Core.TongJi
{
	/// <summary>
	/// 百度统计登录者
	/// </summary>
	public partial class TongJiLoginer : NormalLogginger
	{
		/// <summary>
		/// 用户验证码解析
		/// </summary>
		public IUserCodeParser UserCodeParser { get; set; }

		/// <summary>
		/// 登录后获取到的 cookies
		/// </summary>
		public string Cookies { get; set; }

		/// <summary>
		/// 获取验证图
		/// </summary>
		/// <param name="home">百度域</param>
		/// <returns>返回识别码</returns>
		private string GetImageCode(string home)
		{
			// UserCodeParser must be set before login. The gatherer lets the parser fetch fresh
			// image bytes with the same referer, and the first image is fetched here and passed in
			// directly.
			var parser = this.UserCodeParser;
			parser.CodeDataGatter = new UserCodeDataGatter(() => GetImageCodeData(home));
			return parser.GetUserCode("输入百度统计登录识别码", string.Empty, this.GetImageCodeData(home));
		}


		/// <summary>
		/// 获取验证图数据
		/// </summary>
		/// <param name="home">百度域</param>
		/// <returns>数据</returns>
		private byte[] GetImageCodeData(string home)
		{
			// Cookies set by the image request are stored, so the later login post sends the same
			// session cookies that fetched the image.
			string cookies = this.Cookies ?? string.Empty;
			WebRequestCtrl.GetWebContentParam p = WebRequestCtrl.GetWebContentParam.Default;
			p.Refere = home;
			p.Origin = home;
			var nvc = new NameValueCollection
			{
				{ "action", "image" },
				{ "key", JsCodeHelper.GetUtcDateTime().ToString() }
			};
			string url = Url.CombinFullUrl("https://cas.baidu.com/", string.Empty, nvc, string.Empty, Encoding.UTF8);
			var result = WebRequestCtrl.GetWebContentBuffer(url, null, ref cookies, 2, p);
			this.Cookies = cookies;
			return result;
		}


		/// <summary>
		/// 获取网页数据
		/// </summary>
		/// <param name="url">网站链接</param>
		/// <param name="refere">来源链接</param>
		/// <param name="postData">post数据</param>
		/// <param name="encoding">编码</param>
		/// <returns>网页数据</returns>
		private string GetWebContent(string url, string refere, NameValueCollection postData, Encoding encoding)
		{
			// Null postData sends no body bytes. Referer and Origin both take the refere value,
			// and the updated cookies replace Cookies.
			string cookies = this.Cookies ?? string.Empty;
			byte[] postDatas = postData == null ? null : WebRequestCtrl.BuildPostDatas(postData, encoding);
			WebRequestCtrl.GetWebContentParam p = WebRequestCtrl.GetWebContentParam.Default;
			p.Refere = refere;
			p.Origin = refere;
			string content = WebRequestCtrl.GetWebContent(url, postDatas, ref cookies, 1, p);
			this.Cookies = cookies;
			return content;
		}

		/// <summary>
		/// 登录
		/// </summary>
		/// <param name="userid">登录名</param>
		/// <param name="userpass">密码</param>
		/// <returns>cookies</returns>
		private string Login(string userid, string userpass)
		{
			// Each later step depends on the cookies stored by the step before it, so the order is
			// image, post, jump-URL visit, verification.
			if (this.TryRelogin(userid)) return this.Cookies;
			string home = "https://www.baidu.com/baidu";
			string authImgCode = this.GetImageCode(home);
			// A blank code stops the login before any credentials are sent.
			if (string.IsNullOrWhiteSpace(authImgCode)) throw new InvalidOperationException("没有输入有效的识别码");
			var nvc = new NameValueCollection
			{
				{"appid","12"},
				{"entered_imagecode",authImgCode},
				{"entered_login",userid},
				{"entered_password",userpass},
				{"charset","utf-8"},
				{"fromu","http://tongji.baidu.com/web/overview/index"},
				{"selfu","http://tongji.baidu.com/web/welcome/login"},
				{"senderr","1"}
			};
			// PostLoginData returns the jump URL parsed from the reply, not the page content.
			string content = PostLoginData(nvc, home);
			string loginUrl = this.VisitLoginUrl(content);
			// This passes the HTML of the page after the jump, together with the cookies collected
			// along the way.
			this.VerifyIsLogin(loginUrl, this.Cookies);
			return this.Cookies;
		}

		/// <summary>
		/// 解析登录的跳转链接
		/// </summary>
		/// <param name="content">html字符内容</param>
		/// <returns>登录后页面</returns>
		private string ParseJumpUrl(string content)
		{
			XPathNavigator nav = HtmlDocumentHelper.CreateNavigator(content);
			var refreshPath = nav.SelectSingleNode("//meta[@http-equiv='ReFresh']/@content");
			if (refreshPath == null) throw new NotSupportedException("无法解析登录结果");
			Match jumpMatch = Regex.Match(refreshPath.Value, "(?<=url=)[^\"]+");
			if (!jumpMatch.Success) throw new NotSupportedException("解析登录结果失败");
			string jumpUrl = jumpMatch.Value;
			var nvc = Url.ParseQueryString(jumpUrl, Encoding.UTF8);
			if (nvc["fromLogin"].Same("1", true)) return jumpUrl;
			// Without fromLogin=1 the login failed. For example, errno=4 with no e parameter
			// throws UserLoginException "(4)登录失败".
			string message = nvc["e"];
			string errno = nvc["errno"];
			message = string.IsNullOrWhiteSpace(message) ? "登录失败" : message;
			if (!string.IsNullOrWhiteSpace(errno))
			{
				message = string.Format("({0}){1}", errno, message);
			}
			throw new UserLoginException(message);
		}

		/// <summary>
		/// 解析登录提交数据
		/// </summary>
		/// <param name="content">网页数据</param>
		/// <returns>登录提交内容</returns>
		private static NameValueCollection ParsePostData(string content, out string loginAction, out string authImgurl)
		{
			loginAction = string.Empty;
			authImgurl = string.Empty;
			// The lazy match with Singleline takes the first object literal after "VAR = ", even
			// across lines, ending at the first "};". If it is missing, a NotSupportedException is
			// thrown.
			Match match = Regex.Match(content, "VAR = (?<json>{.*?});", RegexOptions.Singleline);
			var jsonGroup = match.Groups["json"];
			if (!jsonGroup.Success) throw new NotSupportedException("无法解析出登录参数");
			JObject jObj = JObject.Parse(jsonGroup.Value);
			// The uc_forget value is HTML-decoded before its query is parsed, so that encoded
			// separators split correctly.
			string ucForget = HttpUtility.HtmlDecode(JsonHelper.ReadJobjectValue<string>(jObj, "uc_forget"));
			NameValueCollection uriQuery = Url.ParseUrl(ucForget, null);
			string[] appscopes = uriQuery.GetValues("appscope[]");
			NameValueCollection nvc = new NameValueCollection
			{
				{"appid","12"},
				{"charset","utf-8"},
				{"fromu",JsonHelper.ReadJobjectValue<string>(jObj,"fromUrl")},
				{"selfu",JsonHelper.ReadJobjectValue<string>(jObj,"selfUrl")},
				{"senderr","1"},
			};
			// Each appscope value is added under the same repeated key, as the query had it.
			if (appscopes != null) Array.ForEach(appscopes, scope => nvc.Add("appscope[]", scope));
			// loginAction and authImgurl are passed back through out parameters alongside the form
			// fields.
			loginAction = JsonHelper.ReadJobjectValue<string>(jObj, "loginAction");
			authImgurl = JsonHelper.ReadJobjectValue<string>(jObj, "authCode");
			return nvc;
		}

		/// <summary>
		/// 使用 post 数据进行登录
		/// </summary>
		/// <param name="postData">登录 pos 数据</param>
		/// <param name="home"> referre 链接</param>
		/// <returns>登录身份链接</returns>
		private string PostLoginData(NameValueCollection postData, string home)
		{
			// The reply to this post is expected to be a meta-refresh page, so it is handed
			// straight to ParseJumpUrl.
			string postUrl = "https://cas.baidu.com/?action=login";
			string content = GetWebContent(postUrl, home, postData, Encoding.UTF8);
			return this.ParseJumpUrl(content);
		}

		internal static void Test()
		{
			// Starts from empty cookies, so TryRelogin has no session to reuse. It prints log
			// messages and the final cookie string.
			var loginer = new TongJiLoginer
			{
				Cookies = string.Empty,
				UserCodeParser = new UserInputCodeParser(null),
			};
			loginer.OnLogginEvent += delegate(object sender, LoggingEventArgs args)
			{
				Console.WriteLine(args.Message);
			};
			string cookies = loginer.Login("demo_user", "YOUR_PASSWORD");
			Console.WriteLine(cookies);
		}

		/// <summary>
		/// 从 Cookies 中获取相应的信息
		/// </summary>
		/// <param name="key">键</param>
		/// <param name="cookeDictionary">Cookies 表</param>
		/// <returns>相应的信息</returns>
		private string TryGetCookiesValue(string key, IDictionary<string,string> cookeDictionary)
		{
			string value;
			// A missing key gives null, which VerifyIsLogin treats the same as a blank value.
			return cookeDictionary.TryGetValue(key, out value) ? value : null;
		}

		/// <summary>
		/// 验证是否成功登录
		/// </summary>
		/// <param name="content">网页数据</param>
		/// <param name="cookies">当前 Cookies</param>
		/// <remarks>进行登录的验证方式是以，必须有 __cas__st__未空字符串，必须存在__cas__id__</remarks>
		private void VerifyIsLogin(string content, string cookies)
		{
			// Login counts as successful only when both the __cas__id__ and __cas__st__ cookies
			// are non-blank and the page config holds a non-blank userInfo.id. Otherwise an
			// ApplicationException is thrown.
			var cookeDictionary = CookiesHelper.SplitCookies(cookies);
			string CAS_ID = TryGetCookiesValue("__cas__id__", cookeDictionary);
			string CAS_ST = TryGetCookiesValue("__cas__st__", cookeDictionary);
			if (string.IsNullOrWhiteSpace(CAS_ID) || string.IsNullOrWhiteSpace(CAS_ST))
				throw new ApplicationException("未找到登录成功cookie值");
            var config = SiteConfig(content);
			var id = JsonHelper.TryReadJobjectValue<string>(config, "userInfo.id", null);
			if (string.IsNullOrWhiteSpace(id))
				throw new ApplicationException("解析当前登录用户失败");
		}
		
		/// <summary>
		/// 获取配置信息（可用于判断是否登录）
		/// </summary>
		/// <param name="content">网页数据</param>
		/// <returns>配置信息</returns>
		private JObject SiteConfig(string content)
		{
			// Without Singleline the greedy group stays on one line and ends at the last ");" on
			// it. For example, T.extend(T.config,{"userInfo":{"id":"1"}}); captures the object
			// literal.
			Match matchConfig = Regex.Match(content, @"T.extend\(T.config,(?<code>.*)\);");
			var codeGroup = matchConfig.Groups["code"];
			if (!codeGroup.Success) throw new NotSupportedException("没有从页面中解析出站点信息");
			return JObject.Parse(codeGroup.Value);
		}

		/// <summary>
		/// 获取登录 URL 后的页面
		/// </summary>
		/// <param name="loginUrl">登录的跳转链接</param>
		/// <returns>登录后的网页</returns>
		private string VisitLoginUrl(string loginUrl)
		{
			// Visits the jump URL with no referer and no body. The cookies set by this visit are
			// stored too.
			return this.GetWebContent(loginUrl, string.Empty, null, Encoding.UTF8);
		}
	
	}
}
