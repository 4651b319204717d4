using System.Collections.Generic;

namespace Lorrolor.Office.Excel
{
    /// <summary>
    ///     Excel文件生成接口
    /// </summary>
    public interface IExcelWriter : IDocumentGenerator
    {
        /// <summary>
        /// 写入Excel文件数据
        /// </summary>
        void WriteData(IEnumerable<SheetDataSource> dataSources);
    }
}
