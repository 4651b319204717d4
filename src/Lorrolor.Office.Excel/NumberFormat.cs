namespace Lorrolor.Office.Excel
{
    /// <summary>
    /// 数字格式化样式
    /// </summary>
    public struct NumberFormat
    {
        /// <summary>
        /// 缺省数字格式
        /// </summary>
        public static readonly NumberFormat Default = new NumberFormat { IsThreeComma = true, DigitsCount = 2 };

        /// <summary>
        /// 获取或设置是否千米分位
        /// </summary>
        public bool IsThreeComma { get; set; }

        /// <summary>
        /// 小数位数
        /// </summary>
        public byte DigitsCount { get; set; }

        /// <summary>
        /// 是否将负数用红色表示
        /// </summary>
        public bool IsNegativeRed { get; set; }
    }
}
