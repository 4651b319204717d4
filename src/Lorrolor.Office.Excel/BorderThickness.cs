namespace Lorrolor.Office.Excel
{
    /// <summary>
    /// 单元格的边框样式。
    /// </summary>
    public struct BorderThickness
    {
        /// <summary>
        /// 左边框。
        /// </summary>
        public BorderLineStyle Left { get; set; }

        /// <summary>
        /// 上边框。
        /// </summary>
        public BorderLineStyle Top { get; set; }

        /// <summary>
        /// 右边框。
        /// </summary>
        public BorderLineStyle Right { get; set; }

        /// <summary>
        /// 下边框。
        /// </summary>
        public BorderLineStyle Bottom { get; set; }

        /// <summary>
        /// 初始化类型 <see cref="BorderThickness"/> 结构的新实例，四边使用相同的样式。
        /// </summary>
        /// <param name="style">四边的边框样式。</param>
        public BorderThickness(BorderLineStyle style)
            : this(style, style, style, style)
        {
        }

        /// <summary>
        /// 初始化类型 <see cref="BorderThickness"/> 结构的新实例。
        /// </summary>
        /// <param name="left">左边框。</param>
        /// <param name="top">上边框。</param>
        /// <param name="right">右边框。</param>
        /// <param name="bottom">下边框。</param>
        public BorderThickness(BorderLineStyle left, BorderLineStyle top, BorderLineStyle right, BorderLineStyle bottom)
            : this()
        {
            // This calls this() first so that a struct with auto-properties can assign them in its
            // constructor.
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }
    }
}
