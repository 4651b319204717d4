/*
 * Reads every worksheet of a spreadsheet package into a DataSet, with one DataTable per worksheet
 * named after its sheet. GetData walks the workbook's sheet list, resolves each sheet to its
 * worksheet part, and turns each row element into one DataRow. It widens the table's columns as
 * cells further to the right appear. Each cell's value comes from the virtual GetCellValue, which
 * resolves shared-string indexes against the workbook's string table, converts date-typed values,
 * reads inline strings and returns anything else as its raw text.
 */
namespace Lorrolor.Office.Excel
{
    using System;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.IO;
    using DocumentFormat.OpenXml.Spreadsheet;
    using DocumentFormat.OpenXml.Packaging;
    using System.Text.RegularExpressions;

    /// <summary>
    /// The DocumentGenerator base supplies the _document field that GetData reads; both
    /// constructors pass false as the base's second argument.
    /// </summary>
    public class DefaultReader : DocumentGenerator, IExcelReader
    {
        /// <summary>
        /// 工作表的最大列数（XFD 列）。
        /// </summary>
        private const int MaxColumnCount = 16384;

        /// <summary>
        /// 初始化 DefaultReader 的新实例。
        /// </summary>
        /// <param name="filePath">Excel 文件路径。</param>
        public DefaultReader(string filePath)
            : base(filePath, false)
        {
        }

        /// <summary>
        /// 初始化 DefaultReader 的新实例。
        /// </summary>
        /// <param name="stream">Excel 文件的流。</param>
        public DefaultReader(Stream stream)
            : base(stream, false)
        {
        }

        /// <summary>
        /// 获取 Excel 的数据。
        /// </summary>
        /// <returns>Excel 文件所有工作表的数据。</returns>
        public DataSet GetData()
        {
            // With no open document the result is null rather than an empty DataSet, so callers
            // must check for both.
            if (_document == null)
            {
                return null;
            }

            // Stays null unless the workbook's sheet list is reached.
            DataSet dataSet = null;
            // Any failure, such as a bad part id or a shared-string index out of range, is passed
            // on to the caller, so a partly filled set is never returned.
            try
            {
                var workbookPart = _document.WorkbookPart;

                var sheets = workbookPart.Workbook.Descendants<Sheet>();
                if (sheets != null)
                {
                    dataSet = new DataSet();

                    foreach (var sheet in sheets)
                    {
                        // The table is built before the part is checked, so a skipped sheet's
                        // table is simply dropped and never added to the set.
                        var dataTable = new DataTable();
                        dataTable.TableName = sheet.Name;

                        // A chart sheet has no cells and gets no table.
                        var worksheetPart = workbookPart.GetPartById(sheet.Id) as WorksheetPart;
                        if (worksheetPart == null)
                        {
                            continue;
                        }
                        // First() throws when a worksheet has no SheetData, which stops the read.
                        var sheetData = worksheetPart.Worksheet.Elements<SheetData>().First();
                        // Each Row element becomes exactly one DataRow in document order, whatever
                        // its row number, so gaps in the sheet's row numbers are closed up: rows
                        // 1, 2 and 5 give three table rows.
                        var rows = sheetData.Elements<Row>().ToList();
                        rows.ForEach(row =>
                        {
                            // The cell count is used as the column count below, which is only a
                            // lower bound when a row skips cells.
                            Cell[] cells = row.Descendants<Cell>().ToArray();

                            // Add columns.
                            if (cells.Length > 0)
                            {
                                // 总列数小于最大 Cell 的列数，则补足
                                while (dataTable.Columns.Count < cells.Length)
                                {
                                    // Columns are added without names, so DataTable gives them its
                                    // default names Column1, Column2 and so on; they are never
                                    // removed, so the table ends as wide as its widest row.
                                    var dataColumn = new DataColumn();
                                    dataTable.Columns.Add(dataColumn);
                                }

                                // The regex strips the digits from a reference such as "AB12",
                                // leaving "AB" to be mapped to a column number; the mapped value
                                // is treated as 1-based below, where one is subtracted from it.
                                int maxCellColumnIndex = cells.Max(c => ExcelTools.GetCellColumnIndex(c.CellReference == null ? string.Empty : Regex.Replace(c.CellReference.Value, @"[\d]", "")));
                                // Caps the widening at the sheet's last column so a malformed
                                // reference cannot grow the table without bound.
                                maxCellColumnIndex = Math.Min(maxCellColumnIndex, MaxColumnCount);
                                while (dataTable.Columns.Count < maxCellColumnIndex)
                                {
                                    var dataColumn = new DataColumn();
                                    dataTable.Columns.Add(dataColumn);
                                }
                            }

                            var dataRow = dataTable.NewRow();
                            for (int i = 0; i < cells.Length; i++)
                            {
                                if (cells[i].CellReference == null)
                                {
                                    // Without a reference, a cell is placed by its position among
                                    // the row's cells.
                                    dataRow[i] = GetCellValue(cells[i], workbookPart.SharedStringTablePart);
                                }
                                else
                                {
                                    int cellColumnIndex = ExcelTools.GetCellColumnIndex(cells[i].CellReference == null ? string.Empty : Regex.Replace(cells[i].CellReference.Value, @"[\d]", ""));
                                    // With a reference, a cell lands in its own column, so a row
                                    // holding only A1 and C1 fills columns 0 and 2 and leaves
                                    // column 1 as DBNull.
                                    dataRow[cellColumnIndex - 1] = GetCellValue(cells[i], workbookPart.SharedStringTablePart);
                                }
                            }

                            dataTable.Rows.Add(dataRow);
                        });

                        dataSet.Tables.Add(dataTable);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return dataSet;
        }

        /// <summary>
        /// 获取当前 Excel 对应的单元格的值。
        /// </summary>
        /// <param name="cell">单元格</param>
        /// <param name="stringTablePart">Excel 文件的字符串表。</param>
        /// <returns>变量的值。</returns>
        protected virtual object GetCellValue(Cell cell, SharedStringTablePart stringTablePart)
        {
            // A cell with neither a value nor an inline string returns null.
            if (cell == null || (cell.CellValue == null && cell.InlineString == null))
            {
                return null;
            }

            // The cell's stored text; for shared strings this is an index into the string table,
            // not the value itself.
            object inputValue = cell.CellValue == null ? null : cell.CellValue.InnerText;

            // Cells with no data type, numbers among them, return their stored text unconverted.
            if (cell.DataType != null)
            {
                if (cell.DataType == CellValues.SharedString)
                {
                    // 当前单元格的数据类型：共享名称（字符串）
                    // 获取单元格的索引（按枚举顺序排序的单元格值）

                    int sharedValueIndex;
                    if (int.TryParse(inputValue.ToString(), out sharedValueIndex))
                    {
                        // InnerText joins all text beneath the shared item, so rich-text runs come
                        // back as one plain string; a stored "3" selects the fourth item.
                        inputValue = stringTablePart.SharedStringTable.ChildElements[sharedValueIndex].InnerText;
                    }
                }
                else if (cell.DataType == CellValues.Date)
                {
                    // 当前单元格的数据类型：日期
                    double oaDate;
                    DateTime date;
                    // Parses with the current culture; a serial of 1.5 becomes noon on the day
                    // after the OLE Automation epoch of 30 December 1899.
                    if (double.TryParse(inputValue.ToString(), out oaDate))
                    {
                        // Values typed as Date are read as OLE Automation serial numbers or as
                        // ISO 8601 text. Text that does not parse stays raw.
                        inputValue = DateTime.FromOADate(oaDate);
                    }
                    else if (DateTime.TryParse(inputValue.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
                    {
                        // RoundtripKind keeps the offset kind of the text, so a trailing Z yields
                        // a Utc value.
                        inputValue = date;
                    }
                }
                else if (cell.DataType == CellValues.InlineString)
                {
                    // Only an InlineString that is the cell's first child, holding a Text as its
                    // own first child, is read; any other shape keeps the value from CellValue,
                    // which is null for a purely inline cell.
                    var inlineString = cell.FirstChild as InlineString;
                    if (inlineString != null)
                    {
                        Text t = inlineString.FirstChild as Text;
                        if (t != null)
                        {
                            inputValue = t.Text;
                        }
                    }
                }
            }

            return inputValue;
        }
    }
}
