using System;
using System.Collections.Generic;
using Lorrolor.Models;

namespace Lorrolor.Core
{
    /// <summary>
    /// 组合控件接口
    /// </summary>
    public interface IPortfolioProvider
    {
        /// <summary>
        /// 更新数据变化
        /// </summary>
        event EventHandler CheckStatusChanged;

        /// <summary>
        /// 功能需要多选的情况
        /// </summary>
        bool EnableMultipleSelection { get; set; }

        /// <summary>
        /// 是否启用复选框
        /// </summary>
        bool EnableCheckBox { get; set; }

        /// <summary>
        /// 自定义类型
        /// </summary>
        string PortfolioMode { get; }

        /// <summary>
        /// 组合类型
        /// </summary>
        Lorrolor.Models.PortfolioMode Mode { get; }

        /// <summary>
        /// 联动模式
        /// </summary>
        Lorrolor.Models.PortfolioLinkageMode LinkageMode { get; }

        /// <summary>
        /// Receives its settings as a name-to-value dictionary before the tree is used.
        /// </summary>
        void Initialize(IDictionary<string, object> paramInfo);

        /// <summary>
        /// 获取选中的基金列表
        /// </summary>
        /// <param name="moduleCode">模块编码</param>
        /// <param name="actionCode">功能编码</param>
        /// <param name="logic">搜索方式</param>
        /// <returns>返回组合列表，如果未选中组合，返回 NULL</returns>
        Lorrolor.Models.FundInfo[] GetSelectedFundInfos(string moduleCode, string actionCode, SearchLogic logic = SearchLogic.All);

        /// <summary>
        /// 获取勾选的基金列表
        /// </summary>
        /// <param name="moduleCode">模块编码</param>
        /// <param name="actionCode">功能编码</param>
        /// <param name="logic">搜索方式</param>
        Lorrolor.Models.FundInfo[] GetCheckedFundInfos(string moduleCode, string actionCode, SearchLogic logic = SearchLogic.All);

        /// <summary>
        /// 获取选中的帐套集合
        /// </summary>
        /// <param name="moduleCode">模块编码</param>
        /// <param name="actionCode">功能编码</param>
        /// <param name="logic">搜索方式</param>
        /// <returns>返回组合列表，如果未选中组合，返回 NULL</returns>
        Lorrolor.Models.AccountBook[] GetSelectedAccountBookInfos(string moduleCode, string actionCode, SearchLogic logic = SearchLogic.All);

        /// <summary>
        /// 获取勾选的帐套集合
        /// </summary>
        /// <param name="moduleCode">模块编码</param>
        /// <param name="actionCode">功能编码</param>
        /// <param name="logic">搜索方式</param>
        Lorrolor.Models.AccountBook[] GetCheckedAccountBookInfos(string moduleCode, string actionCode, SearchLogic logic = SearchLogic.All);

        /// <summary>
        /// 获取选中的公共组合
        /// </summary>
        Lorrolor.Models.ComposeInfo GetSelectedComposeInfo(string moduleCode, string actionCode);

        /// <summary>
        /// 获取勾选的公共组合
        /// </summary>
        /// <param name="moduleCode">模块编码</param>
        /// <param name="actionCode">功能编码</param>
        /// <param name="logic">搜索方式</param>
        Lorrolor.Models.ComposeInfo[] GetCheckedComposeInfos(string moduleCode, string actionCode, SearchLogic logic = SearchLogic.All);

        /// <summary>
        /// 获取选中项(包括勾选组合类型)的集合
        /// </summary>
        /// <param name="moduleCode">模块编码</param>
        /// <param name="actionCode">功能编码</param>
        /// <param name="searchLogic">搜索方式</param>
        /// <returns>返回组合列表，如果未选中组合，返回 NULL</returns>
        object[] GetSelectedPortfolios(string moduleCode, string actionCode, SearchLogic searchLogic = SearchLogic.All);

        /// <summary>
        /// 获取勾选项的集合
        /// </summary>
        /// <param name="moduleCode">模块编码</param>
        /// <param name="actionCode">功能编码</param>
        /// <param name="searchLogic">搜索方式</param>
        object[] GetCheckedPortfolios(string moduleCode, string actionCode, SearchLogic searchLogic = SearchLogic.All);

        /// <summary>
        /// 获取选中项的集合
        /// </summary>
        /// <param name="moduleCode">模块编码</param>
        /// <param name="actionCode">功能编码</param>
        /// <returns>返回组合列表，如果未选中组合，返回 NULL</returns>
        object GetSelectedPortfolio(string moduleCode, string actionCode);

        /// <summary>
        /// 获取选中的组合(包括勾选)
        /// </summary>
        object GetCheckedPortfolio(string moduleCode, string actionCode, SearchLogic searchLogic = SearchLogic.First);

        /// <summary>
        /// 设置激活的组合
        /// </summary>
        void SetSelectedPortfolios(IDictionary<string, object> parameters, bool clear = true);

        /// <summary>
        /// 展开节点
        /// </summary>
        void ExpandAll();

        /// <summary>
        /// 折叠节点，恢复到展开之前的折叠状态
        /// </summary>
        void CollapseAll();

        /// <summary>
        /// level sets how deep to expand; it fits ModuleLevel, where System is 1, Fund 2 and Book
        /// 3.
        /// </summary>
        void ExpandAllByLevel(int level);

        /// <summary>
        /// Collapses nodes up to the given depth, mirroring ExpandAllByLevel.
        /// </summary>
        void CollapseAllByLevel(int level);

        /// <summary>
        /// 取消全部勾选
        /// </summary>
        void UncheckAll();

        /// <summary>
        /// Checks every item, hidden ones included; CheckAllVisibleItems checks only the items that
        /// are visible.
        /// </summary>
        void CheckAll();

        /// <summary>
        /// 取消全部勾选
        /// </summary>
        void UncheckAllVisibleItems();

        /// <summary>
        /// Affects only the items now visible; the rest keep their checked state.
        /// </summary>
        void CheckAllVisibleItems();

        /// <summary>
        /// Saves the current portfolio selection.
        /// </summary>
        void SavePortfolio();
    }
}
