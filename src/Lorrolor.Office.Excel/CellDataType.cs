using System;

namespace Lorrolor.Office.Excel
{
    /// <summary>
    ///     单元格内容类型
    /// </summary>
    public enum CellDataType
    {
        /// <summary>
        ///     字符串
        /// </summary>
        String,

        /// <summary>
        ///     数值
        /// </summary>
        Number,

        /// <summary>
        ///     日期
        /// </summary>
        Date
    }
}
