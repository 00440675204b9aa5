using System;

namespace X.CommLib.Net.IeWebControls
{
	/// <summary>
	/// 浏览器导航参数
	/// </summary>
	public class IeWebNavigateEventArgs : EventArgs
	{
		/// <summary>
		/// 浏览器导航的类型
		/// </summary>
		public enum NavigateType
		{
			/// <summary>
			/// 即将导航
			/// </summary>
			BeforeNavigate,
			/// <summary>
			/// 导航完成
			/// </summary>
			NavigateComplete,
			/// <summary>
			/// 导航错误
			/// </summary>
			NavigateError,
			/// <summary>
			/// 文档载入完成
			/// </summary>
			DocumentComplete,
			/// <summary>
			/// IE退出
			/// </summary>
			Quit
		}

		/// <summary>
		/// The error is optional and stays null for events that carry no exception.
		/// </summary>
		public IeWebNavigateEventArgs(NavigateType navigateType, string url, string message, Exception error = null)
		{
			NavigatedType = navigateType;
			Url = url;
			Message = message;
			Error = error;
		}

		public NavigateType NavigatedType { get; set; }
		public string Url { get; set; }

		public string Message { get; set; }

		public Exception Error { get; set; }
	}
}
