/*
 * Declares a browser service that preloads a page with its module info, preloads the browser and
 * shuts down.
 */
using Lorrolor.Models;

namespace Lorrolor.Core
{
    /// <summary>
    /// 等同浏览器界面
    /// </summary>
    public interface IBrowserManager
    {
        /// <summary>
        /// The result is typed object, so callers cast it themselves.
        /// </summary>
        object SetPreloadUrlAndModuleInfo(string uri, ModuleInfo moduleInfo);

        /// <summary>
        /// 退出关闭
        /// </summary>
        void ShutdownWebBrowserManager();

        void PreLoadWebBrowser();
    }
}
