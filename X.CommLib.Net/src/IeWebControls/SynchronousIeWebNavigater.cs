/*
 * Turns the control's event-driven navigation into a blocking call that returns how the wait
 * ended. The constructor forwards the control's log events through this object. Navigate hands the
 * navigation call to WaitNavigate. WaitNavigate subscribes a temporary handler and runs the call,
 * then blocks on a ManualResetEvent until the event it is waiting for arrives or the timeout
 * passes.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using X.CommLib.Logs;
using X.CommLib.Threader;

namespace X.CommLib.Net.IeWebControls
{
	/// <summary>
	/// 浏览器网站导航器
	/// </summary>
	public class SynchronousIeWebNavigater : NormalLogginger
	{
		private static void Test()
		{
			var n = new SynchronousIeWebNavigater(new ShDocVwIeWebControl());

			n.OnLogginEvent += (sender, args) =>
			{
			};

			n.Navigate(new Uri("http://www.dangdang.com/"));
		}

		/// <summary>
		/// 结果
		/// </summary>
		public enum FinishResult
		{
			[Description("未知")]
			Unknow,
			/// <summary>
			/// 超时
			/// </summary>
			[Description("等待超时")]
			TimeOut,
			/// <summary>
			/// 文档载入完成
			/// </summary>
			[Description("载入完成")]
			DocumentComplete,
			/// <summary>
			/// 导航完成
			/// </summary>
			[Description("导航完成")]
			NavigateComplete,
			/// <summary>
			/// 退出
			/// </summary>
			[Description("浏览器退出")]
			IeQuit
		}

		public SynchronousIeWebNavigater(IIeWebControl ieWebControl)
		{
			if (ieWebControl == null)
			{
				throw new ArgumentNullException("ieWebControl", "初始的内置浏览器无效");
			}

			IeWebControl = ieWebControl;

			// From here on, log messages raised by the wrapped control are re-posted through this
			// object's own logging.
			ieWebControl.OnLogginEvent += PostLoggingMessage;
		}

		/// <summary>
		/// 内置浏览器控件
		/// </summary>
		public IIeWebControl IeWebControl { get; private set; }

		/// <summary>
		/// 浏览器导航
		/// </summary>
		/// <param name="uri"></param>
		/// <param name="flages"></param>
		/// <param name="targetFrameName"></param>
		/// <param name="postData"></param>
		/// <param name="headers"></param>
		/// <returns></returns>
		public FinishResult Navigate(Uri uri, ShDocVwIeWebControl.NaviagteFlage flages = ShDocVwIeWebControl.NaviagteFlage.Default,
			string targetFrameName = "", byte[] postData = null, string[] headers = null)
		{
			return WaitNavigate(() => IeWebControl.Navigate(uri, flages, targetFrameName, postData, headers));
		}


		/// <summary>
		/// The handler is added for this wait only: it is removed and the wait handle disposed
		/// when the wait ends.
		/// </summary>
		public FinishResult WaitNavigate(MethodInvoker invoker = null, bool waitDocLoaded = true, int waitTimeout = 30)
		{
			// The handler writes finishResult before calling Set. The waiting thread reads it only
			// after WaitOne returns true, so it sees the value that ended the wait.
			FinishResult finishResult = FinishResult.Unknow;

			var manualEvent = new ManualResetEvent(false);

			IeWebNavigateEventHandler handler = (sender, args) =>
			{
				switch (args.NavigatedType)
				{
					case IeWebNavigateEventArgs.NavigateType.DocumentComplete:
						// With waitDocLoaded true, only DocumentComplete or Quit end the wait.
						// With false, only NavigateComplete or Quit end it. NavigateError and
						// BeforeNavigate are ignored, so after an error the wait runs until the
						// timeout.
						if (!waitDocLoaded)
						{
							return;
						}
						finishResult = FinishResult.DocumentComplete;
						manualEvent.Set();
						break;
					case IeWebNavigateEventArgs.NavigateType.NavigateComplete:
						if (waitDocLoaded)
						{
							return;
						}
						finishResult = FinishResult.NavigateComplete;
						manualEvent.Set();
						break;
					case IeWebNavigateEventArgs.NavigateType.Quit:
						finishResult = FinishResult.IeQuit;
						manualEvent.Set();
						break;
				}
			};
			// The handler is attached before the invoker runs, so an event raised during the
			// navigate call itself is still seen.
			IeWebControl.OnIeWebControlNavigateEvent += handler;
			try
			{
				// With no invoker, the method just waits for the next matching event from a
				// navigation already under way.
				if (invoker != null)
				{
					invoker();
				}

				// waitTimeout is in seconds; the default of 30 means a wait of
				// TimeSpan.FromSeconds(30).
				if (manualEvent.WaitOne(TimeSpan.FromSeconds(waitTimeout)))
				{
					return finishResult;
				}

				return FinishResult.TimeOut;
			}
			finally
			{
				// The handler is removed before the event handle is disposed.
				IeWebControl.OnIeWebControlNavigateEvent -= handler;
				manualEvent.Dispose();
			}
		}
	}
}
