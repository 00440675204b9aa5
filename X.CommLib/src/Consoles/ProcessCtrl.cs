/*
 * Draws a text progress display on console lines: a title line, then a percentage and a coloured
 * bar. The constructor prints these and records where the percentage and the bar start. SetStep
 * later converts a step to a percentage, redraws both in place through DrawProgress and puts the
 * cursor back where it was. Each SetStep also checks for a waiting key, and Enter aborts by
 * throwing UserAboutException, so callers drive progress from their own loop and catch that
 * exception to stop.
 */
using System;
using System.Drawing;
using System.Linq;
using X.CommLib.Properties;
using Resources = X.CommLib.Properties.Resources;

namespace X.CommLib.Consoles
{
	/// <summary>
	/// 提供显示进度条效果
	/// </summary>
	public sealed class ProcessCtrl
	{
	    /// <summary>
	    /// Largest step value; 100 with the one-argument constructor.
	    /// </summary>
	    private readonly int _maxStep;
        private readonly Point _percentProcessPoint;//绘制进度条坐标
        private readonly Point _percentStrPoint;
        private readonly string _title;
        /// <summary>
        /// Last percentage drawn, used to skip redraws that would change nothing.
        /// </summary>
        private double _percentStep;

        public ProcessCtrl(string title,int maxStep)
        {
            this._maxStep = maxStep;
            this._percentStep = 0;
            _title = String.Format(Resources.ProcessCtrl_ProcessCtrl_PressEntryKeyStop, title);
            Console.Write(_title);
            Console.WriteLine(" ");
            // The percentage text starts at the beginning of the line after the title.
            _percentStrPoint  =new Point(Console.CursorLeft,Console.CursorTop);
            Console.Write("0.00%   ");
            var color = Console.BackgroundColor;
            // The bar starts right after the eight-character placeholder, on the same line.
            _percentProcessPoint = new Point(Console.CursorLeft, Console.CursorTop);
            Console.WriteLine(" ");
            Console.BackgroundColor = color;
        }

		

		public ProcessCtrl(string title) : this(title,100 )
		{}

		public int MaxValue { get { return _maxStep; } }

		public void SetStep(long current, long total)
		{
			// With total 0 the percentage counts as 100, so the step comes out as _maxStep either
			// way.
			if (total == 0)
			{
				SetStep(_maxStep);
			}
			double precent = CountStepPrecent(current, total);
			// Example: with _maxStep 50, current 250 and total 1000, the result is 25% and 12.5,
			// which Convert.ToInt32 rounds to even, giving 12. Values past total clamp to
			// _maxStep.
			var step = Convert.ToInt32((_maxStep*precent)/100);
			step = Math.Max(0, step);
			step=Math.Min(_maxStep, step);
			SetStep(step);
		}

		public void SetStep(int step)
		{
			// Negative steps throw before the cursor is touched.
			if(step<0)
				throw new ArgumentException(
					String.Format(Resources.ProcessCtrl_SetStep_ProgressValueCannotBeMegative, step));
			var curPoint = new Point(Console.CursorLeft, Console.CursorTop);
			try
			{

			    // Any waiting key is read without echo. Only Enter aborts; other keys are consumed
			    // and dropped.
			    if (Console.KeyAvailable)
			    {
			        if (Console.ReadKey(true).Key == ConsoleKey.Enter)
			        {
			            throw new UserAboutException(Resources.ProcessCtrl_SetStep_UsersToSuspend);
			        }
			    }

                // This check and the abort run inside the try, so the cursor is restored even when
                // they throw.
                if (step > _maxStep)
					throw new ArgumentOutOfRangeException("step",
						String.Format(Resources.ProcessCtrl_SetStep_ProgressValuesIsNotGreaterThan, _maxStep));
				double precent = CountStepPrecent(step, _maxStep);
				// Redraws only when the percentage has moved by at least 0.0001.
				if (Math.Abs(_percentStep - precent) < 0.0001) return;
				_percentStep = precent;
				DrawProgress(_percentStep, _percentStrPoint, _percentProcessPoint);
                SetTaskBarProgress(_percentStep);
			}
			finally
			{
				Console.SetCursorPosition(curPoint.X, curPoint.Y);
			}
		}

        private static double CountStepPrecent(long curStep, long maxVal)
        {
            double result = 100.0d;
            // A maxVal of 0 counts as complete. Multiplying by 100.0 first keeps the division in
            // floating point, so 3 of 4 gives 75 and not 0.
            if (maxVal != 0)
            {
                result = 100.0d * curStep / (maxVal);
            }
            return result;
        }

        //绘制进度条
        private static void DrawProgress(Point processPoint,double precent, char c, ConsoleColor ? color)
		{
			const double precentWidth = 0.8;
			// The bar spans 80% of the window width: in a 100-column window it is 80 cells, and
			// 25% fills 20 of them.
			int maxLen = Convert.ToInt32(Console.WindowWidth*precentWidth);
			if (color != null) Console.BackgroundColor = color.Value;
			Console.SetCursorPosition(processPoint.X, processPoint.Y);
			Console.WriteLine(GetProcessString(maxLen, precent, c));
		}

		private static string GetProcessString(int maxLen, double precent, char c)
		{
			var showStrLen = maxLen*precent/100;
			return new string(c, Convert.ToInt32(showStrLen));
		}

		//测试
		private static void Test()
		{
			double lastPrecent = 1;
			GetProcessString(50, 100, '-');
			// Walks from 6000000 down to 0 and builds a bar only when the percentage has moved by
			// 2 or more since the last one.
			for (var cur = 6000000; cur >= 0; cur--)
			{
				double precent = CountStepPrecent(cur, 6000000);
				if (Math.Abs(precent - lastPrecent) < 2)
					continue;
				lastPrecent = precent;
				GetProcessString(50, precent, '+');
			}
		}

        private void DrawProgress(double percentStep,Point titlePoint,Point processPoint)
        {
            Point curPoint = new Point(Console.CursorLeft,Console.CursorTop);
            var color = Console.BackgroundColor;
            bool curShow = Console.CursorVisible;
            Console.CursorVisible = false;
            try
            {
                Console.SetCursorPosition(titlePoint.X, titlePoint.Y);                
                Console.Write("{0:0.00}%", percentStep);
                // The full-width dark cyan bar is drawn first, then the filled part in yellow over
                // it. Both use spaces, so only the background colour shows.
                DrawProgress(processPoint, 100, ' ',ConsoleColor.DarkCyan);
                DrawProgress(processPoint, percentStep, ' ', ConsoleColor.Yellow);
            }
            finally
            {
                // Cursor position, colour and visibility all come back even if drawing throws.
                Console.SetCursorPosition(curPoint.X,curPoint.Y);
                Console.BackgroundColor = color;
                Console.CursorVisible = curShow;
            }            
        }
        

        private void DrawTitle(string message)
        {
            // Title plus message, aligned to the window width and written on the line just above
            // the bar.
            var txt = String.Format("{0}{1}", _title, message);
            txt = ConsoleCommand.FormatString(
                txt, Console.WindowWidth, StringAlignment.Near);
            ConsoleCommand.SafeWriteMessage(txt, null, null, _percentProcessPoint.X, _percentProcessPoint.Y - 1);
        }

        private void SetTaskBarProgress(double percentStep)
        {
        }
    }
}
