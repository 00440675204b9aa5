/*
 * Holds the outcome of pushing one URL: the URL, whether it succeeded and a message.
 */
using System.Linq;

namespace Baidu.Core.LinkSubmit
{
	/// <summary>
	/// 提交结果
	/// </summary>
	public class SubmitResult
	{
		/// <summary>
		/// 链接
		/// </summary>
		public string Url { get; set; }
		/// <summary>
		/// 成功
		/// </summary>
		public bool Success { get; set; }
		/// <summary>
		/// 消息
		/// </summary>
		public string Message { get; set; }

		/// <summary>
		/// 返回一个表示当前对象的字符串。
		/// </summary>
		/// <returns>
		/// 表示当前对象的字符串。
		/// </returns>
		public override string ToString()
		{
			return string.Join("\t", this.Success, this.Url, this.Message);
		}
	}
}
