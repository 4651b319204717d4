/*
 * Gives derived classes one-shot disposal. Dispose sets the flag before it calls the virtual
 * DisposeManagedResource, so a second Dispose returns at once. A Dispose called from inside the
 * override also returns at once.
 */
using System;

namespace Lorrolor.Utils
{
    /// <summary>
    /// 可释放对象基类
    /// </summary>
    public abstract class DisposableObject : IDisposable
    {
        private bool disposed;

        /// <summary>
        /// 释放资源，只执行一次
        /// </summary>
        public void Dispose()
        {
            if (this.disposed)
            {
                return;
            }
            this.disposed = true;
            this.DisposeManagedResource();
        }

        /// <summary>
        /// 释放托管资源
        /// </summary>
        protected virtual void DisposeManagedResource()
        {
        }
    }
}
