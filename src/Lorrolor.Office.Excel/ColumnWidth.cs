/*
 * Pairs a column index with its width as a small value type.
 */
namespace Lorrolor.Office.Excel
{
    /// <summary>
    /// 列宽
    /// </summary>
    public struct ColumnWidth
    {
        /// <summary>
        /// 列索引
        /// </summary>
        public int ColumnIndex { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public double Width { get; set; }

        public ColumnWidth(int columnIndex, double width)
        {
            // Zeroes the struct so its backing fields are assigned before the property setters run
            // on this.
            this = default(ColumnWidth);

            this.ColumnIndex = columnIndex;
            this.Width = width;
        }
    }
}
