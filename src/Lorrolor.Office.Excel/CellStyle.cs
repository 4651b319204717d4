/*
 * Describes how one spreadsheet cell is formatted: colors, font, border, alignment and number
 * format, with defaults set in the constructor. Both colors are stored as given and normalized
 * only when read, through FormatColorRgb, so the setters accept values with or without a leading
 * '#'.
 */
namespace Lorrolor.Office.Excel
{
    public class CellStyle
    {
        /// <summary>
        /// 缺省单元格样式
        /// </summary>
        public static readonly CellStyle Default = new CellStyle();

        /// <summary>
        /// 获取或设置前景色
        /// </summary>
        public string Foreground
        {
            // Returns the normalized form, not the value last set; for example, setting "#00ff00"
            // reads back as "FF00FF00".
            get { return this.FormatColorRgb(this._foreground); }
            set { this._foreground = value; }
        }

        /// <summary>
        /// 获取或设置背景色
        /// </summary>
        public string Background
        {
            get { return this.FormatColorRgb(this._background); }
            set { this._background = value; }
        }

        /// <summary>
        /// 获取或设置字号大小
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// 获取或设置字号名称
        /// </summary>
        public string FontFamily { get; set; }

        /// <summary>
        /// 获取或设置字体是否加粗
        /// </summary>
        public bool FontBold { get; set; }

        /// <summary>
        /// 获取或设置设置/获取边框角色
        /// </summary>
        public BorderThickness BorderThickness { get; set; }

        /// <summary>
        /// 获取或设置水平方向对齐方式
        /// </summary>
        public Horizontal HorizontalAlignment { get; set; }

        /// <summary>
        /// 获取或设置垂直方向对齐方式
        /// </summary>
        public Vertical VerticalAlignment { get; set; }

        /// <summary>
        /// 获取或设置数据格式
        /// </summary>
        public NumberFormat NumberFormat { get; set; }

        /// <summary>
        /// Raw color text as assigned; only the Foreground and Background getters transform it.
        /// </summary>
        private string _foreground;
        private string _background;

        public CellStyle()
        {
            this.FontSize = 10;
            this.FontFamily = "宋体";
            // Stored without '#' or alpha; these read back as "FFFFFFFF" and "FF000000".
            this._background = "FFFFFF";
            this._foreground = "000000";

            this.HorizontalAlignment = Horizontal.Left;
            this.VerticalAlignment = Vertical.Center;

            this.BorderThickness = new BorderThickness(BorderLineStyle.Thin);

            this.NumberFormat = NumberFormat.Default;
        }

        private string FormatColorRgb(string colorRgb)
        {
            string result = colorRgb;

            // A null, empty or blank color falls back to black, for the background as well as the
            // foreground.
            if (string.IsNullOrWhiteSpace(colorRgb)) { result = "000000"; }

            if (result.StartsWith("#")) { result = result.Remove(0, 1); }

            // Prefixes an FF alpha byte and uppercases, so "#1a2b3c" becomes "1a2b3c" and then
            // "FF1A2B3C".
            result = string.Format("FF{0}", result).ToUpper();

            return result;
        }
    }
}
