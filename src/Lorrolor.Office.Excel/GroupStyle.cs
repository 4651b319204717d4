namespace Lorrolor.Office.Excel
{
    /// <summary>
    /// 行分组样式
    /// </summary>
    public struct GroupStyle
    {
        /// <summary>
        /// 获取/设置分组的行索引
        /// </summary>
        public int RowIndex { get; set; }

        /// <summary>
        /// 获取/设置行分组级别
        /// </summary>
        public byte Level { get; set; }

        /// <summary>
        /// 获取/设置是否隐藏
        /// </summary>
        public bool IsHidden { get; set; }
    }
}
