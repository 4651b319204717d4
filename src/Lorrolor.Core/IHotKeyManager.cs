using System;
using System.Collections.Generic;
using Lorrolor.Models;

namespace Lorrolor.Core
{
    /// <summary>
    /// 快捷功能服务接口
    /// </summary>
    public interface IHotKeyManager
    {
        /// <summary>
        /// 获取可用热键
        /// </summary>
        IEnumerable<HotKey> HotKeys { get; }

        /// <summary>
        /// 验证可用性
        /// </summary>
        bool ValidationKeys(Keys keys, string id = null);

        /// <summary>
        /// 注册快捷方式
        /// </summary>
        /// <param name="canDefined">可以自定义</param>
        void Register(string id, string name, Keys keys, Action action, bool canDefined = false);

        /// <summary>
        /// 尝试更新
        /// </summary>
        /// <param name="id">功能ID</param>
        /// <param name="action">功能委托</param>
        bool TryUpdate(string id, Action action);

        /// <summary>
        /// 尝试更新
        /// </summary>
        bool TryUpdate(string id, Keys keys);

        /// <summary>
        /// 移除快捷键
        /// </summary>
        void Remove(string id);
    }
}
