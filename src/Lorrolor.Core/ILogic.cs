namespace Lorrolor.Core
{
    /// <summary>
    /// 业务逻辑公共接口
    /// </summary>
    public interface ILogic
    {
        /// <summary>
        /// 子插件
        /// </summary>
        IPlugin Plugin { get; set; }
    }
}
