/*
 * Runs an interactive console menu over a fixed array of child commands. RunCommand clears the
 * screen and redraws the menu in a loop. Each pass, ProcessCommandMenu rebuilds the key-to-command
 * map, waits for one key press and acts on it. Each command gets a key from a fixed list of digits
 * and letters, while H shows every command's help and Q leaves the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using X.CommLib.Properties;
using Resources = X.CommLib.Properties.Resources;

namespace X.CommLib.Consoles
{
	/// <summary>
	/// 创建和管理控制台命令菜单
	/// </summary>
	public class ConsoleMenuCommand : ConsoleCommand
	{
		/// <summary>
		/// Children in menu order; position decides each one's key, so reordering the array changes
		/// the keys users press.
		/// </summary>
		private readonly ConsoleCommand[] _commands;
		private readonly string _title;
		public ConsoleMenuCommand(string title, ConsoleCommand[] commands)
		{
			_title = title;
			_commands = commands;
		}

		public override string MenuName
		{
			get { return _title; }
		}

		public override string Helper()
		{
			return Resources.ConsoleMenuCommand_Helper_InputSelectOption;
		}
		/// <summary>
		/// 通过菜单启动command
		/// </summary>
		protected override void RunCommand()
		{
			do
			{
				Console.Clear();
				ShowMenuHead();
				Console.WriteLine();

			} while (ProcessCommandMenu(_commands));
		}

		//建立指令和菜单的映射
		private IDictionary<char, ConsoleCommand> BuildCommandMenu(ConsoleCommand[] commands)
		{
			// 34 keys: the ten digits, then the letters without h and q, which are kept for help
			// and quit. Command 1 gets '1', command 10 gets '0' and command 11 gets 'A'.
			const string menuString = "1234567890abcdefgijklmnoprstuvwxyz";
			// More than 34 commands throws instead of leaving some without a key.
			if (menuString.Length < commands.Length)
				throw new NotSupportedException(
						String.Format(Resources.ConsoleMenuCommand_BuildCommandMenu_MenuItemOvertop, menuString.Length, commands.Length));
			var dic = new Dictionary<char, ConsoleCommand>();                        
			for (var i = 0; i < commands.Length; i++)
			{
				var cmd = commands[i];
				// Keys are stored upper-case to match the upper-cased key that WaitingSelectMenu
				// returns.
				dic.Add(char.ToUpper(menuString[i]), cmd);
			}
			return dic;
		}


		//选择菜单
		//返回值表示是否退出
		private bool ProcessCommandMenu(ConsoleCommand[] commands)
		{
			IDictionary<char, ConsoleCommand> dic = BuildCommandMenu(commands);
			char key = WaitingSelectMenu(dic);
			// Only Q returns false, which ends the loop in RunCommand. Every other key returns
			// true and the menu is redrawn, and a key with no mapped command does nothing.
			if (key == 'Q')
				return false;

			if (key == 'H')
			{
				ShowCommandsHelper();
			}
			else
			{
				ConsoleCommand command;
				if (dic.TryGetValue(key, out command))
				{
					RunCommand(command);
				}
			}
			return true;
		}

		private void ShowCommandsHelper()
		{
			Console.Clear();
			// Each command prints its own help, then the screen waits for any key before the menu
			// comes back.
			foreach (ConsoleCommand cmd in _commands)
			{
				cmd.ShowHelper();
			}
			WriteLines(3);
			WaiteAnyKey(Resources.ConsoleMenuCommand_ShowCommandsHelper_HelpOutputFinished);
		}

		//等待用户选择
		private char WaitingSelectMenu(IDictionary<char, ConsoleCommand> cmds, char quiteKey = 'Q', char helpKey = 'H')
		{
			var menus = new List<string>(cmds.Count + 3);
			foreach (KeyValuePair<char, ConsoleCommand> pair in cmds)
			{
				menus.Add(string.Format("{0}. {1}", Char.ToUpper(pair.Key), pair.Value.MenuName));
			}
			menus.Add(String.Empty);
			// quiteKey and helpKey only change the labels printed here; ProcessCommandMenu
			// compares against the literal 'Q' and 'H'.
			menus.Add(String.Format(Resources.ConsoleMenuCommand_WaitingSelectMenu_HelpMenu, Char.ToUpper(helpKey)));
			menus.Add(String.Format(Resources.ConsoleMenuCommand_WaitingSelectMenu_ExitMenu, Char.ToUpper(quiteKey)));
			menus.Add(String.Empty);
			menus.Add(String.Empty);
			menus.Add(String.Empty);
			Array.ForEach(menus.ToArray(), (line) => Console.WriteLine(String.Format("    {0}", line)));
			Console.Write(Resources.ConsoleMenuCommand_WaitingSelectMenu_InputCommand);
			while (true)
			{
				// Returns after the first key, which is echoed; upper-casing lets lower-case q and
				// h work too.
				ConsoleKeyInfo key = Console.ReadKey();
				return char.ToUpper(key.KeyChar);
			}
		}
	}
}
