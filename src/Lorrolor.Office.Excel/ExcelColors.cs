namespace Lorrolor.Office.Excel
{
    /// <summary>
    ///     Excel颜色常量
    /// </summary>
    public static class ExcelColors
    {
        /// <summary>
        ///     表头背景颜色
        /// </summary>
        public const string HeadBackgroundColor = "#d3d3d3";

        /// <summary>
        ///     奇偶行背景颜色
        /// </summary>
        public const string EvenOddBackgroundColor = "#f3fbff";
    }
}
