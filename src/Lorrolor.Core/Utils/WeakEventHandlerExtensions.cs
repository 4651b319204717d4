/*
 * Lets a MessageEventHandler chain hold listeners without keeping their objects alive. Adding
 * splits the handler into single delegates and appends, for each, a delegate bound to a new
 * WeakListener. That WeakListener stores the method and a weak or strong reference to its target.
 * Removing walks the same split and drops, for each delegate, the last entry whose WeakListener
 * matches it. When the chain runs, each WeakListener rebuilds a delegate on the target it still
 * has, or skips the call once an instance target is gone.
 */
using System;
using System.Linq;
using System.Reflection;
using Lorrolor.Core;

namespace Lorrolor.Utils
{
    /// <summary>
    /// 弱引用事件处理扩展
    /// </summary>
    public static class WeakEventHandlerExtensions
    {
        #region Nested Classes

        /// <summary>
        /// Holds one listener's method and its target, weakly or strongly. A listener whose target
        /// was collected does nothing when it is called.
        /// </summary>
        private sealed class WeakListener
        {
            readonly MethodInfo method;
            readonly WeakReference weakTarget;
            /// <summary>
            /// Only one of weakTarget and target is set. A static method also ends up here with a
            /// null target.
            /// </summary>
            readonly object target;

            public WeakListener(Delegate handler, bool useWeakReference)
            {
                this.method = handler.Method;
                if (useWeakReference && handler.Target != null)
                {
                    this.weakTarget = new WeakReference(handler.Target);
                }
                else
                {
                    this.target = handler.Target;
                }
            }

            object Target
            {
                // Once the weakly held object is collected, this gives null.
                get { return this.weakTarget == null ? this.target : this.weakTarget.Target; }
            }

            public bool Matches(Delegate handler)
            {
                // A handler always has a non-null target for an instance method. So once this
                // listener's target is collected, no handler matches it any more and it can't be
                // removed this way.
                return handler.Method == this.method && ReferenceEquals(handler.Target, this.Target);
            }

            public void Invoke(object sender, MessageEventArgs e)
            {
                var currentTarget = this.Target;
                // A static method runs with a null target. An instance method whose target is gone
                // returns without a call.
                if (currentTarget == null && !this.method.IsStatic)
                {
                    return;
                }
                // The delegate is built anew on every call, so no strong reference to the target
                // outlives the call.
                var handler = (MessageEventHandler)Delegate.CreateDelegate(typeof(MessageEventHandler), currentTarget, this.method);
                handler(sender, e);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// 添加事件处理
        /// </summary>
        /// <param name="source">当前的事件处理</param>
        /// <param name="handler">要添加的事件处理</param>
        /// <param name="useWeakReference">是否以弱引用持有处理方法的目标对象</param>
        /// <returns>合并后的事件处理</returns>
        public static MessageEventHandler AddWeakEventHandler(this MessageEventHandler source, MessageEventHandler handler, bool useWeakReference)
        {
            if (handler == null)
            {
                return source;
            }
            var result = source;
            foreach (var item in handler.GetInvocationList())
            {
                var listener = new WeakListener(item, useWeakReference);
                // Each wrapper is appended after the existing ones, so listeners run in the order
                // they were added. Adding the same handler twice gives two separate entries.
                result = (MessageEventHandler)Delegate.Combine(result, new MessageEventHandler(listener.Invoke));
            }
            return result;
        }

        /// <summary>
        /// 移除事件处理
        /// </summary>
        /// <param name="source">当前的事件处理</param>
        /// <param name="handler">要移除的事件处理（同一目标对象上的同一方法）</param>
        /// <returns>移除后的事件处理，没有剩余时为null</returns>
        public static MessageEventHandler RemoveWeakEventHandler(this MessageEventHandler source, MessageEventHandler handler)
        {
            if (handler == null)
            {
                return source;
            }
            var result = source;
            foreach (var item in handler.GetInvocationList())
            {
                // LastOrDefault takes the most recently added match. If a method and target were
                // added twice, one Remove drops only the later entry.
                var found = result == null ? null : result.GetInvocationList()
                    .LastOrDefault(u => u.Target is WeakListener listener && listener.Matches(item));
                if (found != null)
                {
                    result = (MessageEventHandler)Delegate.Remove(result, found);
                }
            }
            return result;
        }

        #endregion
    }
}
