/*
 * Checks MessageBus delivery against TestDispatcher. A listener must get key, message and data on
 * the dispatcher's thread at ApplicationIdle priority. A removed listener, or one whose owner was
 * collected, must get nothing, and a message sent before anyone listens is dropped. Each test uses
 * its own topic, so listeners left on the shared MessageBus.Default by one test don't receive
 * another test's messages.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Lorrolor.Core;
using Xunit;

namespace Lorrolor.Tests
{
    /// <summary>
    /// A listener is held weakly by design: each test keeps its listeners alive until the message
    /// has arrived. All listeners of a topic run in one dispatched call, in the order they were
    /// added, so once the last one has run, the earlier ones would have too.
    /// </summary>
    public class MessageBusTests
    {
        sealed class Listener
        {
            /// <summary>
            /// TrySetResult keeps the first message if the listener is called more than once.
            /// </summary>
            public readonly TaskCompletionSource<MessageEventArgs> Received =
                new TaskCompletionSource<MessageEventArgs>(TaskCreationOptions.RunContinuationsAsynchronously);

            public bool OnDispatcher { get; private set; }

            public DispatcherPriority? Priority { get; private set; }

            public void OnMessage(object sender, MessageEventArgs e)
            {
                // The thread and priority are captured inside the handler, the only place where
                // they are the ones the message was delivered with.
                this.OnDispatcher = Environment.CurrentManagedThreadId == TestDispatcher.Current.Thread.ManagedThreadId;
                this.Priority = TestDispatcher.Current.CurrentPriority;
                this.Received.TrySetResult(e);
            }

            public MessageEventArgs Wait()
            {
                Assert.True(this.Received.Task.Wait(TestDispatcher.Timeout), "no message arrived");
                return this.Received.Task.Result;
            }
        }

        sealed class CollectedListener
        {
            /// <summary>
            /// Calls is static so the count outlives the instance that gets collected.
            /// </summary>
            public static int Calls;

            public void OnMessage(object sender, MessageEventArgs e) => Calls++;
        }

        public MessageBusTests()
        {
            // The value is discarded. Only the read of Current matters, and it happens before any
            // test sends.
            _ = TestDispatcher.Current;
        }

        [Fact]
        public void ListenerReceivesWhatIsSentThroughTheDispatcher()
        {
            var listener = new Listener();
            var data = new object();
            MessageBus.Default.AddListener("send", listener.OnMessage);

            MessageBus.Default.SendMessage("send", "key", "message", data);

            var e = listener.Wait();
            Assert.Equal("key", e.Key);
            Assert.Equal("message", e.Message);
            Assert.Same(data, e.Data);
            Assert.True(listener.OnDispatcher);
            Assert.Equal(DispatcherPriority.ApplicationIdle, listener.Priority);
        }

        [Fact]
        public void RemovedListenerReceivesNothing()
        {
            var removed = new Listener();
            var kept = new Listener();
            MessageBus.Default.AddListener("remove", removed.OnMessage);
            MessageBus.Default.AddListener("remove", kept.OnMessage);
            MessageBus.Default.RemoveListener("remove", removed.OnMessage);

            MessageBus.Default.SendMessage("remove", "key", "message", null);

            kept.Wait();
            // removed was added before kept, so had it stayed on the topic it would have run
            // before kept's Wait returned.
            Assert.False(removed.Received.Task.IsCompleted);
        }

        [Fact]
        public void ListenerWhoseOwnerWasCollectedReceivesNothing()
        {
            AddCollectedListener("collected");
            // GC.Collect and WaitForPendingFinalizers give the weakly held CollectedListener a
            // chance to be reclaimed before the send.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            var kept = new Listener();
            MessageBus.Default.AddListener("collected", kept.OnMessage);

            MessageBus.Default.SendMessage("collected", "key", "message", null);

            kept.Wait();
            // Calls stays 0 only if the bus skipped the listener whose target was collected.
            Assert.Equal(0, CollectedListener.Calls);
        }

        [Fact]
        public void TopicThatNobodyListensToDropsTheMessage()
        {
            // This is sent while the topic has no listener, so the listener added afterwards must
            // see only "delivered".
            MessageBus.Default.SendMessage("late", "dropped", "message", null);
            var listener = new Listener();
            MessageBus.Default.AddListener("late", listener.OnMessage);

            MessageBus.Default.SendMessage("late", "delivered", "message", null);

            Assert.Equal("delivered", listener.Wait().Key);
        }

        /// <summary>
        /// NoInlining keeps the new CollectedListener out of the caller's frame, so no local there
        /// holds it when GC.Collect runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void AddCollectedListener(string topic)
        {
            MessageBus.Default.AddListener(topic, new CollectedListener().OnMessage);
        }
    }
}
