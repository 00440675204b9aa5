/*
 * Reserves one console line at the cursor position when created, then rewrites that line in place,
 * cut or padded to the window width.
 */
using System;
using System.Drawing;

namespace X.CommLib.Consoles
{
	public class Label
	{
		/// <summary>
		/// Cursor position when the label was created; every WriteMessage writes back to this spot.
		/// </summary>
		private readonly Point _innerPoint;

		public Label(string message = "")
		{
			_innerPoint = new Point(Console.CursorLeft, Console.CursorTop);
			Console.WriteLine(message);
		}

		public void WriteMessage(string message, ConsoleColor? foregroundColor = null, ConsoleColor? backgroundColor = null)
		{
			message = FormatMessage(message);
			// The cursor is hidden while writing and its visibility is restored afterwards, even
			// when the write throws.
			var hasCurosr = Console.CursorVisible;
			Console.CursorVisible = false;
			try
			{
			  
				ConsoleCommand.SafeWriteMessage(message, foregroundColor, backgroundColor, _innerPoint.Y, _innerPoint.X);
			}
			finally
			{
				Console.CursorVisible = hasCurosr;
			}
		}

		private string FormatMessage(string message)
		{
			message = message.Replace("\r", string.Empty);
			message = message.Replace("\n", string.Empty);
			message = message.Replace("\t", string.Empty);
			// Width is counted in bytes of the default encoding. With an 80-column window, a
			// 10-byte message becomes those 10 bytes plus 70 zero bytes, and a 100-byte message is
			// cut to its first 80.
			var defaultEncoding = System.Text.Encoding.Default;
			byte[] bytes = defaultEncoding.GetBytes(message);
			int width = Console.WindowWidth;
			var left = new byte[width];
			Array.Copy(bytes, left, (left.Length > bytes.Length) ? bytes.Length : left.Length);

			return defaultEncoding.GetString(left);
		}
	}
}
