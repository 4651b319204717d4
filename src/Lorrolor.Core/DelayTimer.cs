/*
 * Runs a stored action once, 500 ms after the latest call to Reset. Each Reset throws away any
 * pending timer and starts a new one-shot timer, so calls that come closer together than that push
 * the action back and only the last one fires; disposing the object drops the pending timer.
 */
using Lorrolor.Utils;
using System;
using Timer = System.Timers.Timer;

namespace Lorrolor.Core
{
    /// <summary>
    /// 延迟执行器
    /// </summary>
    public class DelayTimer : DisposableObject
    {
        /// <summary>
        /// 初始化<see cref="DelayTimer"/> 类 
        /// </summary>
        /// <param name="action">要执行的动作</param>
        public DelayTimer(Action action)
        {
            this.action = action;
        }

        private Timer timer;
        private readonly Action action;

        void DisposeTimer()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// 重设状态
        /// </summary>
        public void Reset()
        {
            // Disposing the old timer first is what cancels the earlier pending run: Reset at 0 ms
            // and again at 300 ms runs the action once, near 800 ms.
            DisposeTimer();
            timer = new Timer
            {
                AutoReset = false,
                Enabled = true,
                Interval = 500
            };
            // No SynchronizingObject is set, so the action runs on a thread-pool thread rather
            // than the caller's.
            timer.Elapsed += (s,e)=> {
                if (action != null)
                    action();
            };
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        protected override void DisposeManagedResource()
        {
            base.DisposeManagedResource();
            DisposeTimer();
        }
    }
}
