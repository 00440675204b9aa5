/*
 * Builds a full-page image of an IE control's document by scrolling it in window-sized tiles.
 * After each scroll it screen-captures the window and draws the tile onto one bitmap at the scroll
 * position the browser actually reached. Save runs row by row. For each row it re-reads the
 * document's scroll size, works out the visible client size and grows the bitmap if needed, then
 * steps to the right across the row. Because each tile is placed at the scroll position read back
 * from the document, edge tiles overlap earlier ones instead of running past the page. The
 * finished bitmap is saved to the given path and disposed in every case.
 */
using System;
using System.Drawing;
using ManagedWinapi.Windows;
using mshtml;
using System.Threading;
using System.Windows.Forms;
using X.CommLib.Image;
using System.IO;

namespace X.CommLib.Net.IeWebControls
{
	/// <summary>
	/// 网站截图
	/// </summary>
	public class WebImageCapturer
	{
		private static void Test()
		{
			var imgFileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), string.Format("{0}.png", DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss")));
			var control = GetTestControl();
			var capturer = new WebImageCapturer();
			capturer.Save(control, imgFileName);
		}

		private static IeWebControl GetTestControl()
		{
			var ieStarter = new IeStarter();
			var iewebcontrols = ieStarter.GetAllIeWebControls();
			if (iewebcontrols.Length == 0)
			{
				throw new ApplicationException("没有浏览器需要保存图像");
			}

			var control = Array.Find(iewebcontrols, ieWebControl => ieWebControl.Url.StartsWith("http://detail.tmall.com"));

			if (control == null)
			{
				throw new ApplicationException("请开一个天猫商品页进行测试");
			}
			return (IeWebControl)control;
		}

		/// <summary>
		/// 保存控件图像
		/// </summary>
		/// <param name="webControl"></param>
		/// <param name="imgPath"></param>
		public void Save(IeWebControl webControl, string imgPath)
		{
			Bitmap finalImage = null;

			try
			{
				// y is the scroll top asked for on the next row. After the first row it is the
				// previous row's bottom edge.
				int y = 0;

				//从上往下滚动
				for (; ; )
				{
					//取得滚动条Size
					var scroolSize = this.GetScroolSize(webControl);

					//取得客户区Size
					var clientSize = GetClientSize(webControl, scroolSize);

					//已捕捉到的图像
					finalImage = UpdateBitmapSize(finalImage, scroolSize);

					int x = 0;

					Rectangle capturedRect;

					for (; ; )
					{
						//滚动，初始为(0,0)
						using (var capturedImage = CaptureIeScreen(webControl, new Point(x, y), clientSize, out capturedRect))
						{
							//拷贝图像
							DrawImage(finalImage, capturedImage, capturedRect.Location);
						}

						//右侧边界到达整个网页右侧边界时停止水平滚动
						if (capturedRect.Right >= scroolSize.Width)
						{
							break;
						}

						x = capturedRect.Right;
					}

					//下边界到达整个网页下边界时停止垂直滚动
					if (capturedRect.Bottom >= scroolSize.Height)
					{
						break;
					}

					y = capturedRect.Bottom;
				}

				ImageHelper.SaveImage(finalImage, imgPath);
			}
			finally
			{
				if (finalImage != null)
				{
					finalImage.Dispose();
				}
			}
		}

		/// <summary>
		/// 取得最终的图像大小
		/// </summary>
		/// <param name="bitmap"></param>
		/// <param name="newSize"></param>
		/// <returns></returns>
		private Bitmap UpdateBitmapSize(Bitmap bitmap, Size newSize)
		{
			if (bitmap == null)
			{
				// Example: an existing 1000x3000 bitmap with a new size of 1200x2800 becomes
				// 1200x3000. The canvas only ever grows.
				return new Bitmap(newSize.Width, newSize.Height);
			}

			if (bitmap.Width >= newSize.Width && bitmap.Height >= newSize.Height)
			{
				return bitmap;
			}

			int width = bitmap.Width > newSize.Width ? bitmap.Width : newSize.Width;
			int height = bitmap.Height > newSize.Height ? bitmap.Height : newSize.Height;

			Bitmap target = null;

			try
			{
				target = new Bitmap(width, height);
				DrawImage(target, bitmap, Point.Empty);
				// The old bitmap is disposed only after its pixels have been copied to the
				// top-left of the new one. Callers must use the returned bitmap.
				bitmap.Dispose();
				return target;
			}
			catch
			{
				// On failure only the new bitmap is disposed. The input stays alive, and in Save
				// it is still held in finalImage and disposed by the finally block.
				if (target != null)
				{
					target.Dispose();
				}
				throw;
			}
		}

		/// <summary>
		/// 图像的捕捉
		/// </summary>
		/// <param name="webControl"></param>
		/// <param name="point"></param>
		/// <param name="size"></param>
		/// <param name="rectangle"></param>
		/// <returns></returns>
		private System.Drawing.Image CaptureIeScreen(IeWebControl webControl, Point point, Size size, out Rectangle rectangle)
		{
			var scrolledPoint = ScrollWebControl(webControl, point);

			// The rectangle starts at the scroll position read back, not the one requested, which
			// is what places the edge tiles correctly.
			rectangle = new Rectangle(scrolledPoint, size);

			// Scrolling and capture are separated by one second, so each tile adds at least a
			// second to Save.
			Thread.Sleep(1000);

			return ImageHelper.CapturImage(webControl.IeWinHandle, size);
		}

		/// <summary>
		/// 滚动浏览器
		/// </summary>
		/// <param name="webControl"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		private Point ScrollWebControl(IeWebControl webControl, Point point)
		{
			// documentElement is tried first; the body is used only when documentElement is not an
			// IHTMLElement2.
			var htmlBody = webControl.HtmlDocument2.body as HTMLBody;

			var element = webControl.HtmlDocument3.documentElement as IHTMLElement2;

			if (element != null)
			{
				element.scrollLeft = point.X;
				element.scrollTop = point.Y;
				// The position is read back after setting it because the browser may keep
				// scrollLeft and scrollTop inside its own range.
				return new Point(element.scrollLeft, element.scrollTop);
			}

			if (htmlBody != null)
			{
				htmlBody.scrollLeft = point.X;
				htmlBody.scrollTop = point.Y;
				return new Point(htmlBody.scrollLeft, htmlBody.scrollTop);
			}

			throw new ApplicationException("浏览器可能没有载入文档");
		}

		/// <summary>
		/// 绘制图像
		/// </summary>
		/// <param name="bitmap"></param>
		/// <param name="ieBitmap"></param>
		/// <param name="point"></param>
		private void DrawImage(System.Drawing.Image bitmap, System.Drawing.Image ieBitmap, Point point)
		{
			using (var graphics = ImageHelper.CreateGraphicsFromImage(bitmap))
			{
				graphics.DrawImage(ieBitmap, point);
			}
		}

		/// <summary>
		/// 获取客户区大小
		/// </summary>
		/// <param name="webControl"></param>
		/// <param name="scroolSize"></param>
		/// <returns></returns>
		private Size GetClientSize(IeWebControl webControl, Size scroolSize)
		{
			// Example: a window of 1000x800 showing a page of 1200x790. The width check subtracts
			// the scrollbar height, say 17, giving a height of 783. The height check then compares
			// 790 with 783 and subtracts the scrollbar width too.
			var clientSize = new SystemWindow(webControl.IeWinHandle).Size;

			// Content wider than the window adds the horizontal scrollbar, which takes height; content
			// taller than it adds the vertical one, which takes width.
			if (scroolSize.Width > clientSize.Width)
			{
				clientSize.Height -= SystemInformation.HorizontalScrollBarHeight;
			}
			if (scroolSize.Height > clientSize.Height)
			{
				clientSize.Width -= SystemInformation.VerticalScrollBarWidth;
			}

			return clientSize;
		}

		/// <summary>
		/// 获取滚动条大小
		/// </summary>
		/// <param name="webControl"></param>
		/// <returns></returns>
		private Size GetScroolSize(IIeWebControl webControl)
		{
			// The scroll size always comes from the body, whereas ScrollWebControl prefers
			// documentElement. Without a body this throws before any capture starts.
			var htmlBody = webControl.HtmlDocument2.body as HTMLBody;

			if (htmlBody == null)
			{
				throw new ApplicationException("浏览器可能没有载入文档");
			}

			int scroolWidth = htmlBody.scrollWidth;
			int scroolHeight = htmlBody.scrollHeight;

			return new Size(scroolWidth, scroolHeight);
		}
	}
}
