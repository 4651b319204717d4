namespace Lorrolor.Core
{
    #region Interfaces

    /// <summary>
    /// 插件
    /// </summary>
    public interface IPlugin
    {
    }

    /// <summary>
    /// 子窗体
    /// </summary>
    public interface IDialog
    {
    }

    #endregion

    #region Enums

    /// <summary>
    /// 键盘按键
    /// </summary>
    public enum Keys
    {
    }

    /// <summary>
    /// 文本对齐方式
    /// </summary>
    public enum TextAlignment
    {
    }

    #endregion
}
