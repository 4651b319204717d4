using System.ComponentModel;

namespace Lorrolor.Core
{
    /// <summary>
    /// 0：未激活； 1：激活； 2：销户
    /// </summary>
    public enum AccountState
    {
        /// <summary>
        /// The DefaultValue string mirrors the numeric value, so keep the two in step when adding
        /// or renumbering members.
        /// </summary>
        [DefaultValue("0")]
        [Description("未激活")]
        Default = 0,
        /// <summary>
        /// Active is 1 and Cancel is 2; code that stores or compares the number depends on these
        /// values staying fixed.
        /// </summary>
        [DefaultValue("1")]
        [Description("激活")]
        Active = 1,
        [DefaultValue("2")]
        [Description("销户")]
        Cancel = 2,
    }

    /// <summary>
    /// No is 0 and Yes is 1, so the numeric value reads directly as a false/true flag.
    /// </summary>
    public enum BoolDescription
    {
        /// <summary>
        /// As in AccountState, DefaultValue holds the member's number as a string; changing one
        /// without the other splits the two.
        /// </summary>
        [DefaultValue("0")]
        [Description("否")]
        No = 0,
        [DefaultValue("1")]
        [Description("是")]
        Yes = 1,
    }

    /// <summary>
    /// Members are numbered explicitly, so reordering them does not change stored or compared
    /// values.
    /// </summary>
    public enum DateSelectionMode
    {
        SingleDate = 0,
        DateRange = 1,
        All = 2
    }

    /// <summary>
    /// 描述窗体Resize时的工作模式
    /// </summary>
    public enum ResizeMode
    {
        /// <summary>
        /// 可以最小化和最大化,可以调整大小,包括右下角的角标(保持默认值即可)
        /// </summary>
        Default = 0,

        /// <summary>
        /// 无边框且不能调整大小
        /// </summary>
        NoResize = 1,

        /// <summary>
        /// 无边框且不能调整大小，但可以最小化
        /// </summary>
        CanMinimize = 2,

        /// <summary>
        /// 无边框且可以调整大小,但不包含调整大小的角标
        /// </summary>
        CanResize = 3,

        /// <summary>
        /// 无边框且可以调整大小,包括右下角的角标
        /// </summary>
        CanResizeWithGrip = 4,
    }

    /// <summary>
    /// 根据条件查找集合中的 EL 模型
    /// </summary>
    public enum SearchLogic
    {
        /// <summary>
        /// 全部
        /// </summary>
        All = 0,

        /// <summary>
        /// 第一个
        /// </summary>
        First,

        /// <summary>
        /// 第一个或默认值
        /// </summary>
        FirstOrDefault,

        /// <summary>
        /// 最后一个
        /// </summary>
        Last,

        /// <summary>
        /// 最后一个或默认值
        /// </summary>
        LastOrDefault,

        /// <summary>
        /// 如果为空返回第一个
        /// </summary>
        ReturnFirstItemWhenEmpty,

        /// <summary>
        /// 如果为空返回最后一个
        /// </summary>
        ReturnLastItemWhenEmpty,
    }

    /// <summary>
    /// 描述窗体调整自身大小的工作模式
    /// </summary>
    public enum SizeToContent
    {
        /// <summary>
        /// 保持默认大小(保持默认值即可)
        /// </summary>
        Default = 0,

        /// <summary>
        /// Manual 手动模式，适合当窗体的内容区大小事先知道，并且不会随着用户操作的
        ///   改变而改变
        /// </summary>
        Manual = 1,

        /// <summary>
        /// 仅宽度调整的工作模式可以调整为Width等模式，窗口的宽度会根据内容区大小的
        ///   改变而改变
        /// </summary>
        Width = 2,

        /// <summary>
        /// Fits the height alone to the content, just as Width does for the width.
        /// </summary>
        Height = 3,

        /// <summary>
        /// 当宽度和高度同时调整时，窗体会同时根据内容区大小的改变而改变
        /// </summary>
        WidthAndHeight = 4
    }

    /// <summary>
    /// No explicit values, so the numbers follow declaration order: Normal 0, Minimized 1,
    /// Maximized 2. Inserting a member shifts the ones after it.
    /// </summary>
    public enum WindowState
    {
        /// <summary>
        /// 正常状态
        /// </summary>
        Normal,

        /// <summary>
        /// 最小化
        /// </summary>
        Minimized,

        /// <summary>
        /// 最大化
        /// </summary>
        Maximized
    }

    /// <summary>
    /// Explicit numbers keep Html at 0 and WPF at 1 whatever order the members take.
    /// </summary>
    public enum ModuleType
    {
        Html = 0,
        WPF = 1
    }

    public enum ModuleLevel
    {
        /// <summary>
        /// None is 0, so an unset ModuleLevel field reads as None.
        /// </summary>
        None    = 0,
        System  = 1,
        Fund    = 2,
        Book    = 3
    }
}
