namespace Lorrolor.Office.Excel
{
    /// <summary>
    /// 边框线条样式，数值与电子表格的边框样式相同
    /// </summary>
    public enum BorderLineStyle
    {
        /// <summary>
        /// 无边框
        /// </summary>
        None = 0,

        /// <summary>
        /// 细线
        /// </summary>
        Thin = 1
    }
}
