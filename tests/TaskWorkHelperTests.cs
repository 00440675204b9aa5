using System;
using System.Collections.Generic;
using System.Threading;
using X.CommLib.Threader;
using Xunit;

namespace Tests
{
    public class TaskWorkHelperTests
    {
        [Fact]
        public void AFailingItemIsTriedAgainThenLoggedWhileTheOthersFinish()
        {
            var helper = new TaskWorkHelper();
            var errors = new List<Exception>();
            var progress = new List<double>();
            // Events may arrive from worker threads, hence the locks and the Interlocked count.
            helper.OnLogginEvent += (sender, e) => { lock (errors) errors.Add(e.Error); };
            helper.OnProgressChanged += (sender, e) => { lock (progress) progress.Add((double)e.UserState); };
            var tries = 0;

            var results = helper.RunTaskWorks<int, int>((item, token) =>
            {
                if (item == 2)
                {
                    Interlocked.Increment(ref tries);
                    throw new InvalidOperationException("bad item");
                }
                return item * 10;
            }, new[] { 1, 2, 3 }, 2, 3);

            // Item 2 throws on all 3 tries, so its slot keeps default(int) 0 and only one error is
            // logged.
            Assert.Equal(new[] { 10, 0, 30 }, results);
            Assert.Equal(3, tries);
            Assert.Equal("bad item", Assert.Single(errors).Message);
            // Progress reaches 100 exactly once.
            Assert.Equal(100d, Assert.Single(progress, value => value == 100d));
        }
    }
}
