/*
 * Pairs a row index with its height as a small value type.
 */
namespace Lorrolor.Office.Excel
{
    /// <summary>
    /// 行高
    /// </summary>
    public struct RowHeight
    {
        /// <summary>
        /// 获取/设置行索引
        /// </summary>
        public int RowIndex { get; set; }

        /// <summary>
        /// 获取/设置高度
        /// </summary>
        public double Height { get; set; }

        public RowHeight(int rowIndex, double height)
        {
            // Zeroes the struct so its backing fields are assigned before the property setters run
            // on this.
            this = default(RowHeight);

            this.RowIndex = rowIndex;
            this.Height = height;
        }
    }
}
