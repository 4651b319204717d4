namespace Lorrolor.Models
{
    #region Classes

    /// <summary>
    /// 模块信息
    /// </summary>
    public class ModuleInfo
    {
    }

    /// <summary>
    /// 栏目信息
    /// </summary>
    public class ColumnInfo
    {
    }

    /// <summary>
    /// 快捷键
    /// </summary>
    public class HotKey
    {
    }

    /// <summary>
    /// 基金信息
    /// </summary>
    public class FundInfo
    {
    }

    /// <summary>
    /// 帐套
    /// </summary>
    public class AccountBook
    {
    }

    /// <summary>
    /// 公共组合
    /// </summary>
    public class ComposeInfo
    {
    }

    #endregion

    #region Enums

    /// <summary>
    /// 组合类型
    /// </summary>
    public enum PortfolioMode
    {
    }

    /// <summary>
    /// 联动模式
    /// </summary>
    public enum PortfolioLinkageMode
    {
    }

    #endregion
}
