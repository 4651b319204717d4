using System.Collections.Generic;

namespace Lorrolor.Core
{
    /// <summary>
    /// 子窗体管理器接口
    /// </summary>
    public interface IDialogManager
    {
        /// <summary>
        /// 创建或打开子窗体（子窗体ID）
        /// </summary>
        /// <param name="id">子窗体ID</param>
        /// <returns>返回子窗体</returns>
        IDialog CreateOrOpenDialog(string id);

        /// <summary>
        /// 查找指定子窗体
        /// </summary>
        /// <param name="id">子窗体ID</param>
        /// <returns>若存在则返回打开窗体，否则返回NULL</returns>
        IDialog FindDialog(string id);

        /// <summary>
        /// 创建或打开子窗体（子窗体ID，子窗体编码，动态参数）
        /// </summary>
        /// <param name="id">子窗体ID</param>
        /// <param name="dialogCode">子窗体编码</param>
        /// <param name="parms">动态参数</param>
        /// <returns>返回子窗体</returns>
        IDialog CreateOrOpenDialog(string id, string dialogCode, IDictionary<string, object> parms = null);
    }
}
