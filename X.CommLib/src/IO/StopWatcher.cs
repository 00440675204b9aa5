/*
 * Times named stages of a run with a Stopwatch and writes each result through Trace. Start clears
 * the records, logs the title and restarts the watch from zero. Each Recode stops the watch, logs
 * and stores its elapsed time, and by default restarts it, so each record is the time since the
 * previous one. Stop records a last stage without restarting, and ShowDetail prints every record
 * with a running total.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace X.CommLib.IO
{
    /// <summary>
    /// 程序速度测试器
    /// </summary>
    public class StopWatcher
    {
        /// <summary>
        /// When false, Start, Recode and Stop return at once; ShowDetail still runs over whatever
        /// records exist.
        /// </summary>
        private readonly bool enable;
        private readonly string name;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="name">输出时使用的名称</param>
        /// <param name="enable">是否启用</param>
        public StopWatcher(string name, bool enable = true)
        {
            this.name = name;
            this.enable = enable;
        }
        private readonly Stopwatch stopwatch = new Stopwatch();
        private readonly List<KeyValuePair<string, TimeSpan>> timeSpanList = new List<KeyValuePair<string, TimeSpan>>();

        /// <summary>
        /// 记录当前的耗时
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="restart">是否重新开始计时</param>
        public void Recode(string title, bool restart = true)
        {
            if (!enable)
            {
                return;
            }
            // Stopping first freezes Elapsed, so the logged value and the stored value are the
            // same.
            stopwatch.Stop();
            OutputInfos(title, string.Format("{0}", stopwatch.Elapsed));
            timeSpanList.Add(new KeyValuePair<string, TimeSpan>(title, stopwatch.Elapsed));
            // With restart false the watch stays stopped, so a later Recode without Start reads
            // the same elapsed time again.
            if (!restart)
            {
                return;
            }
            stopwatch.Reset();
            stopwatch.Start();
        }
        /// <summary>
        /// 输出全部记录及累计耗时
        /// </summary>
        /// <param name="encoding">计算标题宽度时使用的编码</param>
        public void ShowDetail(Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.Default;
            TimeSpan totalTimeSpan = TimeSpan.Zero;
            // The width is the largest byte count of any title in the given encoding, and PadRight
            // uses it as a character count: with single-byte titles "a" and "load", maxLength is 4
            // and "a" becomes "a   ".
            var maxLength =
                timeSpanList.Select(timeSpan => encoding.GetByteCount(timeSpan.Key))
                .Max();

            foreach (var timeSpan in timeSpanList)
            {
                // For example, records of 0, 2s and 3s give totals of 0, 2s and 5s.
                totalTimeSpan += timeSpan.Value;
                var newKey = timeSpan.Key.PadRight(maxLength);
                OutputInfos(newKey, timeSpan.Value.ToString(), totalTimeSpan.ToString());
            }
        }
        /// <summary>
        /// 开始
        /// </summary>
        /// <param name="title"></param>
        public void Start(string title = "启动")
        {
            if (!enable)
            {
                return;
            }
            // Earlier records are cleared and the watch restarts from zero. The zero entry gives the
            // start title its own row in ShowDetail.
            timeSpanList.Clear();
            OutputInfos(title);
            stopwatch.Restart();
            timeSpanList.Add(new KeyValuePair<string, TimeSpan>(title, TimeSpan.Zero));
        }

        /// <summary>
        /// 停止
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="showDetail">是否输出全部记录</param>
        public void Stop(string title = "停止", bool showDetail = false)
        {
            if (!enable)
            {
                return;
            }
            Recode(title, false);
            if (showDetail)
            {
                ShowDetail();
            }
        }
        private void OutputInfos(params string[] infos)
        {
            // Writes the watcher name and the items joined by " # ", e.g. "db # query # 00:00:01".
            Trace.WriteLine(string.Format("{0} # {1}", name, string.Join(" # ", infos)));
        }

    }
}
