using System;
using System.Threading;

namespace Lorrolor.Utils
{
    /// <summary>
    /// 读写锁对象基类：多个读者或一个写者
    /// </summary>
    public abstract class LockableObject
    {
        /// <summary>
        /// Recursion is allowed, so a read may run inside another read on the same thread (a
        /// resolved class that resolves another service in its constructor).
        /// </summary>
        private readonly ReaderWriterLockSlim locker = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        /// <summary>
        /// 在读锁内执行
        /// </summary>
        /// <typeparam name="T">返回类型</typeparam>
        /// <param name="func">读取操作</param>
        /// <returns>读取操作的结果</returns>
        protected T ReadInvoke<T>(Func<T> func)
        {
            this.locker.EnterReadLock();
            try
            {
                return func();
            }
            finally
            {
                this.locker.ExitReadLock();
            }
        }

        /// <summary>
        /// 在写锁内执行
        /// </summary>
        /// <param name="action">写入操作</param>
        protected void WriteInvoke(Action action)
        {
            this.locker.EnterWriteLock();
            try
            {
                action();
            }
            finally
            {
                this.locker.ExitWriteLock();
            }
        }
    }
}
