using System.Data;

namespace Lorrolor.Office.Excel
{
    /// <summary>
    ///     Excel文件读取接口
    /// </summary>
    public interface IExcelReader
    {
        /// <summary>
        /// 获取Excel文件数据
        /// </summary>
        DataSet GetData();
    }
}
