namespace Lorrolor.Office.Excel
{
    /// <summary>
    /// Excel表格数据项样式描述
    /// </summary>
    public class DataStyle
    {
        /// <summary>
        /// 缺省的数据项样式
        /// </summary>
        public static readonly DataStyle Default = new DataStyle { RowIndex = 0, ColumnIndex = 0 };

        /// <summary>
        /// 获取或设置行索引
        /// </summary>
        public int RowIndex { get; set; }

        /// <summary>
        /// 获取或设置列索引
        /// </summary>
        public int ColumnIndex { get; set; }

        /// <summary>
        /// 获取或设置单元格样式
        /// </summary>
        public CellStyle CellStyle { get; set; }

        /// <summary>
        /// 获取或设置数据类型
        /// </summary>
        public CellDataType DataType { get; set; }

        public DataStyle()
        {
            // Row and column indices default to 1 for a newly constructed instance.
            this.RowIndex = 1;
            this.ColumnIndex = 1;

            // This is a reference to the shared CellStyle.Default, not a copy. Assign a new
            // CellStyle before changing styles for this item only.
            this.CellStyle = CellStyle.Default;
            this.DataType = CellDataType.String;
        }
    }
}
