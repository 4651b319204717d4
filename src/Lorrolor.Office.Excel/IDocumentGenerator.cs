using System.IO;

namespace Lorrolor.Office.Excel
{
    /// <summary>
    ///     文档生成接口
    /// </summary>
    public interface IDocumentGenerator
    {
        /// <summary>
        /// Gets Office文件数据流
        /// </summary>
        Stream GetStream();
        
        /// <summary>
        /// 另存为Excel文件
        /// </summary>
        /// <param name="filePath">文件路径</param>
        void SaveAs(string filePath);   
    }
}
