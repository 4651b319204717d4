/*
 * Provides the IDispatcher that the library finds in Resolver.Default: one background thread takes
 * queued delegates from a blocking collection and runs them one at a time in the order they were
 * added. Before each delegate runs, the priority it was posted with is stored in CurrentPriority,
 * so a test can see which priority the library asked for. Priority is only recorded and does not
 * change the order.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using Lorrolor.Core;

namespace Lorrolor.Tests
{
    /// <summary>
    /// The host's part in the tests: a dispatcher with one thread of its own, standing for the UI
    /// thread, registered once in Resolver.Default for the whole run. It runs what BeginInvoke
    /// queues in order; the library never calls Invoke.
    /// </summary>
    public sealed class TestDispatcher : IDispatcher
    {
        /// <summary>
        /// Lazy builds and registers the dispatcher once even when several tests ask for it at the
        /// same time, since a second registration of IDispatcher would be refused.
        /// </summary>
        static readonly Lazy<TestDispatcher> current = new Lazy<TestDispatcher>(() =>
        {
            var dispatcher = new TestDispatcher();
            Resolver.Default.Register<IDispatcher>(dispatcher);
            return dispatcher;
        });

        /// <summary>
        /// With no collection given, BlockingCollection uses a ConcurrentQueue, which gives
        /// first-in, first-out order.
        /// </summary>
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        public static TestDispatcher Current => current.Value;

        public Thread Thread { get; }

        /// <summary>The priority of the delegate that runs now.</summary>
        public DispatcherPriority? CurrentPriority { get; private set; }

        /// <summary>
        /// Only reachable through Current, so the run has one dispatcher thread.
        /// </summary>
        TestDispatcher()
        {
            // GetConsumingEnumerable waits while the queue is empty; nothing here calls
            // CompleteAdding, so the loop waits for work for the whole run, and IsBackground lets
            // the process exit anyway.
            this.Thread = new Thread(() =>
            {
                foreach (var action in this.queue.GetConsumingEnumerable())
                {
                    action();
                }
            }) { IsBackground = true };
            this.Thread.Start();
        }

        void Post(DispatcherPriority? priority, Delegate method, object[] args)
        {
            this.queue.Add(() =>
            {
                // Set on the dispatcher thread just before the call, so the delegate reads its own
                // priority; overloads without a priority store null.
                this.CurrentPriority = priority;
                // The parameterless overload passes null, which DynamicInvoke accepts for a method
                // with no parameters.
                method.DynamicInvoke(args);
            });
        }

        public void BeginInvoke(Delegate method, params object[] args) => this.Post(null, method, args);

        public void BeginInvoke(DispatcherPriority priority, Delegate method) => this.Post(priority, method, null);

        public void BeginInvoke(Delegate method, DispatcherPriority priority, params object[] args) => this.Post(priority, method, args);

        /// <summary>
        /// A null arg becomes a one-element array holding null, so the method receives one null
        /// argument rather than none.
        /// </summary>
        public void BeginInvoke(DispatcherPriority priority, Delegate method, object arg) => this.Post(priority, method, new[] { arg });

        /// <summary>
        /// Of the five BeginInvoke overloads, only this one throws NotSupportedException; the other
        /// four queue their delegate through Post.
        /// </summary>
        public void BeginInvoke(DispatcherPriority priority, Delegate method, object arg, params object[] args) => throw new NotSupportedException();

        public object Invoke(Delegate method, TimeSpan timeout, DispatcherPriority priority, params object[] args) => throw new NotSupportedException();

        public object Invoke(Delegate method, DispatcherPriority priority, params object[] args) => throw new NotSupportedException();

        public object Invoke(Delegate method, params object[] args) => throw new NotSupportedException();

        public object Invoke(DispatcherPriority priority, TimeSpan timeout, Delegate method, object arg, params object[] args) => throw new NotSupportedException();

        public object Invoke(DispatcherPriority priority, TimeSpan timeout, Delegate method, object arg) => throw new NotSupportedException();

        public object Invoke(DispatcherPriority priority, Delegate method, object arg, params object[] args) => throw new NotSupportedException();

        public object Invoke(DispatcherPriority priority, Delegate method, object arg) => throw new NotSupportedException();

        public object Invoke(DispatcherPriority priority, Delegate method) => throw new NotSupportedException();

        public object Invoke(Delegate method, TimeSpan timeout, params object[] args) => throw new NotSupportedException();

        public object Invoke(DispatcherPriority priority, TimeSpan timeout, Delegate method) => throw new NotSupportedException();
    }
}
