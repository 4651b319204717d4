using System;

namespace Lorrolor.Core
{
    /// <summary>
    /// 预加载命令类时间
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class PreloadAttribute : Attribute
    {
        /// <summary>
        /// 是否UI线程使用
        /// </summary>
        public bool UseUIThread { get; set; }
    }
}
