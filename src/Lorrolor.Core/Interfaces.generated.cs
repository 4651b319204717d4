/*
 * Declares small capability interfaces for a pre-load hook, a check of whether a property is
 * required, refreshing and saving settings, and status bar text.
 */
using Lorrolor.Core;
using Lorrolor.Models;

namespace Lorrolor.Core
{
    #region 接口声明

    /// <summary>
    /// 页面加载前
    /// </summary>
    public interface IPreload
    {
        void Load();
    }

    /// <summary>
    /// 必须要填
    /// </summary>
    public interface IRequiredPropertyInfo
    {
        /// <summary>
        /// Implementations must match the spelling IsRequried exactly.
        /// </summary>
        bool IsRequried(string propertyName);
    }

    /// <summary>
    /// 统计分析选项设置
    /// </summary>
    public interface ISettingComponent
    {
        void Refresh();

        void Save();
    }

    public interface IStatusBar
    {
        string Information { get; set; }
    }
    #endregion
}
