/*
 * Runs a work function over a collection in parallel with a bounded number of workers, retrying
 * items that throw. Results are written by index into an array, so their order matches the input.
 * A shared counter drives progress events, which are raised on the worker threads. Failures and
 * cancellation are reported through PostLoggingMessage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using X.CommLib.Logs;

namespace X.CommLib.Threader
{
    /// <summary>
    /// 并发执行一组工作，可取消，报告进度与日志
    /// </summary>
    public class TaskWorkHelper : NormalLogginger
    {
        /// <summary>
        /// 每完成一项报告一次，UserState 为完成的百分比（double，0 到 100）
        /// </summary>
        public event ProgressChangedEventHandler OnProgressChanged;

        /// <summary>
        /// 以最多 taskNumber 个并发执行 work；一项抛出异常时最多共尝试 tryTimes 次，仍失败则记录日志并继续。
        /// isCancel 返回 true 后不再开始新的项，正在执行的项收到取消标记。
        /// </summary>
        /// <returns>按 items 顺序的结果，失败或未执行的项为默认值</returns>
        public TOut[] RunTaskWorks<TIn, TOut>(Func<TIn, CancellationToken, TOut> work, ICollection<TIn> items,
            int taskNumber, int tryTimes, Func<bool> isCancel = null)
        {
            // Works on a fixed copy, so results[i] always belongs to sources[i].
            var sources = items.ToArray();
            var results = new TOut[sources.Length];
            // Shared by all iterations; it is changed only through Interlocked.
            var completed = 0;
            using (var cancellation = new CancellationTokenSource())
            {
                // A value of -1 means no limit, and 0 makes ParallelOptions throw.
                var options = new ParallelOptions { MaxDegreeOfParallelism = taskNumber };
                Parallel.For(0, sources.Length, options, (index, state) =>
                {
                    // Once one iteration sees isCancel return true, it cancels the source. Later
                    // iterations then stop without asking isCancel again, and work already running
                    // sees the token. state.Stop keeps new iterations from starting, but running
                    // ones finish.
                    if (cancellation.IsCancellationRequested || (isCancel != null && isCancel()))
                    {
                        cancellation.Cancel();
                        state.Stop();
                        return;
                    }
                    results[index] = RunWork(work, sources[index], tryTimes, cancellation.Token);
                    // Failed or cancelled items also count, because RunWork always returns. For
                    // example, the 3rd of 4 items gives 75: ProgressPercentage is 75 and UserState
                    // is 75.0.
                    var percent = 100d * Interlocked.Increment(ref completed) / sources.Length;
                    OnProgressChanged?.Invoke(this, new ProgressChangedEventArgs((int)percent, percent));
                });
                if (cancellation.IsCancellationRequested)
                {
                    PostLoggingMessage($"已取消，完成 {completed}/{sources.Length}");
                }
            }
            return results;
        }

        private TOut RunWork<TIn, TOut>(Func<TIn, CancellationToken, TOut> work, TIn item, int tryTimes, CancellationToken token)
        {
            // Attempts are numbered from 1 with no pause between them. With tryTimes 3, the third
            // failure is logged; with tryTimes 0 or 1, there is only one attempt.
            for (var time = 1; ; time++)
            {
                try
                {
                    return work(item, token);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is neither retried nor logged.
                    return default(TOut);
                }
                catch (Exception exception)
                {
                    if (time >= tryTimes)
                    {
                        PostLoggingMessage($"处理失败（已尝试 {time} 次）：{item}", exception);
                        return default(TOut);
                    }
                }
            }
        }
    }
}
