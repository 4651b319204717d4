/*
 * Checks that DelayTimer's action runs once, timed from the last of several spaced resets, and
 * that Dispose before the delay stops a pending run.
 */
using System.Diagnostics;
using System.Threading;
using Lorrolor.Core;
using Xunit;

namespace Lorrolor.Tests
{
    public class DelayTimerTests
    {
        [Fact]
        public void ActionRunsOnce500MillisecondsAfterTheLastReset()
        {
            var runs = 0;
            long elapsed = -1;
            var watch = new Stopwatch();
            var ran = new ManualResetEventSlim();
            using (var timer = new DelayTimer(() =>
            {
                // elapsed is written before Set, so once Wait returns the assertion sees the value
                // the action wrote.
                elapsed = watch.ElapsedMilliseconds;
                Interlocked.Increment(ref runs);
                ran.Set();
            }))
            {
                // The resets are spaced, so a timer that a later Reset failed to cancel would run
                // before 500 ms have passed since the last one.
                timer.Reset();
                Thread.Sleep(100);
                timer.Reset();
                Thread.Sleep(100);
                timer.Reset();
                // The watch starts after the third Reset, so elapsed counts only the wait from
                // that reset. The bound of 450 leaves 50 ms of slack under the 500 ms delay.
                watch.Start();

                Assert.True(ran.Wait(TestDispatcher.Timeout));
                Assert.True(elapsed >= 450, $"ran {elapsed} ms after the last reset");
                // runs is counted with Interlocked because the action runs on another thread. A
                // count of 1 shows the first two resets produced no run of their own.
                Assert.Equal(1, runs);
            }
        }

        [Fact]
        public void DisposeBeforeTheDelayCancelsTheAction()
        {
            var ran = new ManualResetEventSlim();
            var timer = new DelayTimer(() => ran.Set());
            timer.Reset();

            timer.Dispose();

            // One second is longer than the delay, so a run that Dispose failed to cancel would
            // set the event within the wait.
            Assert.False(ran.Wait(1000));
        }
    }
}
