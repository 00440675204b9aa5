/*
 * Declares the contract for an embedded Internet Explorer browser control that also reports work
 * through IWorkLoggingInterface. Implementations expose the loaded page as IHTMLDocument2 and
 * IHTMLDocument3, along with its window, URL and raw HTML, and raise a navigate event. They also
 * find elements by id, tag, class or screen point, and find window handles for child windows.
 * Element results are MSHTML COM interfaces, so callers work with them through the interop
 * declarations in mshtml.
 */
using System;
using System.Drawing;
using X.CommLib.Logs;
using mshtml;

namespace X.CommLib.Net.IeWebControls
{
    /// <summary>
    /// 接口，定义浏览器控件应当实现的功能
    /// </summary>
    public interface IIeWebControl : IWorkLoggingInterface
    {
        #region --公开属性 Public Prors

        /// <summary>
        /// 浏览器页面加载的文档
        /// </summary>
        IHTMLDocument2 HtmlDocument2 { get; }

        /// <summary>
        /// The loaded document through IHTMLDocument3, whose declared members include
        /// documentElement, getElementById, getElementsByName and getElementsByTagName.
        /// </summary>
        IHTMLDocument3 HtmlDocument3 { get; }

        /// <summary>
        /// Html原始内容
        /// </summary>
        string HtmlSource { get; }

        /// <summary>
        /// 浏览器页面加载的window
        /// </summary>
        IHTMLWindow2 HtmlWindow { get; }

        /// <summary>
        /// 浏览器是否已经关闭
        /// </summary>
        bool IsClosed { get; }

        /// <summary>
        /// 当前页面的URL
        /// </summary>
        string Url { get; }

        /// <summary>
        /// 设置是否显示
        /// </summary>
        bool? Visible { get; set; }

        #endregion --公开属性 Public Prors

        #region 事件 Events

        /// <summary>
        /// 浏览器导航事件
        /// </summary>
        event IeWebNavigateEventHandler OnIeWebControlNavigateEvent;

        #endregion 事件 Evetns

        #region --公开操作方法 Public Methods

        /// <summary>
        /// 关闭浏览器
        /// </summary>
        void Close();

        /// <summary>
        /// 执行JS脚本
        /// </summary>
        /// <param name="script"></param>
        /// <returns></returns>
        object ExecJsScript(string script);

        /// <summary>
        /// 根据类型查找标志类型查找标记元素
        /// </summary>
        /// <returns></returns>
        IntPtr[] FindFlashWindowHandles();

        /// <summary>
        /// 根据标记类型查找子窗口
        /// </summary>
        /// <param name="className"></param>
        /// <returns></returns>
        IntPtr[] FindSubWindowHandles(string className);

        /// <summary>
        /// 通过className 查找Html元素
        /// </summary>
        /// <param name="className"></param>
        /// <param name="tagName"></param>
        /// <returns></returns>
        IHTMLElement[] GetElementByClassName(string className, string tagName);


        /// <summary>
        /// 通过 Id 查找Html元素
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        IHTMLElement GetElementById(string id);

        /// <summary>
        /// 获取指定位置上的HTML元素
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        IHTMLElement GetElementByPoint(int x, int y);

        /// <summary>
        /// 通过 TagName 查找HTML元素
        /// </summary>
        /// <param name="tagName"></param>
        /// <returns></returns>
        IHTMLElement[] GetElementByTagName(string tagName);

        /// <summary>
        /// 获取Html 元素区域,解决.NET 版 ShDocVw的兼容问题 
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        Rectangle GetHtmlAbsoluteRectangle(IHTMLElement element);

        /// <summary>
        /// 导航到指定的地址
        /// </summary>
        void Navigate(Uri uri, ShDocVwIeWebControl.NaviagteFlage flages = ShDocVwIeWebControl.NaviagteFlage.Default, string targetFrameName = "", byte[] postData = null,
                string[] headers = null);

        /// <summary>
        /// 刷新页面
        /// </summary>
        void Refresh();

        /// <summary>
        /// 保存当前网页
        /// </summary>
        /// <param name="filePath"></param>
        void Save(string filePath);

        /// <summary>
        /// 滚动到指定的ID
        /// <para>务必注意垂直滚动条的问题</para>
        /// </summary>
        /// <param name="element"></param>
        /// <param name="scrollToBottom">如果为false只滚动到可见</param>
        void ScrollElementIntoViewIfNeed(IHTMLElement element, bool scrollToBottom = true);

        #endregion --公开操作方法 Public Methods
    }

    /// <summary>
    /// Standard sender-and-arguments shape; OnIeWebControlNavigateEvent uses it.
    /// </summary>
    public delegate void IeWebNavigateEventHandler(object sender, IeWebNavigateEventArgs e);
}
