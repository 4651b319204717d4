namespace Lorrolor.Core
{
    /// <summary>
    /// 调度优先级，数值与桌面调度器的优先级相同，宿主程序可以直接转换
    /// </summary>
    public enum DispatcherPriority
    {
        /// <summary>
        /// 应用程序空闲时
        /// </summary>
        ApplicationIdle = 2,

        /// <summary>
        /// 后台
        /// </summary>
        Background = 4
    }
}
