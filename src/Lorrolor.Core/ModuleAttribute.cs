using System;

namespace Lorrolor.Core
{
    /// <summary>
    /// 模块特性
    /// </summary>
    public class ModuleAttribute : NameAttribute
    {
        /// <summary>
        /// 模块编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// ModuleType and ModuleLevel both describe the module; keep values consistent with the
        /// module loader's handling of each.
        /// </summary>
        public ModuleType ModuleType { get; set; }

        /// <summary>
        /// 模块级别
        /// </summary>
        public ModuleLevel ModuleLevel { get; set; }

        /// <summary>
        /// 模块地址
        /// </summary>
        public string Uri { get; set; }

        /// <summary>
        /// 是否可以关闭
        /// </summary>
        public bool CanClose { get; set; }

        /// <summary>
        /// 是否允许打开多个
        /// </summary>
        public bool AllowMultipleOpen { get; set; }
        /// <summary>
        /// 参数
        /// </summary>
        public string Param { get; set; }

        /// <summary>
        /// 是否是调试工具
        /// </summary>
        public bool IsDebugTool { get; set; }

        /// <summary>
        /// 图标样式
        /// </summary>
        public string Icon { get; set; }
    }
}
