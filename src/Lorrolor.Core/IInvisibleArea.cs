/*
 * Describes an index-based container of untyped objects that supports lookup by position or
 * identity, adding, removing, clearing and filtering by type.
 */
using System.Collections.Generic;

namespace Lorrolor.Core
{
    #region Interfaces

    /// <summary>
    /// 包含页面插件和系统资讯的容器
    /// </summary>
    public interface IInvisibleArea
    {
        int Count { get; }

        object this[int index] { get; }

        bool Contains(object obj);

        int IndexOf(object obj);

        void Add(object obj);

        /// <summary>
        /// Yields only the contents assignable to T. The class constraint keeps T to reference
        /// types.
        /// </summary>
        IEnumerable<T> OfType<T>()
            where T : class;

        /// <summary>
        /// 移除指定索引元素
        /// </summary>
        void RemoveAt(int index);

        /// <summary>
        /// 移除指定元素
        /// </summary>
        void Remove(object obj);

        /// <summary>
        /// 清除全部元素
        /// </summary>
        void Clear();
    }
    #endregion
}
