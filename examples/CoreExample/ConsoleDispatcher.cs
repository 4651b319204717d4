/*
 * Nothing is queued. Every BeginInvoke overload ends in the first one, which starts the delegate
 * on a pool thread and returns before it runs. Every Invoke overload calls the delegate on the
 * caller's thread and returns its result. No overload uses its priority or timeout argument.
 * Overloads that take one arg ahead of a params array use Join to put that arg first.
 */
using System;
using System.Threading.Tasks;
using Lorrolor.Core;

namespace CoreExample
{
    /// <summary>
    /// The host's dispatcher, as small as a console program needs: BeginInvoke runs the delegate on
    /// the thread pool, Invoke runs it at once on the calling thread.
    /// </summary>
    public class ConsoleDispatcher : IDispatcher
    {
        /// <summary>
        /// DynamicInvoke checks args against the delegate's parameters only when the pool thread
        /// runs it, so a wrong count or type shows up there and not at this call.
        /// </summary>
        public void BeginInvoke(Delegate method, params object[] args) => Task.Run(() => method.DynamicInvoke(args));

        public void BeginInvoke(DispatcherPriority priority, Delegate method) => this.BeginInvoke(method);

        public void BeginInvoke(Delegate method, DispatcherPriority priority, params object[] args) => this.BeginInvoke(method, args);

        /// <summary>
        /// Here arg is typed object, so it binds to the params form of the first overload and is
        /// wrapped in a one-element array. This holds even when arg itself holds an array.
        /// </summary>
        public void BeginInvoke(DispatcherPriority priority, Delegate method, object arg) => this.BeginInvoke(method, arg);

        public void BeginInvoke(DispatcherPriority priority, Delegate method, object arg, params object[] args) => this.BeginInvoke(method, Join(arg, args));

        /// <summary>
        /// The call blocks until the delegate returns. An exception from the delegate reaches the
        /// caller wrapped in TargetInvocationException by DynamicInvoke.
        /// </summary>
        public object Invoke(Delegate method, TimeSpan timeout, DispatcherPriority priority, params object[] args) => method.DynamicInvoke(args);

        public object Invoke(Delegate method, DispatcherPriority priority, params object[] args) => method.DynamicInvoke(args);

        public object Invoke(Delegate method, params object[] args) => method.DynamicInvoke(args);

        public object Invoke(DispatcherPriority priority, TimeSpan timeout, Delegate method, object arg, params object[] args) => method.DynamicInvoke(Join(arg, args));

        public object Invoke(DispatcherPriority priority, TimeSpan timeout, Delegate method, object arg) => method.DynamicInvoke(arg);

        public object Invoke(DispatcherPriority priority, Delegate method, object arg, params object[] args) => method.DynamicInvoke(Join(arg, args));

        public object Invoke(DispatcherPriority priority, Delegate method, object arg) => method.DynamicInvoke(arg);

        public object Invoke(DispatcherPriority priority, Delegate method) => method.DynamicInvoke();

        public object Invoke(Delegate method, TimeSpan timeout, params object[] args) => method.DynamicInvoke(args);

        public object Invoke(DispatcherPriority priority, TimeSpan timeout, Delegate method) => method.DynamicInvoke();

        /// <summary>
        /// Puts arg ahead of args. For arg "a" and args {1, 2} the result is {"a", 1, 2}. An empty
        /// args gives a one-element array, and args must not be null.
        /// </summary>
        static object[] Join(object arg, object[] args)
        {
            var all = new object[args.Length + 1];
            all[0] = arg;
            args.CopyTo(all, 1);
            return all;
        }
    }
}
