namespace Lorrolor.Office.Excel
{
    using System.Data;
    using System.Collections.Generic;

    /// <summary>
    /// Describes one sheet for export: where the table starts, which sheet it goes to, and the
    /// merges, styles, row heights and column widths to apply. Data may be null when built through
    /// the parameterless constructor.
    /// </summary>
    public class SheetDataSource
    {
        /// <summary>
        /// 工作表索引，开位置，从 1 开始
        /// </summary>
        public int SheetIndex { get; set; }

        /// <summary>
        /// 行索引，开始位置，从 1 开始
        /// </summary>
        public int RowIndex { get; set; }

        /// <summary>
        /// 列索引，开始位置，从 1 开始
        /// </summary>
        public int ColumnIndex { get; set; }

        /// <summary>
        /// 数据源
        /// </summary>
        public DataTable Data { get; set; }

        /// <summary>
        /// 工作表名称
        /// </summary>
        /// <remarks>每个工作表有一个名称，用于显示在工作表选项卡上。默认使用 Sheet1、Sheet2、...、SheetN</remarks>
        public string SheetName { get; set; }

        /// <summary>
        /// 合并单元格点集合
        /// </summary>
        /// <remarks>工作表的单元格合并操作，如果后续使用单元格对象设置合并登记，会导致合并单元格的宽度问题</remarks>
        public IEnumerable<MergePoint> MergePoints { get; set; }

        /// <summary>
        /// 数据样式集合
        /// </summary>
        public IEnumerable<DataStyle> DataStyles { get; set; }

        /// <summary>
        /// 分组样式集合
        /// </summary>
        public IEnumerable<GroupStyle> GroupStyles { get; set; }

        /// <summary>
        /// 行高
        /// </summary>
        public IEnumerable<RowHeight> RowHeights { get; set; }

        /// <summary>
        /// 列宽
        /// </summary>
        public IEnumerable<ColumnWidth> ColumnWidths { get; set; }

        /// <summary>
        /// 隐藏网格线
        /// </summary>
        public bool HideGridLines { get; set; }

        /// <summary>
        /// 自动调整列宽
        /// </summary>
        public bool AutoColumnWidth { get; set; }

        /// <summary>
        /// 启用共享字符串表
        /// </summary>
        /// <remarks>启用共享字符串表（Shared String Table），提升写入效率，但会增加内存消耗</remarks>
        public bool IsEnableSharedStringTable { get; set; }

        /// <summary>
        /// 拷贝模板行
        /// </summary>
        public bool CopyTemplateRow { get; set; }

        /// <summary>
        /// 初始化类型 <see cref="SheetDataSource"/> 的新实例。
        /// </summary>
        public SheetDataSource()
            : this(1, 1, 1, null)
        {
        }

        /// <summary>
        /// 初始化类型 <see cref="SheetDataSource"/> 的新实例。
        /// </summary>
        /// <param name="sheetIndex">工作表索引，开位置，从 1 开始。</param>
        /// <param name="rowIndex">行索引，开始位置，从 1 开始。</param>
        /// <param name="columnIndex">列索引，开始位置，从 1 开始。</param>
        /// <param name="data">数据集合。</param>
        public SheetDataSource(int sheetIndex, int rowIndex, int columnIndex, DataTable data)
        {
            // Positions are 1-based, so zero or negative input is clamped to 1 rather than
            // rejected. The parameterless constructor relies on this and passes 1 for all three
            // positions.
            this.SheetIndex = sheetIndex <= 0 ? 1 : sheetIndex;
            this.RowIndex = rowIndex <= 0 ? 1 : rowIndex;
            this.ColumnIndex = columnIndex <= 0 ? 1 : columnIndex;
            this.Data = data;
        }
    }
}
