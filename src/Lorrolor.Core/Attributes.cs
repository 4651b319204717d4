using System;

namespace Lorrolor.Core
{
    /// <summary>
    /// 对话框特性
    /// </summary>
    public class DialogAttribute : Attribute
    {
        /// <summary>
        /// The type named here and Code together pick the view that the dialog hosts.
        /// </summary>
        public string TypeName { get; set; }

        //加载的视图
        public string Code { get; set; }

        /// <summary>
        /// Sizes are in device-independent units, as used by the window that shows the dialog.
        /// </summary>
        public double Width { get; set; }
        public double Height { get; set; }
        /// <summary>
        /// Maximum and minimum sizes bound any user resizing; keep them consistent with Width and
        /// Height.
        /// </summary>
        public double MaxWidth { get; set; }
        public double MaxHeight { get; set; }
        public double MinWidth { get; set; }
        public double MinHeight { get; set; }

        /// <summary>
        /// Controls whether the dialog window can be resized by the user.
        /// </summary>
        public ResizeMode ResizeMode { get; set; }
        
    }

    /// <summary>
    /// 命名方法特性
    /// </summary>
    public class NameAttribute : Attribute
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// 业务数据模型绑定特性
    /// </summary>
    public class BizMainLogicAttribute : NameAttribute
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 分组名
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 分组顺序号
        /// </summary>
        public int GroupOrderId { get; set; }

        /// <summary>
        /// 顺序号
        /// </summary>
        public int OrderId { get; set; }
    }
}
