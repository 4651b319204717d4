/*
 * Checks that PreloadManager.Default.Load runs a class marked with UseUIThread through the
 * registered dispatcher at Background priority, and runs an unmarked class on a thread-pool
 * thread. Each preload class reports where it ran through its own static TaskCompletionSource, and
 * the test awaits both with a timeout.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lorrolor.Core;
using Xunit;

namespace Lorrolor.Tests
{
    public class PreloadManagerTests
    {
        [Preload(UseUIThread = true)]
        public class UIThreadPreload : IPreload
        {
            /// <summary>
            /// Continuations run asynchronously, so the awaiting test does not continue inline on
            /// the dispatcher thread inside TrySetResult; TrySetResult also keeps a second Load
            /// from throwing.
            /// </summary>
            public static readonly TaskCompletionSource<(bool OnDispatcher, DispatcherPriority? Priority)> Loaded =
                new TaskCompletionSource<(bool, DispatcherPriority?)>(TaskCreationOptions.RunContinuationsAsynchronously);

            public void Load()
            {
                var dispatcher = TestDispatcher.Current;
                // Compares thread ids and reads the priority that the dispatcher's queue wrapper
                // set just before calling this delegate.
                Loaded.TrySetResult((Environment.CurrentManagedThreadId == dispatcher.Thread.ManagedThreadId, dispatcher.CurrentPriority));
            }
        }

        public class ThreadPoolPreload : IPreload
        {
            public static readonly TaskCompletionSource<bool> Loaded =
                new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            public void Load()
            {
                Loaded.TrySetResult(Thread.CurrentThread.IsThreadPoolThread);
            }
        }

        [Fact]
        public async Task LoadRunsUIThreadClassesThroughTheDispatcherAndOthersOnTheThreadPool()
        {
            // Creating the dispatcher registers it in Resolver.Default before Load is called.
            _ = TestDispatcher.Current;

            PreloadManager.Default.Load();

            // WaitAsync turns a preload that never runs into a TimeoutException after ten seconds
            // instead of a hung test.
            Assert.Equal((true, DispatcherPriority.Background), await UIThreadPreload.Loaded.Task.WaitAsync(TestDispatcher.Timeout));
            Assert.True(await ThreadPoolPreload.Loaded.Task.WaitAsync(TestDispatcher.Timeout));
        }
    }
}
