namespace Lorrolor.Office.Excel
{
    /// <summary>
    ///     横向对齐方式
    /// </summary>
    public enum Horizontal
    {
        /// <summary>
        ///     左对齐
        /// </summary>
        Left = 1,

        /// <summary>
        ///     居中对齐
        /// </summary>
        Center,

        /// <summary>
        ///     右对齐
        /// </summary>
        Right
    }
}
