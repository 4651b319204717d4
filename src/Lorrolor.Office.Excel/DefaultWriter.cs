/*
 * Writes the rows of DataTables, described by SheetDataSource objects, into the OpenXML
 * spreadsheet held in the base generator's _document, which is either a new workbook or a loaded
 * template. WriteData drives the run: it makes sure a workbook and Sheets exist and registers
 * every source's cell styles once through styleSheetWriter into _cellStyleIndexs. It adds a shared
 * string part if any source asks for one, then for each source with data it picks or creates the
 * worksheet and writes gridlines, column widths, rows, row heights, outline groups and merges in
 * that order. CreateCell and WriterSheet read styleSheetWriter and the style cache, so they only
 * work after WriteData has set them up. Row heights and groups address rows by their position in
 * SheetData, which is why they run after the rows are written.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Lorrolor.Office.Excel
{
    /// <summary>
    /// 默认的数据写入器
    /// </summary>
    public class DefaultWriter : DocumentGenerator, IExcelWriter
    {
        /// <summary>
        /// 样式索引缓存
        /// </summary>
        protected Dictionary<CellStyle, uint> _cellStyleIndexs;
        /// <summary>
        /// Replaced on each WriteData call with a builder bound to the current workbook part.
        /// WriterSheet and CreateCell ask it whether a style index carries a number format, so they
        /// depend on WriteData having set it first.
        /// </summary>
        internal StyleBuilder.StyleSheetBuilder styleSheetWriter;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DefaultWriter() : this((string)null) { }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="filePath"></param>
        public DefaultWriter(string filePath) : base(filePath, true)
        {
            // The cache starts empty for each writer. CreateCellStyle fills it with
            // Dictionary.Add, so a CellStyle key equal to one already cached by an earlier
            // WriteData call on the same writer makes Add throw.
            this._cellStyleIndexs = new Dictionary<CellStyle, uint>();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="stream"></param>
        public DefaultWriter(Stream stream) : base(stream, true)
        {
            // Same empty style cache as the path-based constructor.
            _cellStyleIndexs = new Dictionary<CellStyle, uint>();
        }

        /// <summary>
        /// 写入Excel文件数据
        /// </summary>
        /// <param name="dataSources">数据源集合</param>
        public void WriteData(IEnumerable<SheetDataSource> dataSources)
        {
            if (dataSources == null)
            {
                // A null collection writes nothing at all, not even a workbook part.
                return;
            }
            // Null sources are dropped. The list is reused several times below, so the caller's
            // sequence is enumerated only once.
            var sources = dataSources.Where(u => u != null).ToList();

            // 新文档创建工作簿，模板保留自身的工作簿
            var workbookPart = this._document.WorkbookPart ?? this._document.AddWorkbookPart();
            // A template can carry a workbook part without a Workbook or Sheets element, so both
            // are created on demand.
            if (workbookPart.Workbook == null)
            {
                workbookPart.Workbook = new Workbook();
            }
            if (workbookPart.Workbook.Sheets == null)
            {
                workbookPart.Workbook.Sheets = new Sheets();
            }

            // 样式缓存不接受重复的CellStyle，所以对全部数据源的样式只创建一次
            this.styleSheetWriter = StyleBuilder.StyleSheetBuilder.Create(workbookPart);
            // Styles from all sources are pooled, so a CellStyle used by two sources is grouped
            // and registered once. Registering per source would hit the duplicate key in the
            // cache.
            this.CreateCellStyle(sources.Where(u => u.DataStyles != null).SelectMany(u => u.DataStyles));

            // 启用共享字符串表时，工作簿需要共享字符串部件
            if (sources.Any(u => u.IsEnableSharedStringTable) && workbookPart.SharedStringTablePart == null)
            {
                // One part serves every source that enables shared strings. Sources that do not
                // enable them write inline strings and never touch it.
                workbookPart.AddNewPart<SharedStringTablePart>().SharedStringTable = new SharedStringTable();
            }

            // A source without Data is skipped entirely, so its sheet is not created or renamed
            // and its merges and heights are not applied.
            foreach (var dataSource in sources.Where(u => u.Data != null))
            {
                var worksheet = this.GetWorksheet(workbookPart, dataSource);
                var sheetData = worksheet.GetFirstChild<SheetData>();

                // 隐藏网格线
                if (dataSource.HideGridLines)
                {
                    if (worksheet.SheetViews == null)
                    {
                        // WorkbookViewId 0 points the new view at the workbook's first view.
                        worksheet.SheetViews = new SheetViews(new SheetView { WorkbookViewId = 0 });
                    }
                    worksheet.SheetViews.GetFirstChild<SheetView>().ShowGridLines = false;
                }

                // Widths are worked out from the DataTable values, not from cells already on the
                // sheet, and are written before any rows.
                this.WriteColumnWidth(worksheet, dataSource.AutoColumnWidth, dataSource.ColumnWidths, dataSource.Data);

                // 模板行为工作表中 RowIndex 所在的行
                Row templateRow = null;
                if (dataSource.CopyTemplateRow)
                {
                    // The template is the existing row whose RowIndex attribute equals the
                    // source's start row. If no such row exists, templateRow stays null and rows
                    // are written as if no template had been requested.
                    templateRow = sheetData.Elements<Row>()
                        .FirstOrDefault(u => u.RowIndex != null && u.RowIndex.Value == dataSource.RowIndex);
                }

                // Heights, groups and merges come after the rows because they look rows up by
                // position among the Row elements now in SheetData.
                this.WriterSheet(sheetData, dataSource, templateRow);
                this.WriterRowHeight(sheetData, dataSource.RowHeights);
                this.WriterGroupStyle(sheetData, dataSource.GroupStyles);
                this.MergeCells(worksheet, dataSource.MergePoints);
            }
        }

        /// <summary>
        /// 获取数据源的工作表
        /// </summary>
        /// <param name="workbookPart">工作簿</param>
        /// <param name="dataSource">数据源</param>
        /// <returns>SheetIndex 所在的工作表，不存在时依次新建 Sheet1、Sheet2、...；SheetName 为其重命名</returns>
        private Worksheet GetWorksheet(WorkbookPart workbookPart, SheetDataSource dataSource)
        {
            var sheets = workbookPart.Workbook.Sheets;
            // SheetIndex is a 1-based position in Sheets. Missing sheets are appended until it
            // exists: a workbook with one sheet and SheetIndex 3 gets Sheet2 and Sheet3. Each new
            // SheetId is the current maximum plus one. SheetIndex must be at least 1, because 0
            // would make ElementAt ask for index -1 and throw.
            while (sheets.Elements<Sheet>().Count() < dataSource.SheetIndex)
            {
                var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                worksheetPart.Worksheet = new Worksheet(new SheetData());
                sheets.AppendChild(new Sheet()
                {
                    Id = workbookPart.GetIdOfPart(worksheetPart),
                    SheetId = sheets.Elements<Sheet>().Select(u => u.SheetId.Value).DefaultIfEmpty(0u).Max() + 1,
                    Name = "Sheet" + (sheets.Elements<Sheet>().Count() + 1)
                });
            }

            // The lookup is by order in Sheets, not by SheetId or name.
            var sheet = sheets.Elements<Sheet>().ElementAt(dataSource.SheetIndex - 1);
            // A null or empty SheetName keeps the sheet's current name.
            if (!string.IsNullOrEmpty(dataSource.SheetName))
            {
                sheet.Name = dataSource.SheetName;
            }
            // Sheet.Id is the relationship id that links the Sheet entry to its worksheet part.
            return ((WorksheetPart)workbookPart.GetPartById(sheet.Id)).Worksheet;
        }

        /// <summary>
        /// 写入工作表
        /// </summary>
        /// <param name="sheetData">工作表对象</param>
        /// <param name="dataSource">数据源</param>
        /// <param name="templateRow">样式模板</param>
        protected virtual void WriterSheet(SheetData sheetData, SheetDataSource dataSource,
            Row templateRow)
        {
            // 读取数据
            var dt = dataSource.Data;
            // Data row i lands on sheet row RowIndex + i, and data column c on sheet column
            // ColumnIndex + c, both 1-based. With RowIndex 5 and ColumnIndex 2, the first value
            // goes to row 5, column 2.
            var rowsLength = dt.Rows.Count;
            var colsLength = dt.Columns.Count;

            // 写入数据
            for (int i = 0; i < rowsLength; i++)
            {
                // 获取数据行索引
                var rowIndex = i + dataSource.RowIndex;

                // 抽取模板行的样式设置
                Cell[] templateCells = null;
                // Only the first data row under a template reuses the template row already in
                // SheetData, so its cells are overwritten in place and the row is not appended
                // again.
                bool isAppendChild = true;
                Row contentRow = null;

                // Every row, not just the first, takes its style indexes from the template cells.
                if (dataSource.CopyTemplateRow && templateRow != null)
                {
                    if (i == 0)
                    {
                        isAppendChild = false;
                        contentRow = templateRow;
                    }
                    // Template cells are matched by their order in the row, not by CellReference.
                    // Sheet column colIndex uses templateCells[colIndex - 1], so with ColumnIndex
                    // 2 the first data column takes the template's second cell.
                    templateCells = templateRow.Elements<Cell>().ToArray();
                }

                // 写入数据
                if (contentRow == null)
                {
                    // New rows are appended after whatever rows SheetData already holds, whatever
                    // their RowIndex values.
                    contentRow = new Row() { RowIndex = (uint)rowIndex };
                }
                // Columns before the start column of a new row are padded with empty cells without a
                // reference; the template row keeps its own cells there. For ColumnIndex 3, two
                // blank cells come before the data.
                for (int c = 1; isAppendChild && c < dataSource.ColumnIndex; c++)
                {
                    contentRow.AppendChild(new Cell());
                }

                for (int c = 0; c < colsLength; c++)
                {
                    var colIndex = c + dataSource.ColumnIndex;

                    // 获取样式对象
                    var dataStyle = GetDataStyle(dataSource.DataStyles, rowIndex, colIndex);
                    uint? cellStyleIndex = null;

                    // 写入标记
                    bool isColumnWrited = false;

                    // 如果存在模板，则替换数据类型
                    if (templateCells != null && templateCells.Length >= colIndex)
                    {
                        // The length check above keeps colIndex - 1 inside the template's cells.
                        // Columns past the template's last cell get no template style.
                        var t = templateCells[colIndex - 1];

                        // A template cell without a style leaves cellStyleIndex null, so
                        // CreateCell falls back to the DataStyle cache.
                        if (t.StyleIndex != null)
                        {
                            cellStyleIndex = t.StyleIndex.Value;
                        }

                        // 如果生成第一行，并且使用模板行的数据
                        if (i == 0)
                        {
                            // The first row's template cells get their value replaced here and
                            // CreateCell is skipped, so DataStyle settings do not affect these
                            // cells.
                            isColumnWrited = true;

                            // 判断是否文本格式为日期或数值类型
                            var isNumberFormat = false;
                            if (cellStyleIndex != null)
                            {
                                // Only the template style's number format decides between a number
                                // and an inline string here. The DataStyle's DataType is not
                                // consulted.
                                isNumberFormat = this.styleSheetWriter.GetIsNumberFormatFromStyleIndex((int)cellStyleIndex.Value);
                            }
                            if (isNumberFormat)
                            {
                                t.DataType = CellValues.Number;
                                t.CellValue = new CellValue()
                                {
                                    Text = dt.Rows[i][c] == null ? null : dt.Rows[i][c].ToString()
                                };
                            }
                            else
                            {
                                // Text goes in as an inline string even when the source enables
                                // the shared string table.
                                t.DataType = CellValues.InlineString;
                                var inlineString = new InlineString();
                                inlineString.AppendChild(new Text()
                                {
                                    Text = dt.Rows[i][c] == null ? null : dt.Rows[i][c].ToString()
                                });
                                t.InlineString = inlineString;
                            }
                        }
                    }

                    // 如果没有覆盖列值，则创建Cell单元格
                    if (!isColumnWrited)
                    {
                        // Cells that no template cell overwrote are built fresh, keeping a
                        // template style index when one was found for this column.
                        var cell = CreateCell(dt.Rows[i][c], rowIndex, colIndex,
                            dataSource.IsEnableSharedStringTable, dataStyle, cellStyleIndex);
                        contentRow.AppendChild(cell);
                    }
                }

                // 将数据行追加到工作表
                if (isAppendChild)
                {
                    // Appending also covers later rows under a template, which are new Row
                    // objects.
                    sheetData.AppendChild(contentRow);
                }
            }
        }

        /// <summary>
        /// 写入列宽
        /// </summary>
        /// <param name="worksheet">worksheet对象</param>
        /// <param name="autoColumnWidth">是否自动列宽</param>
        /// <param name="columnWidths">列宽集合</param>
        /// <param name="data">数据</param>
        protected virtual void WriteColumnWidth(Worksheet worksheet, bool autoColumnWidth,
            IEnumerable<ColumnWidth> columnWidths, DataTable data)
        {
            if (data == null)
            {
                return;
            }

            // Nothing is written unless auto width is on or at least one explicit width is given.
            if (!autoColumnWidth && (columnWidths == null || columnWidths.Count() == 0))
            {
                return;
            }

            // 查找列定义，如果没有，则新建一个
            var columns = worksheet.Elements<Columns>().FirstOrDefault();

            // 如果为自动宽度
            if (autoColumnWidth)
            {
                var autoWidthColumns = GetAutoWidthColumns(data);
                // When no Columns element exists yet, the computed widths are used as they are and
                // columnWidths is ignored. When one already exists, autoWidthColumns is thrown
                // away and only the explicit widths are applied.
                if (columns == null)
                {
                    // The new Columns element goes before SheetData, where the worksheet schema
                    // expects it.
                    worksheet.InsertBefore(autoWidthColumns, worksheet.GetFirstChild<SheetData>());
                    return;
                }
            }


            // 如果为空，则新增
            if (columns == null)
            {
                // One default-width column is made for each DataTable column, at positions 1..N.
                // These positions are not shifted by the source's ColumnIndex.
                columns = new Columns();
                for (uint i = 0; i < data.Columns.Count; i++)
                {
                    // 设置列宽     
                    var column = new Column()
                    {
                        BestFit = true,
                        Min = (i + 1),
                        Max = (i + 1),
                        Width = 8.38,
                    };
                    columns.Append(column);
                }
            }

            // 设置列宽
            var cs = columns.Elements<Column>().ToList();

            // 设置列宽
            if (columnWidths != null)
            {
                foreach (var item in columnWidths)
                {
                    // ColumnIndex is a 1-based position in the Column list, not a Min/Max value.
                    // Entries past the end are ignored. ColumnIndex must be at least 1, because 0
                    // would index -1 and throw.
                    if (cs.Count >= item.ColumnIndex)
                    {
                        // 设置自动宽度和宽度
                        cs[item.ColumnIndex - 1].CustomWidth = true;
                        cs[item.ColumnIndex - 1].Width = item.Width;
                    }
                }
            }

            // 插入节点：新建的列定义放在 sheetData 之前，工作表中已有的保持原位
            if (columns.Parent == null)
            {
                worksheet.InsertBefore(columns, worksheet.GetFirstChild<SheetData>());
            }
        }

        /// <summary>
        /// 写入分组
        /// </summary>
        /// <param name="sheetData">表数据</param>
        /// <param name="groupStyles">组样式</param>
        protected virtual void WriterGroupStyle(SheetData sheetData,
            IEnumerable<GroupStyle> groupStyles)
        {
            // 检查输入
            if (groupStyles == null)
            {
                // Without group styles, the rows keep their existing outline settings.
                return;
            }

            // 获取所有行
            var rows = sheetData.Elements<Row>().ToArray();
            if (rows == null)
            {
                return;
            }

            // 筛选数据
            var groups = groupStyles.Where(u => u.RowIndex > 0 &&
                u.RowIndex <= rows.Length && u.Level > 0).ToList();

            // 按行赋值
            foreach (var group in groups)
            {
                var row = rows[group.RowIndex - 1];
                // OutlineLevel groups the row in the sheet's outline, and Hidden collapses it. The
                // same row can be set more than once, and the last entry wins.
                row.OutlineLevel = group.Level;
                row.Hidden = group.IsHidden;
            }
        }

        /// <summary>
        /// 创建样式
        /// </summary>
        /// <param name="dataStyles"></param>
        protected virtual void CreateCellStyle(IEnumerable<DataStyle> dataStyles)
        {
            if (dataStyles == null)
            {
                // Without styles, the cache stays empty and every cell from CreateCell keeps style
                // 0 unless a template supplies one.
                return;
            }

            // 根据所有的数据源，提取唯一的CellStyle对象
            var styles = dataStyles.Where(u => u != null).ToList();

            // 写入数字格式
            var numberFormatIndexs = new Dictionary<NumberFormat, uint>();
            // A DataStyle without a CellStyle has no number format to add.
            var groupNumberFormats = styles.Where(u => u.CellStyle != null).GroupBy(u => u.CellStyle.NumberFormat);
            uint numberFormatIndex;
            // One numbering format is added per distinct NumberFormat. Grouping makes the keys
            // unique, so the Add below cannot meet a duplicate.
            foreach (var item in groupNumberFormats)
            {
                // 添加数字格式
                numberFormatIndex = this.styleSheetWriter.AppendNumberingFormat(item.Key);
                numberFormatIndexs.Add(item.Key, numberFormatIndex);
            }

            // 根据CellStyle分组，将CellStyle写入工作簿，并记录索引
            var styleGroups = styles.GroupBy(u => u.CellStyle);
            foreach (var group in styleGroups)
            {
                var cellStyle = group.Key;
                if (cellStyle == null)
                {
                    // Skipped, so the styles in later groups are still registered.
                    continue;
                }

                // 判断是否存在数字格式
                uint? cellNumberFormatIndex = null;
                // Only the group's first DataStyle decides whether the number format is attached.
                // If that one is a String style, a Number style sharing the same CellStyle gets a
                // format without it.
                if (group.First().DataType == CellDataType.Number)
                {
                    uint index = 0;
                    // If no format was found, index stays 0 and that value is passed on.
                    numberFormatIndexs.TryGetValue(cellStyle.NumberFormat, out index);
                    cellNumberFormatIndex = index;
                }

                // 添加单元格样式
                var cellFormatIndex = this.styleSheetWriter.AppendCellFormat(cellStyle, cellNumberFormatIndex);

                // 记录索引
                this._cellStyleIndexs.Add(cellStyle, cellFormatIndex);
            }
        }

        /// <summary>
        /// 写行高度
        /// </summary>
        /// <param name="sheetData"></param>
        /// <param name="rowHeights"></param>
        protected virtual void WriterRowHeight(SheetData sheetData, IEnumerable<RowHeight> rowHeights)
        {
            if (sheetData == null || rowHeights == null)
            {
                // No heights means the rows keep their current heights.
                return;
            }

            // 获取所有的行
            var rows = sheetData.Elements<Row>().ToList();

            // 如果存在缺省值
            if (rowHeights.Any(u => u.RowIndex == 0))
            {
                // RowIndex 0 is a default applied to every row now in SheetData, template rows
                // included. If several defaults exist, the first one wins.
                var defaultRowHeight = rowHeights.FirstOrDefault(u => u.RowIndex == 0);

                foreach (var row in rows)
                {
                    row.CustomHeight = true;
                    row.Height = defaultRowHeight.Height;
                }
            }

            // Specific heights come after the default, so they override it. For example, a default
            // of 20 and an entry for row 2 with 30 leave row 2 at 30 and the others at 20.
            foreach (var item in rowHeights)
            {
                // RowIndex is a 1-based position in SheetData, and entries past the last row are
                // ignored. A negative RowIndex passes this check and makes the indexer throw.
                if (rows.Count >= item.RowIndex && item.RowIndex != 0)
                {
                    rows[item.RowIndex - 1].CustomHeight = true;
                    rows[item.RowIndex - 1].Height = item.Height;
                }
            }
        }

        /// <summary>
        /// 获取应用的样式
        /// </summary>
        /// <param name="dataStyles"></param>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        protected DataStyle GetDataStyle(IEnumerable<DataStyle> dataStyles, int rowIndex, int columnIndex)
        {
            // The lookup uses sheet coordinates, offsets included. The first match wins at each
            // level, in this order: exact cell, whole row (ColumnIndex 0 or below), whole column
            // (RowIndex 0 or below), then global. For cell (3,2) with a row-3 style and a column-2
            // style, the row style is used.
            DataStyle dataStyle = null;

            // 获取单元格样式
            if (dataStyles != null)
            {
                // 查找对应的单元格样式
                dataStyle = dataStyles.FirstOrDefault(u => u.RowIndex == rowIndex && u.ColumnIndex == columnIndex);

                // 如果不存在单元格样式，则查找当前行的样式
                if (dataStyle == null)
                {
                    dataStyle = dataStyles.FirstOrDefault(u => u.RowIndex == rowIndex && u.ColumnIndex <= 0);

                    // 如果不存在当前行的样式，则查找当前列的样式
                    if (dataStyle == null)
                    {
                        dataStyle = dataStyles.FirstOrDefault(u => u.RowIndex <= 0 && u.ColumnIndex == columnIndex);

                        // 查店是否有全局样式
                        if (dataStyle == null)
                        {
                            dataStyle = dataStyles.FirstOrDefault(u => u.RowIndex <= 0
                                && u.ColumnIndex <= 0);
                        }
                    }
                }
            }

            return dataStyle;
        }

        /// <summary>
        /// 创建单元格
        /// </summary>
        /// <param name="value"></param>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <param name="isEnableSharedStringTable"></param>
        /// <param name="dataStyle"></param>
        /// <param name="cellStyleIndex"></param>
        /// <returns></returns>
        protected Cell CreateCell(object value, int rowIndex, int columnIndex,
            bool isEnableSharedStringTable, DataStyle dataStyle, uint? cellStyleIndex)
        {
            if (dataStyle == null)
            {
                // The shared default fills in for cells with no matching DataStyle.
                dataStyle = DataStyle.Default;
            }
            // A template style index decides the type below without changing the DataStyle,
            // which is shared by other cells and, for DataStyle.Default, by every writer.
            var dataType = dataStyle.DataType;

            // 创建单元格
            var cell = new Cell();
            // The reference comes from the 1-based row and column already offset by the source's
            // start position.
            cell.CellReference = ExcelTools.GetCellName(rowIndex, columnIndex);

            // 看是否有其它单元格样式的，如果
            if (cellStyleIndex == null)
            {
                uint index = 0;
                // Without a template style, the index comes from the cache filled by
                // CreateCellStyle. Uncached or missing styles leave StyleIndex unset, which means
                // style 0.
                if (dataStyle.CellStyle != null && this._cellStyleIndexs.TryGetValue(dataStyle.CellStyle, out index))
                {
                    cell.StyleIndex = index;
                }
            }
            else
            {
                // 如果模板样式存在，则强制替换<cell>标签的s属性
                cell.StyleIndex = cellStyleIndex.Value;

                // 判断使用的是数值型或日期型，还是字符串型
                var isNumberFormat = this.styleSheetWriter.GetIsNumberFormatFromStyleIndex((int)cellStyleIndex.Value);
                // A template style's number format overrides the DataStyle type: a number format
                // gives Number, and anything else gives String, so Date is never chosen on this
                // path.
                if (isNumberFormat)
                {
                    dataType = CellDataType.Number;
                }
                else
                {
                    dataType = CellDataType.String;
                }
            }

            // 判断如果那个值为null，则不创建值节点
            if (value == null)
            {
                // Only a real null returns a cell without a value. DBNull.Value from an empty
                // DataRow field goes on to the switch.
                return cell;
            }

            // 写入数据
            switch (dataType)
            {
                // The value's ToString text is stored as the number.
                case CellDataType.Number:
                    // 创建指明数据类型的单元格
                    cell.DataType = CellValues.Number;
                    cell.AppendChild(new CellValue()
                    {
                        Text = value == null ? null : value.ToString()
                    });
                    break;
                case CellDataType.Date:
                    cell.DataType = CellValues.Date;
                    // A date-typed cell holds ISO 8601 text, which the reader turns back into a date.
                    string dateValue = value is DateTime ? ((DateTime)value).ToString("s", CultureInfo.InvariantCulture) : null;
                    cell.AppendChild(new CellValue()
                    {
                        Text = dateValue
                    });
                    break;
                case CellDataType.String:
                default:
                    // Shared strings need the part that WriteData adds. A subclass calling this on
                    // another document would need that part too.
                    if (isEnableSharedStringTable)
                    {
                        // 创建共享模板
                        var workBook = _document.WorkbookPart;
                        // Throws if the workbook has no SharedStringTablePart. WriteData adds one
                        // when a source enables shared strings.
                        var sharedString = workBook.SharedStringTablePart.SharedStringTable;

                        // 查询单元格是否已经在模板中存在
                        var valueStr = value == null ? null : value.ToString();

                        // Any is used as a search loop: valueIndex counts the items before the
                        // first match and stops there. With items "a","b" and value "b" it ends at
                        // 1. Without a match it equals the item count, which is exactly where
                        // GenerateSharedStringTable appends the new item. For "c" that is 2.
                        uint valueIndex = 0;
                        bool isExist = false;

                        // 查询是否存在值
                        sharedString.Any((u) =>
                        {
                            // InnerText joins all text in the item, so a rich-text item matches on
                            // its combined text.
                            isExist = u.InnerText == valueStr;
                            if (!isExist)
                            {
                                valueIndex++;
                            }
                            return isExist;
                        });

                        // 如果不存在，创建新节点
                        if (!isExist)
                        {
                            GenerateSharedStringTable(sharedString, valueStr);
                        }

                        // Both counts are set to the number of items in the table.
                        var itemCount = (uint)sharedString.Elements<SharedStringItem>().Count();
                        sharedString.Count = itemCount;

                        sharedString.UniqueCount = itemCount;

                        // 创建指明数据类型和索引的单元格
                        cell.DataType = CellValues.SharedString;
                        // The cell stores the item's zero-based position as text.
                        cell.Append(new CellValue()
                        {
                            Text = valueIndex.ToString()
                        });
                    }
                    else
                    {
                        // Without shared strings, the text is stored inside the cell itself.
                        cell.DataType = CellValues.InlineString;
                        var inlineString = new InlineString();
                        inlineString.AppendChild(new Text()
                        {
                            Text = value == null ? null : value.ToString()
                        });
                        cell.AppendChild(inlineString);
                    }
                    break;
            }

            return cell;
        }

        /// <summary>
        /// 合并单元格
        /// </summary>
        /// <param name="worksheet"></param>
        /// <param name="mergePoints"></param>
        protected void MergeCells(Worksheet worksheet, IEnumerable<MergePoint> mergePoints)
        {
            // 输入检查
            if (worksheet == null || mergePoints == null)
            {
                // Nothing is merged when either argument is null.
                return;
            }

            // 查找是否存在合并对象，如果不存在，则重新创建
            MergeCells mergeCells = null;
            if (worksheet.Elements<MergeCells>().Count() > 0)
            {
                // An existing MergeCells element is reused, so new ranges are added after those
                // already in the sheet.
                mergeCells = worksheet.Elements<MergeCells>().First();
            }
            else
            {
                mergeCells = new MergeCells();
            }

            // 写入每一个合并单元格
            MergeCell mergeCell;
            foreach (var mergePoint in mergePoints)
            {
                // The range is the two names joined by a colon, such as A1:C1. The names are used
                // as given.
                mergeCell = new MergeCell()
                {
                    Reference = new StringValue(mergePoint.BeginCellName + ':' + mergePoint.EndCellName)
                };
                mergeCells.Append(mergeCell);
            }

            // 添加合并单元格节点
            if (mergeCells.Parent == null && worksheet.Elements<SheetData>().Count() > 0)
            {
                // A new element is inserted right after SheetData; a reused MergeCells stays where
                // it is. Without SheetData, a new MergeCells is never attached.
                worksheet.InsertAfter(mergeCells, worksheet.Elements<SheetData>().First());
            }
        }

        /// <summary>
        /// 获取自动宽度的columns
        /// </summary>
        /// <param name="dataTable">数据集</param>
        /// <returns></returns>
        protected Columns GetAutoWidthColumns(DataTable dataTable)
        {
            // 创建宽度
            // 读取每一列的最大宽度
            var columnWidths = GetMaxCharacterWidth(dataTable);
            // Each DataTable column gets one Column, at position DataTable index + 1, not shifted
            // by ColumnIndex.
            var columns = new Columns();

            // 计算每一个字符的宽度
            double maximumDigitWidth = 7;

            // 写入每一列的宽度
            foreach (var item in columnWidths)
            {
                // 计算每个列的实际宽度
                double width = Math.Truncate((item.Item2 * maximumDigitWidth + 5) / maximumDigitWidth * 256) / 256;
                // The width comes from the character count with a 7-pixel digit, cut to 1/256 and
                // padded by 3. For 10 characters: (10*7+5)/7*256 = 2742.86, truncated to 2742,
                // /256 = 10.7109, +3 = 13.7109. An empty column gives 3.71 and is raised to the
                // 8.38 floor. Widths over 100 are capped.
                width = width + 3;

                // 判断是否超宽
                if (width < 8.38)
                {
                    width = 8.38;
                }
                if (width > 100)
                {
                    width = 100;
                }

                // 写入列宽
                var column = new Column()
                {
                    BestFit = true,
                    Min = (uint)(item.Item1 + 1),
                    Max = (uint)(item.Item1 + 1),
                    CustomWidth = true,
                    Width = width
                };
                columns.Append(column);
            }

            return columns;
        }

        /// <summary>
        /// 获取最大字符宽度
        /// </summary>
        /// <param name="dataTable"></param>
        /// <returns></returns>
        private List<Tuple<int, int>> GetMaxCharacterWidth(DataTable dataTable)
        {
            var widths = new List<Tuple<int, int>>();
            // Each tuple holds the zero-based column index and that column's longest value length.
            for (int c = 0; c < dataTable.Columns.Count; c++)
            {
                int maxLength = 0;
                for (int r = 0; r < dataTable.Rows.Count; r++)
                {
                    // 获取数据
                    var obj = dataTable.Rows[r][c];

                    // DBNull.Value is not null, but its text is empty, so it adds nothing to the
                    // width.
                    if (obj != null)
                    {
                        var str = obj.ToString();
                        // Chinese characters count twice because they display about twice as wide:
                        // "ab中" counts as 3 + 1 = 4.
                        var length = str.Length + GetChineseNum(str);
                        if (length > maxLength)
                        {
                            maxLength = length;
                        }
                    }
                }

                // 记录列宽
                widths.Add(new Tuple<int, int>(c, maxLength));
            }

            return widths;
        }

        /// <summary>
        /// 获取中文字符的个数
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private int GetChineseNum(string str)
        {
            int num = 0;

            // 检查是否是中文
            for (int i = 0; i < str.Length; i++)
            {
                // Only the range U+4E00 to U+9FA5 of CJK ideographs is counted. Full-width
                // punctuation and other wide characters count once.
                if (str[i] >= 0x4e00 && str[i] <= 0x9fa5)
                {
                    num++;
                }
            }

            return num;
        }

        /// <summary>
        /// 生成共享字符串
        /// </summary>
        /// <param name="sharedStringTable"></param>
        /// <param name="value"></param>
        private void GenerateSharedStringTable(SharedStringTable sharedStringTable, string value)
        {
            // The item is appended at the end of the table, so its index equals the earlier item
            // count. CreateCell relies on this for the index it writes.
            var sharedStringItem = new SharedStringItem();

            // 写入到共享字符串
            sharedStringItem.Append(new Text()
            {
                Text = value
            });

            // 添加新的元素到节点
            sharedStringTable.Append(sharedStringItem);
        }
    }
}
