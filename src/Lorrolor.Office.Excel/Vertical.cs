namespace Lorrolor.Office.Excel
{
    /// <summary>
    ///     纵向对齐方式
    /// </summary>
    public enum Vertical
    {
        /// <summary>
        ///     顶部对齐
        /// </summary>
        Top,

        /// <summary>
        ///     垂直居中
        /// </summary>
        Center,

        /// <summary>
        ///     底部对齐
        /// </summary>
        Bottom
    }
}
