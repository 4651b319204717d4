using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Lorrolor.Models;

namespace Lorrolor.Core
{
    /// <summary>
    /// 插件管理器
    /// </summary>
    public interface IPluginManager : INotifyCollectionChanged, IEnumerable<IPlugin>
    {
        /// <summary>
        /// 当前插件变化
        /// </summary>
        event EventHandler CurrentChanged;

        /// <summary>
        /// 当前插件
        /// </summary>
        IPlugin Current { get; }

        /// <summary>
        /// 打开或创建插件
        /// </summary>
        /// <param name="pluginId">插件ID</param>
        /// <param name="parms">动态参数</param>
        IPlugin OpenOrCreatePlugin(string pluginId, IDictionary<string, object> parms = null);

        /// <summary>
        /// 查找插件
        /// </summary>
        IPlugin FindPlugin(string pluginId);

        /// <summary>
        /// 模块首页 DataContext 属性加载后创建插件
        /// </summary>
        IPlugin FindPlugin(object dataContext);

        /// <summary>
        /// Looks up the ModuleInfo for a plugin id; FindPlugin returns the plugin instance itself.
        /// </summary>
        ModuleInfo FindModuleInfo(string pluginId);
    }
}
