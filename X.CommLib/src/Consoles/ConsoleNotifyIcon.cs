/*
 * Shows a system tray icon for a console application on its own background thread, with a menu to
 * show or hide the console window and to exit. Show starts the thread, which builds the icon and
 * then runs a Windows Forms message loop with no form until Application.Exit is called from the
 * Exit item. When that loop ends, the icon is disposed, the console is shown again and the whole
 * process exits with code 0. Moving the mouse over the icon shows a balloon tip, throttled by a
 * flag and a one-shot timer.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using X.CommLib.Properties;
using Timer = System.Windows.Forms.Timer;

namespace X.CommLib.Consoles
{
	/// <summary>
	/// 在系统任务栏中显示应用程序指针其控制按钮
	/// </summary>
	public class ConsoleNotifyIcon
	{
	
		/// <summary>
		/// True while a balloon tip is showing. CreateAndInitBalloonTipLocker sets it and its timer
		/// clears it about 1500 ms later, so mouse moves in between show no new tip.
		/// </summary>
		private bool dotShowBalloonTip;

		/// <summary>
		/// A menu set here before Show is used as is, in place of the built Show/Hide and Exit
		/// menu.
		/// </summary>
		public ContextMenuStrip Menu { get; set; }

		//创建托盘菜单按钮
		private ToolStripMenuItem CreateButton(string title, Bitmap image)
		{
			return new ToolStripMenuItem(title, image);
		}
		/// <summary>
		/// 创建
		/// </summary>
		private NotifyIcon CreateNotifyicon()
		{
			ContextMenuStrip menu = GetNotifyiconMenu();
			Icon icon =Resources.Console;
			var notifyicon = new NotifyIcon
			                 	{
			                 		Icon = icon,
			                 		Visible = true,
			                 		ContextMenuStrip = menu,
			                 	};

			notifyicon.MouseMove += NotifyIconOnMouseMove;
			notifyicon.MouseDoubleClick += ShowConsoleButtonOnClick;
			return notifyicon;
		}

		private void ExitButtonOnClick(object sender, EventArgs eventArgs)
		{
			Application.Exit();
		}

		/// <summary>
		/// 系统托盘菜单
		/// </summary>
		private ContextMenuStrip GetNotifyiconMenu()
		{
			// A caller-supplied Menu skips building, so its items get none of the click handlers
			// below.
			if (Menu != null)
				return Menu;
			ToolStripMenuItem showButton = CreateButton(Resources.ConsoleNotifyIcon_GetNotifyiconMenu_ShowOrHideConsole, Resources.Console16);
			showButton.Click += ShowConsoleButtonOnClick;
			ToolStripMenuItem exitButton = CreateButton(Resources.ConsoleNotifyIcon_GetNotifyiconMenu_Exit, Resources.exit16);
			exitButton.Click += ExitButtonOnClick;
			return new ContextMenuStrip
			       	{
			       		Items = { showButton, exitButton },
			       	};
		}

		private void NotifyIconOnMouseMove(object sender, MouseEventArgs mouseEventArgs)
		{
			var notifyIcon = sender as NotifyIcon;
			if (notifyIcon == null)
				return;
			if (dotShowBalloonTip)
				return;
			// The flag is set before the tip is shown, and the timer lasts as long as the tip.
			Timer timer = CreateAndInitBalloonTipLocker(1500);
			string msg = string.Format(Resources.ConsoleNotifyIcon_NotifyIconOnMouseMove_DoubleClickShowOrHideConsole, Console.Title,Environment.NewLine);
			notifyIcon.ShowBalloonTip(1500, Resources.ConsoleNotifyIcon_NotifyIconOnMouseMove_ConsoleAppTitle, msg, ToolTipIcon.Info);
			timer.Start();
		}

		/// <summary>
		/// 创建定时器防止气泡窗口提示窗口在短时间内不断弹出
		/// </summary>
		private Timer CreateAndInitBalloonTipLocker(int interval)
		{
			dotShowBalloonTip = true;
			var timer = new Timer {Interval = interval};
			// The timer disposes itself on its first tick, so each lock lasts one interval; as a
			// Windows Forms timer it ticks on this thread's message loop.
			timer.Tick += (o, args) =>
			              {
			              	timer.Dispose();
			              	dotShowBalloonTip = false;
			              };
			return timer;
		}

		/// <summary>
		/// 控制打开或者关闭窗口
		/// </summary>
		private void ShowConsoleButtonOnClick(object sender, EventArgs eventArgs)
		{
			if (Consolehelper.ConsoleVisible)
			{
				Consolehelper.HiddenConsole();
			}
			else
			{
				Consolehelper.ShowConsole();
			}
		}

		/// <summary>
		/// 在系统任务栏中显示应用程序
		/// </summary>
		private void ShowNotifyIcon()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			NotifyIcon notifyIcon = CreateNotifyicon();
			// Blocks this thread until Application.Exit is called; the steps below run only after
			// that.
			Application.Run();
			notifyIcon.Dispose();
			Consolehelper.ShowConsole();
			// Ends the whole process, not only this thread.
			Environment.Exit(0);
		}

		public void Show()
		{
			// Marked as background so that it doesn't keep the process alive if the other threads
			// end first.
			var thread = new Thread(ShowNotifyIcon) {IsBackground = true};
			thread.Start();
		}
	}
}
