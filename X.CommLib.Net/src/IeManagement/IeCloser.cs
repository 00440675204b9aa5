using ManagedWinapi.Windows;
using System;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;
using X.CommLib.TTIndex;
using X.CommLib.Threader;
using X.CommLib.NetFramework;

namespace X.CommLib.Net.IeManagement
{
	/// <summary>
	/// 关闭IE的管理类
	/// </summary>
	internal class IeCloser
	{
		private static object _closePupupDlogLocker = new object();

		/// <summary>
		/// 异步关闭IE
		/// </summary>
		/// <param name="param"></param>
		private static void CloseIeThread(object param)
		{
			
			// The short delay runs before closing so that work still in progress on the control
			// can finish first.
			Thread.Sleep(300);

			var ieControl = param as IeControl;

			// The control may already have closed between queueing and running, in which case
			// nothing is done.
			if (!ieControl.IeIsLive)
			{
				return;
			}

			//在关闭IE之前，先关闭IE上未关闭的弹出窗口
			lock (_closePupupDlogLocker)
			{
				foreach (var iE in EnumAllPopUpIeDialogs())
				{
					if (!iE.IsValid())
					{
						continue;
					}
					iE.SendClose();
				}
			}

			ieControl.CloseIe();
		}

		/// <summary>
		/// 枚举出所有IECore的弹出窗口
		/// </summary>
		/// <returns></returns>
		private static IEnumerable<SystemWindow> EnumAllPopUpIeDialogs()
		{
			return SystemWindow.FilterToplevelWindows(win =>
			{
				// A window can vanish or deny access to its process while being inspected, so any
				// error simply excludes it from the list.
				try
				{
					var classCode = win.ClassName;

					// A top-level window of this dialog class is matched only when this process,
					// which hosts the IE control, owns it.
					if (classCode.IndexOf("#32770") != -1 && win.Process.Id == System.Diagnostics.Process.GetCurrentProcess().Id)
					{
						return true;
					}

					if (string.Compare(win.Process.ProcessName, "iexplore", true) == 0)
					{
						return true;
					}
				}
				catch (Exception)
				{
				}
				return false;
			});
		}

		/// <summary>
		/// 关闭IE
		/// </summary>
		/// <param name="ieControl"></param>
		public void CloseIe(IeControl ieControl)
		{
			//然后关闭IE
			if (ieControl.IeIsLive)
			{
				// The close runs on a pool thread so the caller is not blocked by the delay or the
				// dialog cleanup.
				ThreadPool.QueueUserWorkItem(CloseIeThread, ieControl);
			}
		}
	}
}
