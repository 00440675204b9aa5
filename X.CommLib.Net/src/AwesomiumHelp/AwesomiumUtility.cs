/*
 * Wraps an Awesomium WebControl so callers can drive a page from any thread: navigate, query DOM
 * elements as JSObject handles, read and set their properties, run script, wait for loading and
 * click or type through simulated mouse and keyboard input. Nearly every instance method puts its
 * work in a delegate and passes it to InvokeMethod, which marshals the delegate onto the owner
 * control's thread when needed and rethrows any exception on the calling thread. Element handles
 * returned by the query methods belong to the caller, who frees them with DisposeElements. Static
 * helpers set up and shut down the shared WebCore and move the session cache directory.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Awesomium.Core;
using Awesomium.Windows.Forms;
using X.CommLib.Ctrl.Forms;
using X.CommLib.Logs;
using WindowsInput;
using System.Web.UI;

namespace X.CommLib.Net.AwesomiumHelp
{
    /// <summary>
    /// Awesomium 浏览器工具类
    /// </summary>
    public partial class AwesomiumUtility : NormalLogginger
    {
        /// <summary>
        /// 浏览器控件的所有者
        /// <para>为空时，所有操作不处理线程同步。</para>
        /// <para>非空时，所有操作会进行线程同步。</para>
        /// </summary>
        readonly System.Windows.Forms.Control ownerControl;

        /// <summary>
        /// 浏览器控件
        /// </summary>
        readonly WebControl webControl;

        #region 构造函数

        /// <summary>
        /// 构造对象
        /// </summary>
        /// <param name="owner">之使用浏览器控件的控件</param>
        /// <param name="control">要进行处理的 web 控件</param>
        public AwesomiumUtility(System.Windows.Forms.Control owner, WebControl control)
        {
            // A null owner makes InvokeMethod run every delegate directly on the calling thread.
            this.ownerControl = owner;
            this.webControl = control;
        }
        #endregion 构造函数

        #region 静态属性方法

        /// <summary>
        /// 改变 Awesomium 使用的缓存路径
        /// </summary>
        /// <param name="sessionProvider">浏览器 session / cookies 等标识的管理对象，用于修改 Awesomium 的数据缓存目录</param>
        /// <param name="dataPath">要修改的缓存路径。<para>当为空时将使用随机的新路径。</para><para>相对路径将使用系统缓存路径。</para></param>
        public static void ChangeCachePath(WebSessionProvider sessionProvider, string dataPath)
        {
            // The provider is checked before the path so a null provider always fails, even when
            // the path is empty.
            if (sessionProvider == null)
            {
                throw new ArgumentNullException("sessionProvider", "无效的 sessionProvider");
            }
            if (string.IsNullOrEmpty(dataPath))
            {
                // An empty or null path becomes a random relative name, which the next step places
                // under the temp folder.
                dataPath = Path.GetRandomFileName();
            }
            // 自动处理相对路径情况
            if (Path.IsPathRooted(dataPath) == false)
            {
                // For example, "cache1" becomes the temp path joined with "cache1", while
                // "D:\\data" is kept as given.
                dataPath = Path.Combine(Path.GetTempPath(), dataPath);
            }
            sessionProvider.DataPath = dataPath;
        }

        /// <summary>
        /// 返回 JSValue 的实际类型
        /// </summary>
        /// <param name="value">需要进行类型判断的对象</param>
        public static string GetJsValueType(JSValue value)
        {
            // Walks the public properties of the runtime type, keeps readable, non-special bool
            // properties whose names start with "Is", and returns the name of the first one that
            // is true without its prefix, so a string value yields "String". Returns null when
            // none of these flags is true.
            foreach (var p in value.GetType().GetProperties())
            {
                if (p.PropertyType != typeof(bool))
                    continue;

                if (p.IsSpecialName || !p.CanRead)
                    continue;
                string name = p.Name;
                if (name.StartsWith("Is") && (bool)p.GetValue(value, null))
                {
                    return name.Substring(2);
                }
            }
            return null;
        }

        /// <summary>
        /// 初始化浏览器
        /// </summary>
        /// <param name="webConfig"></param>
        public static void InitWebCore(WebConfig webConfig)
        {
            // WebCore is static and can only be initialized once, so a second call fails here
            // instead of inside Initialize.
            if (WebCore.IsInitialized)
            {
                throw new InvalidOperationException("浏览器控件已初始化，无法进行重复初始化");
            }
            WebCore.Initialize(webConfig);
        }

        /// <summary>
        /// 初始化浏览器
        /// </summary>
        /// <param name="useragent"></param>
        /// <param name="writeVerboseLog"></param>
        public static void InitWebCore(string useragent, bool writeVerboseLog = false)
        {
            // Verbose logging is chosen only when asked for, and Normal otherwise.
            WebConfig config = new WebConfig
            {
                UserAgent = useragent,
                LogLevel = writeVerboseLog ? LogLevel.Verbose : LogLevel.Normal
            };
            // Goes through the WebConfig overload, so the same already-initialized check applies.
            InitWebCore(config);
        }

        /// <summary>
        /// 结束 WebCore
        /// </summary>
        public static void ShutDownWebCore()
        {
            // Skips the call when a shutdown is already in progress, so calling this twice is
            // harmless.
            if (!WebCore.IsShuttingDown)
            {
                WebCore.Shutdown(); 
            }
        }

        #endregion 静态属性方法

        #region 实例属性方法

        #region 应用层方法

        /// <summary>
        /// 改变浏览器指向的 URI
        /// </summary>
        /// <param name="source">空为无效的 Source 值。</param>
        public void ChangeSource(string source)
        {
            // A null string gives a null Uri. Any other string must be an absolute URI, or the Uri
            // constructor throws before anything runs on the control thread.
            var uri = source == null ? null : new Uri(source);
            this.ChangeSource(uri);
        }

        /// <summary>
        /// 改变浏览器指向的 URI
        /// </summary>
        /// <param name="uri">空为无效的 Source 值。</param>
        public void ChangeSource(Uri uri)
        {
            // Setting Source and calling Update run together on the owner thread, so the control
            // refreshes right after the navigation target changes.
            Action action = () =>
            {
                webControl.Source = uri;
                webControl.Update();
            };
            InvokeMethod(action);
        }

        /// <summary>
        /// 点击元素
        /// <para>用户需要保证指定的元素支持 click 方法。</para>
        /// </summary>
        /// <param name="element">之前使用 GetElementById 等函数查询到的元素对象。</param>
        public void ClickElement(JSObject element)
        {
            Action action = () =>
            {
                // Checks for a click member first, so an element without one fails with a clear
                // NotSupportedException and not an error from the script engine.
                if (element.HasProperty("click") == false)
                {
                    throw new NotSupportedException("对象没有 click 函数");
                }
                element.Invoke("click");
            };
            InvokeMethod(action);
        }

        /// <summary>
        /// 查找指定元素，并点击元素
        /// </summary>
        /// <param name="elementId">要点击的元素的 id 属性</param>
        /// <param name="padding">点击时的内边距</param>
        public void ClickElementByIdEx(string elementId, Padding padding)
        {
            // The element is looked up fresh on each call, so a stale handle is never clicked.
            JSObject element = this.GetElementById(elementId);
            if (element == null)
            {
                // A missing element is reported as FileNotFoundException, so callers catching the
                // not-found case must catch that type.
                throw new FileNotFoundException(string.Format("找不到元素 '{0}'", elementId));
            }
            // Zero-size elements are rejected before any mouse movement, because a click on an
            // empty rectangle cannot be placed.
            if (this.ElementVisible(element) == false)
            {
                throw new InvalidOperationException(string.Format("元素 '{0}'当前不可见", elementId));
            }
            try
            {
                this.ClickElementEx(element, padding);
            }
            finally
            {
                // The looked-up handle is always released, even when the click throws.
                this.DisposeElements(element);
            }
        }

        /// <summary>
        /// 点击元素
        /// </summary>
        /// <param name="element">之前使用 GetElementById 等函数查询到的元素对象。</param>
        /// <param name="padding">点击时的内边距</param>
        /// <param name="autoScroll">对象是否先进行 scrollIntoViewIfNeeded 处理</param>
        public void ClickElementEx(JSObject element, Padding padding, bool autoScroll = true)
        {
            // Scrolling must come before measuring, because getBoundingClientRect reports the
            // position after the scroll and the click uses that position.
            if (autoScroll)
            {
                this.ScrollIntoViewIfNeeded(element);
            }
            var rectangle = this.GetElementClientRectangle(element);
            this.ClickElementEx(rectangle, padding);
        }

        /// <summary>
        /// 点击
        /// </summary>
        /// <param name="rectangle">要进行点击的区域。</param>
        /// <param name="padding">点击时的内边距</param>
        /// <remarks>点击时，生成的内边距之内的随机位置进行点击</remarks>
        public void ClickElementEx(Rectangle rectangle, Padding padding)
        {
            // The rectangle comes from getBoundingClientRect, and is empty when that call failed
            // or returned nothing.
            InputSimulator inputSimulator = new InputSimulator();
            if (rectangle.IsEmpty)
            {
                throw new NotSupportedException("无法查询指定元素大小，无法进行点击");
            }
            // The handle is read once on the owner thread and reused for every Highlight call and
            // for positioning the cursor.
            IntPtr handle = this.GetHandle();
            this.Highlight(rectangle, handle);

            // Shrinks the rectangle by the padding on every side. For (10,20,100,40) with
            // Padding(3) this gives (13,23,94,34), which is highlighted only when it differs from
            // the original.
            Rectangle finalRectangle = new Rectangle(
                rectangle.X + padding.Left, rectangle.Y + padding.Top,
                rectangle.Width - padding.Horizontal, rectangle.Height - padding.Vertical);
            if (finalRectangle != rectangle)
            {
                this.Highlight(finalRectangle, handle);
            }
            // 随机选点
            Random random = new Random(Guid.NewGuid().GetHashCode());
            // The offsets are relative to the rectangle, with exclusive upper bounds. For width
            // 100 and height 40 with Padding(3), clientX lies in 3..96 and clientY in 3..36.
            // Padding wider than the element makes the minimum exceed the maximum, and Random.Next
            // then throws ArgumentOutOfRangeException.
            int clientX = random.Next(padding.Left, rectangle.Width - padding.Right);
            int clientY = random.Next(padding.Top, rectangle.Height - padding.Bottom);
            // Offsets are added back to the rectangle origin. With origin (10,20), an offset of
            // (50,10) gives the point (60,30).
            Point screenPoint = new Point(rectangle.Left + clientX, rectangle.Top + clientY);
            this.Highlight(screenPoint, handle);

            // 点击指定坐标
            HwndHelper.SetCursorPostion(handle, screenPoint);
            // The click goes to wherever the cursor now is, so nothing may move the cursor between
            // these two steps.
            inputSimulator.Mouse.LeftButtonClick();
        }

        /// <summary>
        /// 释放 js 元素对象
        /// </summary>
        /// <param name="elements">要释放的元素</param>
        public void DisposeElements(params JSObject[] elements)
        {
            // A null or empty argument list returns before any thread switch.
            if (elements == null || elements.Length == 0)
            {
                return;
            }
            // Null entries are skipped, so the results of failed lookups can be passed straight
            // in.
            Action action = () =>
            {
                Array.ForEach(elements, element =>
                {
                    if (element != null)
                    {
                        element.Dispose();
                    }
                });
            };
            InvokeMethod(action);
        }

        /// <summary>
        /// 释放 WebControl 控件及其底层对象
        /// </summary>
        /// <param name="shutdown">是否关闭 WebCore, 默认是</param>
        public void DisposeWebControl(bool shutdown = true)
        {
            Action action = () =>
            {
                // The control is disposed on the owner thread, and only once, since an already
                // disposed control is skipped.
                WebControl control = webControl;
                if (control != null && control.IsDisposed == false)
                {
                    control.Dispose();
                }
            };
            InvokeMethod(action);

            // Shutdown runs after the control is disposed and outside the owner thread, and it
            // affects the whole static WebCore, not only this control.
            if (shutdown)
            {
                ShutDownWebCore();
            }
        }

        /// <summary>
        /// 获取传入元素的所有子元素
        /// <para>传入 null 会提取 document 下所有子对象</para>
        /// </summary>
        /// <param name="parentElement">需要进行查找的根元素</param>
        /// <param name="recursive">获取所有的下级元素，而不仅限于首层</param>
        /// <returns></returns>
        public JSObject[] FindChildElements(JSObject parentElement, bool recursive = false)
        {
            // Passes a null filter, which the other overload treats as accepting every child.
            return this.FindChildElements(parentElement, null, recursive);
        }

        /// <summary>
        /// 在 js 中触发事件
        /// </summary>
        public void JsFireEvent(JSObject element, string eventName)
        {
            Action action = () =>
            {
                // The document handle is disposed when the block ends, after the event has been
                // dispatched.
                using (JSObject document = this.GetDocumentJsObject())
                {
                    if (document == null)
                    {
                        throw new NotSupportedException("无法加载文档对象");
                    }

                    // Uses the DOM createEvent/initEvent pattern. initEvent is called with bubbles
                    // set to true and cancelable set to false.
                    JSValue eventObject = document.Invoke("createEvent", new JSValue("HTMLEvents"));
                    if (eventObject == null)
                    {
                        throw new NotSupportedException("创建事件对象失败");
                    }
                    if (eventObject.IsObject == false)
                    {
                        // GetJsValueType supplies the actual kind of the returned value for the
                        // error text.
                        throw new NotSupportedException("事件对象类型错误：" + GetJsValueType(eventObject));
                    }
                    var eventObj = (JSObject)eventObject;
                    eventObj.Invoke("initEvent", eventName, true, false);
                    element.Invoke("dispatchEvent", eventObj);
                }
            };
            InvokeMethod(action);
        }

        /// <summary>
        /// 遍历所有子元素，直到找到满足条件的元素为止
        /// </summary>
        /// <param name="parentElement"></param>
        /// <param name="findFunc"></param>
        /// <param name="recursive">遍历所有级别，直到找到为止。</param>
        /// <returns></returns>
        public JSObject FindFirstChildElements(JSObject parentElement, Func<JSObject, bool> findFunc, bool recursive = false)
        {
            // Searches depth first: each child is tested before its own descendants, so the first
            // match in document order wins.
            var elements = this.GetElementPropertyJsobject(parentElement, "childNodes");
            foreach (var element in ElementsToArray(elements))
            {
                // A null filter matches the first child straight away.
                if ((findFunc == null) || findFunc(element))
                {
                    return element;
                }
                // Without recursive, only direct children are examined.
                if (recursive)
                {
                    var findElement = FindFirstChildElements(element, findFunc, true);
                    if (findElement != null)
                    {
                        return findElement;
                    }
                }
            }
            // Child handles that were examined but not returned are not released here.
            return null;
        }

        /// <summary>
        /// 获取传入元素的所有子元素
        /// <para>传入 null 会提取 document 下所有子对象</para>
        /// <para>函数返回值中一定不包括父元素，自行编写遍历代码进行自遍历。</para>
        /// </summary>
        /// <param name="parentElement">需要进行查找的根元素</param>
        /// <param name="findFunc">要查找的 js 元素对象的函数</param>
        /// <param name="recursive">获取所有的下级元素，而不仅限于首层</param>
        public JSObject[] FindChildElements(JSObject parentElement, Func<JSObject, bool> findFunc, bool recursive = false)
        {
            // Returns matching descendants in pre-order: a matching child comes before the matches
            // found beneath it. A null filter collects every node.
            var elements = this.GetElementPropertyJsobject(parentElement, "childNodes");
            var array = ElementsToArray(elements);
            List<JSObject> list = new List<JSObject>();
            foreach (var element in array)
            {
                if ((findFunc == null) || findFunc(element))
                {
                    // 注意：返回子元素，不返回自己
                    list.Add(element);
                }
                if (recursive)
                {
                    // The recursion passes the same filter and recursive flag, so the result lists
                    // every matching node at every depth.
                    list.AddRange(this.FindChildElements(element, findFunc, true));
                }
            }
            // Child handles that did not match are not released here, while every returned handle
            // belongs to the caller.
            return list.ToArray();
        }

        /// <summary>
        /// 判断元素是否可见
        /// </summary>
        /// <param name="element">需要判断的元素</param>
        /// <remarks>使用 getBoundingClientRect() 函获取元素 x、y、width、height 是否都等于0来判断。</remarks>
        public bool ElementVisible(JSObject element)
        {
            // A null element, for example from a failed lookup, counts as not visible instead of
            // throwing.
            if (element == null)
            {
                return false;
            }
            // Only width and height are tested, so an element scrolled out of view with a nonzero
            // size still counts as visible. GetElementClientRectangle returns an empty rectangle
            // when the script call fails, which gives false here.
            Rectangle clientRectangle = GetElementClientRectangle(element);
            return (clientRectangle.Height > 0 && clientRectangle.Width > 0);
        }

        /// <summary>
        /// 转换 elements 为 C# 中的数组
        /// </summary>
        /// <param name="elements"></param>
        public JSObject[] ElementsToArray(JSObject elements)
        {
            Func<JSObject[]> func = () =>
            {
                // Null input or an object without a length property, such as a single node, gives
                // an empty array instead of an error.
                if (elements == null)
                {
                    return new JSObject[0];
                }
                if (elements.HasProperty("length") == false)
                {
                    return new JSObject[0];
                }
                // Each entry is fetched by calling item(i) on the collection, so the array holds a
                // separate handle per entry that the caller must dispose.
                int count = (int)elements["length"];
                JSObject[] array = new JSObject[count];
                for (int i = 0; i < count; i++)
                {
                    array[i] = (JSObject)elements.Invoke("item", i);
                }
                return array;
            };
            return InvokeMethod(func);
        }

        /// <summary>
        /// 执行 js 脚本并返回执行结果
        /// </summary>
        /// <param name="script"></param>
        /// <returns></returns>
        public JSValue ExecuteJavascriptWithResult(string script)
        {
            // Every script execution on the control goes through InvokeMethod, which switches to
            // the owner thread when needed.
            Func<JSValue> func = () => this.webControl.ExecuteJavascriptWithResult(script);
            return InvokeMethod(func);
        }

        /// <summary>
        /// 查询指定 Id 的 checkbox 元素的 checked 状态
        /// </summary>
        /// <param name="elementId"></param>
        /// <returns></returns>
        public bool? GetCheckBoxElementcheckStatus(string elementId)
        {
            // The looked-up handle is not released here after its status is read.
            JSObject element = this.GetElementById(elementId);
            if (element != null)
            {
                return this.GetCheckBoxElementcheckStatus(element);
            }
            return null;
        }

        /// <summary>
        /// 获取 checkbox 元素的 checked 状态
        /// </summary>
        /// <param name="element">checkbox 元素</param>
        /// <returns></returns>
        /// <remarks>此函数并不检查元素的类型</remarks>
        public bool? GetCheckBoxElementcheckStatus(JSObject element)
        {
            // GetElementValue returns JSValue.Null when the element has no checked property, which
            // becomes the null result here.
            var value = this.GetElementValue(element, "checked");
            if (value == JSValue.Null)
            {
                return null;
            }
            if (value.IsBoolean)
            {
                return (bool)value;
            }
            // Any value that is neither Null nor Boolean, for example a string, is an error
            // reported with its kind.
            string type = GetJsValueType(value);
            throw new NotSupportedException(string.Format("checked 状态不是 Boolean，而是 {0}", type));
        }

        /// <summary>
        /// 获取当前页面相关 cookies
        /// </summary>
        /// <returns></returns>
        /// <remarks>从 document 元素 cookie 处获取。</remarks>
        public string GetCookies()
        {
            // Only a string result is returned. Any other result gives an empty string.
            var value = this.ExecuteJavascriptWithResult("document.cookie;");
            if (value.IsString)
            {
                return (string)value;
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取 document 的源代码
        /// </summary>
        /// <returns></returns>
        public string GetDocumentSource()
        {
            // Reads the outer HTML of the root element on the owner thread.
            Func<string> func = () => (string)webControl.ExecuteJavascriptWithResult("document.documentElement.outerHTML");
            string current = InvokeMethod(func);
            // Null, empty or whitespace results are returned unchanged, without formatting.
            if (string.IsNullOrWhiteSpace(current))
            {
                return current;
            }
            using (StringWriter htmlWriter = new StringWriter())
            using (HtmlTextWriter htmlTextWriter = new HtmlTextWriter(htmlWriter))
            {
                // The markup is written through HtmlTextWriter with indent level 1 and the
                // environment's newline, and the buffered text is returned.
                htmlTextWriter.Indent = 1;
                htmlTextWriter.NewLine = Environment.NewLine;
                htmlTextWriter.Write(current);
                return htmlWriter.ToString();
            }
        }

        /// <summary>
        /// 获取元素的属性值
        /// </summary>
        /// <param name="element"></param>
        /// <param name="attribute"></param>
        public string GetElementAttribute(JSObject element, string attribute)
        {
            // Blank names are rejected before the script runs.
            if (string.IsNullOrWhiteSpace(attribute))
            {
                throw new ArgumentException("没有指定属性名称", "attribute");
            }
            // The true flag makes the call throw when the element has no getAttribute method.
            var value = this.InvokeElementMethod(element, "getAttribute", true, attribute);
            // A missing attribute, which getAttribute reports as null or undefined, becomes a C#
            // null. Values that are not strings are converted with ToString.
            if (value.IsNull || value.IsUndefined)
            {
                return null;
            }
            if (value.IsString)
            {
                return (string)value;
            }
            return value.ToString();
        }

        /// <summary>
        /// 查找并返回第一个 id 匹配的结果
        /// </summary>
        /// <param name="elementId">id 名称，可通过 GetElementAttribute 获取元素的 id 属性。</param>
        /// <param name="parentObject">上一级的搜索对象，为空时搜索整个文档</param>
        public JSObject GetElementById(string elementId, JSObject parentObject = null)
        {
            // All of this runs in one delegate, so fetching the document and looking up the id
            // happen in a single owner-thread call.
            Func<JSObject> func = () =>
            {
                // 注意：
                // id 应该是唯一的，如果重复，会返回匹配到的第一个或最后一个元素。
                if (parentObject != null)
                {
                    // A supplied parent is used directly, so getElementById must exist on that
                    // object.
                    return (JSObject)parentObject.Invoke("getElementById", new JSValue(elementId));
                }
                // The document handle is disposed when the block ends. Only the returned element
                // outlives it.
                using (JSObject document = this.GetDocumentJsObject())
                {
                    parentObject = parentObject ?? document;
                    return (JSObject)parentObject.Invoke("getElementById", new JSValue(elementId));
                }

            };
            return InvokeMethod(func);
        }

        /// <summary>
        /// 查找第一个指定 name 的元素
        /// </summary>
        /// <param name="elementName">元素名称</param>
        /// <returns></returns>
        /// <remarks><para>如果有多个相同名称的元素，则只返回第一个。</para></remarks>
        public JSObject GetElementByName(string elementName)
        {
            // The first match is kept and every later match is released, so only one handle
            // reaches the caller.
            JSObject[] elements = this.GetElementsByName(elementName);
            if (elements.Length == 0)
            {
                return null;
            }
            for (int i = 1; i < elements.Length; i++)
            {
                this.DisposeElements(elements[i]);
            }
            return elements[0];
        }

        /// <summary>
        /// 查找指定元素，并释放所有其他元素
        /// </summary>
        /// <param name="tagName">查找的元素</param>
        /// <param name="findFunc">找到要返回的元素的函数，传入参数 JSObject element</param>
        /// <param name="parentObject">上一级的搜索对象，为空时搜索整个文档</param>
        /// <returns></returns>
        /// <remarks>如果没有找到时，返回 null。</remarks>
        public JSObject GetElementByTagName(string tagName, Func<JSObject, bool> findFunc, JSObject parentObject = null)
        {
            Func<JSObject> func = () =>
            {
                // Collects every element with the tag name, then keeps the first non-null one the
                // filter accepts.
                JSObject[] elements = this.GetElementsByTagName(tagName, parentObject);
                var find = Array.Find(elements, jsobj => (jsobj != null) && findFunc(jsobj));
                // Everything except the match is released. When nothing matches, find is null and
                // all non-null handles are released.
                elements = Array.FindAll(elements, jsobj => jsobj != find);
                this.DisposeElements(elements);
                return find;
            };
            return InvokeMethod(func);
        }

        /// <summary>
        /// 查找 tagName 元素，并返回标签为 innerText 的元素
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="innerText"></param>
        /// <param name="parentObject"></param>
        /// <remarks><para>如果没有找到时，返回 null。</para></remarks>
        public JSObject GetElementByTagNameWithInnerText(string tagName, string innerText, JSObject parentObject = null)
        {
            // 并不能直接匹配 innerText，会匹配到最长的（如升级、升级按钮等有都匹配）
            Func<JSObject, bool> func = element =>
              {
                  // The filter does an exact, case-sensitive match on the trimmed innerText, so
                  // "OK " matches "OK" but "OK button" does not.
                  if (element == null)
                  {
                      return false;
                  }
                  string text = this.GetElementStringValue(element, "innerText");
                  if (string.IsNullOrWhiteSpace(text))
                  {
                      return false;
                  }
                  return (text.Trim() == innerText);
              };
            return GetElementByTagName(tagName, func, parentObject);
        }

        /// <summary>
        /// 获取元素的绑定矩
        /// </summary>
        /// <param name="element"></param>
        /// <remarks>使用 getBoundingClientRect() 函获取元素 x、y、width、height 是否都等于0来判断。</remarks>
        public Rectangle GetElementClientRectangle(JSObject element)
        {
            Func<Rectangle> func = () =>
            {
                try
                {
                    // Builds the rectangle from the four edges, with width = right - left and
                    // height = bottom - top. For left 10, right 110, top 20 and bottom 60 this
                    // gives (10,20,100,40).
                    JSValue jsoRect = element.Invoke("getBoundingClientRect");
                    if ((jsoRect == null) || jsoRect.IsNull || jsoRect.IsUndefined)
                    {
                        return Rectangle.Empty;
                    }
                    JSObject rect = (JSObject)jsoRect;
                    int top = (int)rect["top"];
                    int bottom = (int)rect["bottom"];
                    int right = (int)rect["right"];
                    int left = (int)rect["left"];
                    return new Rectangle(left, top, right - left, bottom - top);
                }
                catch
                {
                    return Rectangle.Empty;
                }
            };
            return InvokeMethod(func);
        }

        /// <summary>
        /// 获取元素的标签名称
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        /// <remarks>如果 element 不是元素对象而是文本对象之类，方法会返回空。</remarks>
        public string GetElementTagName(JSObject element)
        {
            // Nodes without a tagName property, such as text nodes, get JSValue.Null from
            // GetElementValue and so return null.
            return this.GetElementStringValue(element, "tagName");
        }

        /// <summary>
        /// 获取元素的 InnerHtml
        /// </summary>
        /// <param name="element"></param>
        public string GetElementInnerHtml(JSObject element)
        {
            return this.GetElementStringValue(element, "innerHTML");
        }

        /// <summary>
        /// 获取元素的 className 属性
        /// </summary>
        /// <param name="element"></param>
        public string GetElementClassName(JSObject element)
        {
            return this.GetElementStringValue(element, "className");
        }

        /// <summary>
        /// 设置元素的 InnerHtml
        /// </summary>
        /// <param name="element"></param>
        /// <param name="innerHtml"></param>
        public void SetElementInnerHtml(JSObject element, string innerHtml)
        {
            this.SetElementStringValue(element, "innerHTML", innerHtml);
        }

        /// <summary>
        /// 获取元素的 InnerText
        /// </summary>
        /// <param name="element"></param>
        public string GetElementInnerText(JSObject element)
        {
            return this.GetElementStringValue(element, "innerText");
        }

        /// <summary>
        /// 设置元素的 InnerText
        /// </summary>
        /// <param name="element"></param>
        /// <param name="innerText"></param>
        public void SetElementInnerText(JSObject element, string innerText)
        {
            this.SetElementStringValue(element, "innerText", innerText);
        }

        /// <summary>
        /// 获取元素的 OuterHtml
        /// </summary>
        /// <param name="element"></param>
        public string GetElementOuterHtml(JSObject element)
        {
            return this.GetElementStringValue(element, "outerHTML");
        }

        /// <summary>
        /// 获取元素的属性对象
        /// </summary>
        /// <param name="element"></param>
        /// <param name="property">属性名</param>
        /// <returns></returns>
        /// <remarks>如果属性不是对象而是值，将抛出错误。</remarks>
        public JSObject GetElementPropertyJsobject(JSObject element, string property)
        {
            // A property that is missing or holds a primitive makes this cast throw.
            return (JSObject)this.GetElementValue(element, property);
        }

        /// <summary>
        /// 获取元素的属性值
        /// </summary>
        /// <param name="element"></param>
        /// <param name="property">属性名</param>
        public string GetElementStringValue(JSObject element, string property)
        {
            // A missing property gives null. Values that are not strings are turned into text with
            // ToString.
            var value = this.GetElementValue(element, property);
            if (value.IsNull)
            {
                return null;
            }
            if (value.IsString)
            {
                return (string)value;
            }
            return value.ToString();
        }

        /// <summary>
        /// 获取元素的属性值
        /// </summary>
        /// <param name="element"></param>
        /// <param name="property">属性名</param>
        public JSValue GetElementValue(JSObject element, string property)
        {
            Func<JSValue> func = () =>
            {
                // Reading a missing property returns JSValue.Null instead of undefined, which
                // callers test with IsNull or compare with JSValue.Null.
                return element.HasProperty(property) ? element[property] : JSValue.Null;
            };
            return InvokeMethod(func);
        }

        /// <summary>
        /// 设置元素的属性为该值
        /// </summary>
        /// <param name="element">元素</param>
        /// <param name="property">属性名</param>
        /// <param name="value">值</param>
        public void SetElementStringValue(JSObject element, string property, string value)
        {
            // The string is passed through to the JSValue overload unchanged.
            this.SetElementValue(element, property, value);
        }

        /// <summary>
        /// 设置元素的属性为该值
        /// </summary>
        /// <param name="element">元素</param>
        /// <param name="property">属性名</param>
        /// <param name="value">值</param>
        public void SetElementValue(JSObject element, string property, JSValue value)
        {
            Action action = () =>
            {
                // The property is assigned even if the element did not have it before.
                element[property] = value;
            };
            InvokeMethod(action);
        }

        /// <summary>
        /// 设置元素的 value 属性为指定的字符串。
        /// </summary>
        /// <param name="element">元素</param>
        /// <param name="value">值</param>
        public void SetElementValue(JSObject element, string value)
        {
            // Writes to the value property, which is how form input fields hold their text.
            this.SetElementStringValue(element, "value", value);
        }

        /// <summary>
        /// 查找指定样式 class 的元素
        /// </summary>
        /// <param name="className">元素名称</param>
        /// <returns></returns>
        /// <remarks><para>如果没有找时，返回空数组。</para></remarks>
        public JSObject[] GetElementsByClassName(string className, JSObject parentObject = null)
        {
            Func<JSObject[]> func = () =>
            {
                using (JSObject document = this.GetDocumentJsObject())
                {
                    // A null parent searches the whole document. The document handle is disposed
                    // afterwards, but a supplied parent is left to the caller.
                    parentObject = parentObject ?? document;
                    JSObject elements = (JSObject)parentObject.Invoke("getElementsByClassName", new JSValue(className));
                    return ElementsToArray(elements);
                }
            };
            return InvokeMethod(func);
        }

        /// <summary>
        /// 查找指定 name 的元素
        /// </summary>
        /// <returns></returns>
        /// <remarks><para>如果没有找时，返回空数组。</para></remarks>
        public JSObject[] GetElementsByName(string elementName)
        {
            Func<JSObject[]> func = () =>
            {
                using (JSObject document = this.GetDocumentJsObject())
                {
                    // The collection handle is released in finally once its items have been copied
                    // into the array, including when conversion throws.
                    JSValue elements = document.Invoke("getElementsByName", new JSValue(elementName));
                    try
                    {
                        return ElementsToArray((JSObject)elements);
                    }
                    finally
                    {
                        this.DisposeElements((JSObject)elements);
                    }
                }
            };
            return InvokeMethod(func);
        }

        /// <summary>
        /// 查找指定元素
        /// </summary>
        /// <param name="tagName">查找的元素</param>
        /// <param name="findFunc">要查找的 js 元素对象的函数</param>
        /// <param name="parentObject">上一级的搜索对象，为空时搜索整个文档</param>
        /// <remarks><para>如果没有找到时，返回空数组。</para></remarks>
        public JSObject[] GetElementsByTagName(string tagName, Func<JSObject, bool> findFunc, JSObject parentObject = null)
        {
            Func<JSObject[]> func = () =>
            {
                var elements = this.GetElementsByTagName(tagName, parentObject);
                // A null filter keeps every element. Otherwise only accepted elements are
                // returned.
                var findElements = findFunc == null ? elements : Array.FindAll(elements, jsobject => findFunc(jsobject));
                // Every element not returned is released, so the caller owns exactly the handles
                // in the result.
                var disposeElements = Array.FindAll(elements, jsobject => Array.IndexOf(findElements, jsobject) == -1);
                this.DisposeElements(disposeElements);
                return findElements;
            };
            return InvokeMethod(func);
        }

        /// <summary>
        /// 查找指定元素
        /// </summary>
        /// <param name="tagName">查找的元素</param>
        /// <param name="parentObject">上一级的搜索对象，为空时搜索整个文档</param>
        /// <remarks><para>如果没有找到时，返回空数组。</para></remarks>
        public JSObject[] GetElementsByTagName(string tagName, JSObject parentObject = null)
        {
            Func<JSObject[]> func = () =>
            {
                using (JSObject document = this.GetDocumentJsObject())
                {
                    parentObject = parentObject ?? document;
                    // The live collection is copied into an array and then released, so only the
                    // item handles stay alive.
                    JSObject elements = (JSObject)parentObject.Invoke("getElementsByTagName", new JSValue(tagName));
                    JSObject[] array = ElementsToArray(elements);
                    this.DisposeElements(elements);
                    return array;
                }
            };
            return InvokeMethod(func);
        }

        /// <summary>
        /// Reads the native window handle on the owner thread, because the control's Handle must be
        /// read there.
        /// </summary>
        public IntPtr GetHandle()
        {
            return this.InvokeMethod(() => this.webControl.Handle);
        }

        /// <summary>
        /// 对指定的元素输入文本
        /// </summary>
        /// <param name="elementId">元素 id</param>
        /// <param name="value">文本值</param>
        /// <param name="padding">鼠标点击的内边距</param>
        /// <param name="clickNumber">在点击元素的指定次数（用指定位置去实现）</param>
        public void InputElementValue(string elementId, string value, Padding padding, int clickNumber = 3)
        {
            // Seeded from a new Guid so the typing delays differ between calls made close
            // together.
            Random random = new Random(Guid.NewGuid().GetHashCode());

            // Each pass looks the element up again and clicks a new random point inside the padded
            // area, with 300 ms between clicks. With the default of 3, that is 900 ms of pauses
            // before typing starts.
            for (int i = 0; i < clickNumber; i++)
            {
                this.ClickElementByIdEx(elementId, padding);
                System.Threading.Thread.Sleep(300);
            }

            // 用键盘逐个编辑
            InputSimulator inputSimulator = new InputSimulator();
            // The keys go to whatever has keyboard focus, which the clicks above are meant to give
            // the element. Each character is followed by a random pause of 30 to 99 ms.
            foreach (char c in value)
            {
                inputSimulator.Keyboard.TextEntry(c);
                System.Threading.Thread.Sleep(random.Next(30, 100));
            }
        }

        /// <summary>
        /// 执行 script
        /// </summary>
        /// <param name="function"></param>
        /// <param name="args"></param>
        public JSValue InvokJavascript(string function, params JSValue[] args)
        {
            Func<JSValue> func = () =>
              {
                  // The window object is fetched fresh, and the named global function is called on
                  // it with the given arguments.
                  JSValue value = this.ExecuteJavascriptWithResult("window");
                  if (!value.IsObject)
                  {
                      throw new NotSupportedException("无法获取 windows 对象:" + AwesomiumUtility.GetJsValueType(value));
                  }
                  var window = (JSObject)value;
                  try
                  {
                      return window.Invoke(function, args);
                  }
                  finally
                  {
                      // The window handle is released even when the call throws, and the script
                      // result is returned.
                      this.DisposeElements(window);
                  }
              };
            return InvokeMethod(func);
        }

        /// <summary>
        /// 调用元素的方法，方法不存在抛出异常
        /// </summary>
        /// <param name="element"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        /// <param name="args"></param>
        public JSObject InvokeElementMethod(JSObject element, string method, params JSValue[] args)
        {
            // The result is cast to JSObject, so this overload only suits methods that return an
            // object.
            return (JSObject)InvokeElementMethod(element, method, true, args);
        }

        /// <summary>
        /// 同步方式执行方法
        /// </summary>
        /// <param name="invoker"></param>
        public void InvokeMethod(Action invoker)
        {
            // Wraps the action as a Func so that both overloads share one path for marshalling and
            // error handling.
            Func<bool> func = () =>
            {
                invoker();
                return true;
            };
            InvokeMethod(func);
        }

        /// <summary>
        /// 函数的同步方式调用
        /// </summary>
        /// <param name="func"></param>
        public T InvokeMethod<T>(Func<T> func)
        {
            // The result and any exception are captured in locals, because Control.Invoke runs the
            // delegate on another thread.
            T returnValue = default(T);

            Exception error = null;
            MethodInvoker method = () =>
            {
                try
                {
                    returnValue = func();
                }
                catch (Exception ex)
                {
                    // Each failure is logged here, at the level of the delegate that threw. Nested
                    // calls that fail may therefore log the same failure more than once as it
                    // passes outward.
                    this.PostLoggingMessage("同步执行函数时发生异常，" + ex.Message, ex);
                    error = ex;
                }
            };
            // 注意：
            // 需要跨线程时通过 ownerControl 同步调用，否则直接执行。

            if (ownerControl?.InvokeRequired == true)
            {
                ownerControl.Invoke(method);
            }
            else
            {
                method();
            }

            if (error != null)
            {
                // The captured exception is rethrown on the calling thread, so callers see the
                // original exception type.
                throw error;
            }
            return returnValue;
        }

        /// <summary>
        /// 查询网页控件是否正在导航到新的地址
        /// </summary>
        /// <returns></returns>
        public bool IsNavigating()
        {
            return this.InvokeMethod(() => webControl.IsNavigating);
        }

        /// <summary>
        /// 清除页面指定元素
        /// </summary>
        /// <param name="element"></param>
        public void RemoveElement(JSObject element)
        {
            Action action = () =>
            {
                // Removal goes through the parent's removeChild, so the element's handle stays
                // valid afterwards.
                var parent = (JSObject)element["parentNode"];
                parent?.Invoke("removeChild", element);
            };
            InvokeMethod(action);
        }

        /// <summary>
        /// 保存当前页面的源代码到本地文件中。
        /// </summary>
        /// <param name="savePath">要保存到的源代码文件的路径</param>
        public void SaveSourceToFile(string savePath)
        {
            // The target directory is created first. A bare file name has no directory part and is
            // written to the current directory.
            string saveDir = Path.GetDirectoryName(savePath);
            if (!string.IsNullOrWhiteSpace(saveDir))
            {
                Directory.CreateDirectory(saveDir);
            }
            Action saveSource = () =>
            {
                // The URL and the source are read inside one owner-thread call, so they belong to
                // the same page.
                var uri = this.webControl.Source;

                string htmlString = this.GetDocumentSource();

                StringBuilder sb = new StringBuilder();
                // The file starts with an HTML comment holding the URL and a round-trip ("o")
                // local timestamp, followed by the formatted source.
                sb.AppendLine("<!-- ");
                sb.AppendLine("url:" + uri);
                sb.AppendLine("datetime:" + DateTime.Now.ToString("o"));
                sb.AppendLine(" -->");
                sb.AppendLine(htmlString);

                File.WriteAllText(savePath, sb.ToString());
            };
            this.InvokeMethod(saveSource);
        }

        /// <summary>
        /// 滚动到指定元素的位置
        /// </summary>
        /// <param name="element"></param>
        public void ScrollIntoViewIfNeeded(JSObject element)
        {
            // This goes through the public overload, which requires scrollIntoViewIfNeeded to
            // exist on the element and casts its result to JSObject.
            this.InvokeElementMethod(element, "scrollIntoViewIfNeeded");
        }

        /// <summary>
        /// 设置 checkbox 元素的 checked 状态
        /// </summary>
        /// <param name="element">checkbox 元素</param>
        /// <param name="checked">是否选定</param>
        /// <remarks>实际方式：之前新版监听到的点击测试方式 - 模拟鼠标点击。</remarks>
        public void SetCheckBoxElementValue(JSObject element, bool @checked = true)
        {
            // If the status is null because there is no checked property, the comparison is false
            // and the element is clicked.
            if (this.GetCheckBoxElementcheckStatus(element) == @checked)
            {
                return;
            }
            // Toggles by a simulated click with a 3-pixel padding, so the page sees a real mouse
            // click.
            this.ClickElementEx(element, new Padding(3));
        }

        /// <summary>
        /// 使用多个域名分隔的 cookies，设置 awesomium 浏览器访问指定域名时使用的 cookie
        /// </summary>
        /// <param name="cookies">用冒号分割的 name=value 字符串</param>
        /// <param name="url">能匹配到此 cookies 的 url。注意：和下面 cookies 中指定的域不一定是同一个</param>
        public void SetCookies(string cookies, string url)
        {
            // Runs directly, without InvokeMethod, and the url must be an absolute URI string or
            // the Uri constructor throws.
            this.webControl.WebSession.SetCookie(new Uri(url), cookies, false, true);
        }

        /// <summary>
        /// 点击按钮元素，并返回是否成功
        /// </summary>
        /// <param name="buttonText">按钮元素的显示文本</param>
        /// <param name="waitTime">等待时间</param>
        /// <param name="padding">点击时的内边距，为空时使用 new Padding(3)</param>
        /// <remarks><para>点击时，生成的内边距之内的随机位置进行点击。</para></remarks>
        public bool TryClickButtonElement(string buttonText, double waitTime = 3d, Padding? padding = null)
        {
            return this.TryClickElement("button", buttonText, waitTime, padding);
        }

        /// <summary>
        /// 点击指定元素，并返回是否成功
        /// </summary>
        /// <param name="tagName">元素名称，比如 button</param>
        /// <param name="innerText">元素内显示的文本</param>
        /// <param name="waitTime">等待时间</param>
        /// <param name="padding">点击时的内边距，为空时使用 new Padding(3)</param>
        /// <remarks><para>点击时，生成的内边距之内的随机位置进行点击。</para></remarks>
        public bool TryClickElement(string tagName, string innerText, double waitTime = 3d, Padding? padding = null)
        {
            // The deadline is fixed once at the start, from the current local time.
            DateTime toEndTime = DateTime.Now.AddSeconds(waitTime);
            while (true)
            {
                // 注意：
                // 要先等待元素加载完成后，才获取 innerText 这样才能找到具体元素的文本。
                System.Threading.Thread.Sleep(500);
                var element = this.GetElementByTagNameWithInnerText(tagName, innerText);
                if (this.ElementVisible(element))
                {
                    // A null padding falls back to Padding(3).
                    this.ClickElementEx(element, padding ?? new Padding(3));
                    this.DisposeElements(element);
                    return true;
                }
                // The handle from this attempt is released before the next attempt looks the
                // element up again.
                this.DisposeElements(element);
                // Keeps retrying until an attempt fails after the deadline has passed. With the
                // default 3 seconds, that allows about six or seven attempts.
                if (DateTime.Now <= toEndTime)
                {
                    continue;
                }
                return false;
            }
        }

        /// <summary>
        /// 等待 html document 文档的 readystate 为 complete
        /// </summary>
        /// <param name="waitTime">等待的秒数</param>
        /// <exception cref="TimeoutException">指定的时间内，document 载入超时</exception>
        public void WaitDocumentReady(double waitTime = 15d)
        {
            var toEndTime = DateTime.Now.Add(TimeSpan.FromSeconds(waitTime));
            // The do-while checks at least once, so a wait time of zero still succeeds if the
            // document is already ready.
            do
            {
                if (this.IsDocumentReady())
                {
                    return;
                }
                System.Threading.Thread.Sleep(300);
            } while (DateTime.Now <= toEndTime);
            throw new TimeoutException("指定的时间内，document 载入超时");
        }

        /// <summary>
        /// 等待元素的 id 对应的节点加载出来
        /// </summary>
        /// <param name="elementId"></param>
        /// <param name="waitTime">等待时间</param>
        /// <exception cref="TimeoutException">指定的时间内，指定的 element 加载超时</exception>
        /// <remarks>注意：如果加载到的对象是 Null，并不会返回 Null，而是返回 Exception。函数目的是要求指定的元素可访问</remarks>
        public void WaitHtmlElementLoad(string elementId, double waitTime = 15d)
        {
            var toEndTime = DateTime.Now.Add(TimeSpan.FromSeconds(waitTime));
            do
            {
                // Each attempt does a fresh lookup, and a found handle is released at once, since
                // only its presence matters.
                JSObject element = this.GetElementById(elementId);
                if (element != null)
                {
                    this.DisposeElements(element);
                    return;
                }
                System.Threading.Thread.Sleep(300);
            } while (DateTime.Now <= toEndTime);

            // Raised only after the last check past the deadline still found no element.
            throw new TimeoutException(string.Format("等待 {0}载入超时。", elementId));
        }

        /// <summary>
        /// 等待元素的 id 对应的节点加载出来
        /// </summary>
        /// <param name="elementId"></param>
        /// <param name="waitTime">等待时间</param>
        /// <exception cref="TimeoutException">指定的时间内，指定的 element 加载超时</exception>
        /// <remarks>注意：如果加载到的对象是 Null，并不会返回 Null，而是返回 Exception。函数目的是要求指定的元素可访问</remarks>
        public void WaitHtmlElementVisible(string elementId, double waitTime = 15d)
        {
            var toEndTime = DateTime.Now.Add(TimeSpan.FromSeconds(waitTime));
            do
            {
                JSObject element = this.GetElementById(elementId);
                if (element != null)
                {
                    // Visibility is read before the handle is released, because the check needs
                    // the live handle.
                    bool visible = this.ElementVisible(element);
                    this.DisposeElements(element);
                    if (visible)
                    {
                        return;
                    }
                }
                System.Threading.Thread.Sleep(300);
            } while (DateTime.Now <= toEndTime);

            throw new TimeoutException(string.Format("等待 {0}载入超时。", elementId));
        }

        #endregion 应用层方法

        #region 辅助方法

        /// <summary>
        /// 查询 document js 对象
        /// </summary>
        JSObject GetDocumentJsObject()
        {
            // Tries up to 10 times with 300 ms pauses, about 3 seconds in all, before giving up.
            // The callers run this inside their InvokeMethod delegates.
            for (int t = 0; t < 10; t++)
            {
                JSObject document = this.TryGetDocumentJsObject();
                if (document != null)
                {
                    return document;
                }
                System.Threading.Thread.Sleep(300);
            }
            throw new InvalidOperationException("document 对象为 null");
        }

        /// <summary>
        /// 调用元素的方法
        /// </summary>
        /// <param name="method"></param>
        /// <param name="args"></param>
        /// <param name="element"></param>
        /// <param name="checkMethodExist">检查方法是否存在，方法不存在时抛出异常。</param>
        /// <returns></returns>
        JSValue InvokeElementMethod(JSObject element, string method, bool checkMethodExist, params JSValue[] args)
        {
            Func<JSValue> func = () =>
            {
                // When checking is on, a missing method fails with NotSupportedException before
                // the call is attempted.
                if (checkMethodExist && (element.HasMethod(method) == false))
                {
                    throw new NotSupportedException("元素中不包括方法:" + method);
                }
                return element.Invoke(method, args);
            };
            return InvokeMethod(func);
        }

        /// <summary>
        /// 判断文档是否已经载入完毕
        /// </summary>
        bool IsDocumentReady()
        {
            var isDocumentReady = false;

            Action action = () =>
            {
                // The flag is read on the owner thread and carried out through a captured local.
                isDocumentReady = this.webControl.IsDocumentReady;
            };
            this.InvokeMethod(action);

            return isDocumentReady;
        }

        /// <summary>
        /// 尝试查询 document js 对象
        /// </summary>
        JSObject TryGetDocumentJsObject()
        {
            // Calls the control directly without InvokeMethod, so it must only run on the owner
            // thread, as it does inside GetDocumentJsObject's callers.
            var jsv = this.webControl.ExecuteJavascriptWithResult("document");
            if (jsv.IsNull)
            {
                return null;
            }
            // A result that is not null but is also not an object, for example undefined, also
            // counts as no document yet.
            if (jsv.IsObject == false)
            {
                return null;
            }
            return (JSObject)jsv;
        }

        #endregion 辅助方法

        #endregion 实例属性方法
    }
}
