/*
 * Abstracts cross-thread dispatch of a delegate. The BeginInvoke overloads return nothing, while
 * the Invoke overloads return an object. Overloads differ only in whether a DispatcherPriority or
 * a TimeSpan timeout is given, and in how the arguments are passed.
 */
using System;

namespace Lorrolor.Core
{
    /// <summary>
    /// 跨线程调度
    /// </summary>
    public interface IDispatcher
    {
        void BeginInvoke(Delegate method, params object[] args);

        void BeginInvoke(DispatcherPriority priority, Delegate method);

        void BeginInvoke(Delegate method, DispatcherPriority priority, params object[] args);

        void BeginInvoke(DispatcherPriority priority, Delegate method, object arg);

        /// <summary>
        /// The first argument is passed on its own as arg, and any further ones go in the params
        /// array args.
        /// </summary>
        void BeginInvoke(DispatcherPriority priority, Delegate method, object arg, params object[] args);

        #region Invoke

        object Invoke(Delegate method, TimeSpan timeout, DispatcherPriority priority, params object[] args);

        object Invoke(Delegate method, DispatcherPriority priority, params object[] args);

        object Invoke(Delegate method, params object[] args);

        /// <summary>
        /// Priority and timeout come before the delegate here, but after it in other overloads, so
        /// check argument order when picking one.
        /// </summary>
        object Invoke(DispatcherPriority priority, TimeSpan timeout, Delegate method, object arg, params object[] args);

        object Invoke(DispatcherPriority priority, TimeSpan timeout, Delegate method, object arg);

        object Invoke(DispatcherPriority priority, Delegate method, object arg, params object[] args);

        object Invoke(DispatcherPriority priority, Delegate method, object arg);

        object Invoke(DispatcherPriority priority, Delegate method);

        object Invoke(Delegate method, TimeSpan timeout, params object[] args);

        object Invoke(DispatcherPriority priority, TimeSpan timeout, Delegate method);

        #endregion
    }
}
