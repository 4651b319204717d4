/*
 * Checks ExcelHelper.WriterExcel and DefaultWriter by opening what they produce with the Open XML
 * SDK. Each document must pass OpenXmlValidator and carry the widths, merges, grid-line setting,
 * number formats and template styles that were asked for. Table and NumberStyle build the sources,
 * and the first test also reads its output back through ReadExcel to check sheet names. The
 * aliases pick the library's CellStyle and NumberFormat over the SDK types of the same name.
 */
using System.Data;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Validation;
using Lorrolor.Office.Excel;
using Xunit;
using CellStyle = Lorrolor.Office.Excel.CellStyle;
using NumberFormat = Lorrolor.Office.Excel.NumberFormat;

namespace Lorrolor.Tests
{
    /// <summary>
    /// Every cell that CreateCell writes stops at the hidden string (stubs/ResourceLookup.cs), so
    /// these sources have columns but no rows, except the template row, whose cells are reused.
    /// </summary>
    public class ExcelWriterTests
    {
        /// <summary>
        /// Columns are added with the default string type and the table gets no rows.
        /// </summary>
        static DataTable Table(params string[] columns)
        {
            var table = new DataTable();
            foreach (var column in columns)
            {
                table.Columns.Add(column);
            }
            return table;
        }

        static DataStyle NumberStyle(NumberFormat format)
        {
            // The position and data type are fixed, so styles built here differ only in their
            // NumberFormat.
            return new DataStyle { RowIndex = 0, ColumnIndex = 2, DataType = CellDataType.Number, CellStyle = new CellStyle { NumberFormat = format } };
        }

        static void AssertValid(SpreadsheetDocument document)
        {
            // Each error is turned into its XPath and description, so a failing Assert.Empty shows
            // where in the document it is invalid.
            var errors = new OpenXmlValidator().Validate(document).Select(e => e.Path.XPath + ": " + e.Description);
            Assert.Empty(errors);
        }

        [Fact]
        public void WriterExcelSavesEachSourceToItsSheetWithItsLayout()
        {
            var funds = new SheetDataSource(1, 1, 1, Table("Name", "Amount"))
            {
                SheetName = "Funds",
                DataStyles = new[] { NumberStyle(NumberFormat.Default) },
                MergePoints = new[] { new MergePoint("A1", "B1") },
                ColumnWidths = new[] { new ColumnWidth(2, 30) },
                RowHeights = new[] { new RowHeight(0, 20) },
                GroupStyles = new[] { new GroupStyle { RowIndex = 1, Level = 1 } },
                HideGridLines = true,
                IsEnableSharedStringTable = true
            };
            // books sets no SheetName, and the read-back below expects its sheet to be called
            // Sheet2.
            var books = new SheetDataSource(2, 1, 1, Table("Code")) { AutoColumnWidth = true };

            // Given only sources, WriterExcel returns a stream. The test reads that stream twice:
            // through the SDK, then through ReadExcel after rewinding.
            using (var stream = ExcelHelper.WriterExcel(new[] { funds, books }))
            {
                using (var document = SpreadsheetDocument.Open(stream, false))
                {
                    AssertValid(document);
                    Assert.NotNull(document.WorkbookPart.SharedStringTablePart);
                    var worksheet = document.WorkbookPart.WorksheetParts.First().Worksheet;
                    // HideGridLines is expected as ShowGridLines false on the first sheet view.
                    Assert.False(worksheet.SheetViews.GetFirstChild<SheetView>().ShowGridLines.Value);
                    // The test expects width 30 on the second Column element written for
                    // ColumnWidth(2, 30).
                    Assert.Equal(30, worksheet.GetFirstChild<Columns>().Elements<Column>().ElementAt(1).Width.Value);
                    // MergePoint("A1", "B1") is expected as the single range A1:B1.
                    Assert.Equal("A1:B1", worksheet.GetFirstChild<MergeCells>().GetFirstChild<MergeCell>().Reference.Value);
                }
                // Reading through the SDK moved the position, so it is reset before ReadExcel
                // reads the same stream.
                stream.Position = 0;

                var tables = ExcelHelper.ReadExcel(stream).Tables.Cast<DataTable>();
                Assert.Equal(new[] { "Funds", "Sheet2" }, tables.Select(t => t.TableName));
            }
        }

        [Fact]
        public void NumberFormatsTakeCustomIdsAndTheNegativeKeepsThePositiveDecimals()
        {
            using (var writer = new DefaultWriter())
            {
                // The three styles are one with no CellStyle and two number formats. The
                // stylesheet below shows how each of them is stored.
                writer.WriteData(new[]
                {
                    new SheetDataSource(1, 1, 1, Table("A", "B"))
                    {
                        DataStyles = new[]
                        {
                            new DataStyle { CellStyle = null },
                            NumberStyle(new NumberFormat { IsThreeComma = true, DigitsCount = 2, IsNegativeRed = true }),
                            NumberStyle(new NumberFormat { DigitsCount = 1 })
                        }
                    }
                });

                // The bytes are copied into a fresh MemoryStream that opens at position 0. The
                // cast requires GetStream to return a MemoryStream.
                using (var document = SpreadsheetDocument.Open(new MemoryStream(((MemoryStream)writer.GetStream()).ToArray()), false))
                {
                    var stylesheet = document.WorkbookPart.WorkbookStylesPart.Stylesheet;
                    var formats = stylesheet.NumberingFormats.Elements<NumberingFormat>();
                    // With thousands separators and 2 digits, the positive part is #,0.00 and the
                    // negative is red and bracketed. With 1 digit and no separator, the positive
                    // part is 0.0 while the negative still uses #,##0.0 in brackets with one
                    // decimal.
                    Assert.Equal(new[] { @"#,0.00;[Red]\(#,##0.00\)", @"0.0;\(#,##0.0\)" }, formats.Select(u => u.FormatCode.Value));
                    // Custom formats are numbered from 164, the first id the spreadsheet format
                    // leaves for custom formats, in the order they appear.
                    Assert.Equal(new uint[] { 164, 165 }, formats.Select(u => u.NumberFormatId.Value));
                    // The first cell format keeps format id 0, and each number style gets its own
                    // cell format pointing at its custom id.
                    Assert.Equal(new uint[] { 0, 164, 165 }, stylesheet.CellFormats.Elements<CellFormat>().Select(u => u.NumberFormatId.Value));
                }
            }
        }

        [Fact]
        public void TemplateRowCarriesItsStylesToTheData()
        {
            // Each run gets its own temporary folder, and finally deletes it even when an
            // assertion fails.
            var folder = Directory.CreateTempSubdirectory().FullName;
            try
            {
                var template = Path.Combine(folder, "template.xlsx");
                var output = Path.Combine(folder, "output.xlsx");
                CreateTemplate(template);
                var data = Table("Name", "Amount");
                data.Rows.Add("abc", "12.5");

                ExcelHelper.WriterExcel(new[]
                {
                    new SheetDataSource(1, 2, 1, data)
                    {
                        // CopyTemplateRow makes the data cells reuse the cells of the template's
                        // styled row 2.
                        CopyTemplateRow = true,
                        ColumnWidths = new[] { new ColumnWidth(1, 25) },
                        MergePoints = new[] { new MergePoint("A3", "B3") }
                    }
                }, template, output);

                using (var document = SpreadsheetDocument.Open(output, false))
                {
                    AssertValid(document);
                    var worksheet = document.WorkbookPart.WorksheetParts.Single().Worksheet;
                    var cells = worksheet.GetFirstChild<SheetData>().Elements<Row>().ElementAt(1).Elements<Cell>().ToArray();
                    // The written row carries the template's style indexes 1 and 2 in column
                    // order.
                    Assert.Equal(new uint[] { 1, 2 }, cells.Select(c => c.StyleIndex.Value));
                    // The single Columns element now gives the first column width 25 instead of
                    // the template's 10.
                    Assert.Equal(25, worksheet.Elements<Columns>().Single().GetFirstChild<Column>().Width.Value);
                    // The two merges are the template's A1:B1 and the added A3:B3.
                    Assert.Equal(2, worksheet.Elements<MergeCells>().Single().Elements<MergeCell>().Count());
                }
                // The sheet keeps the template's name. Rows[1] is the second sheet row, so the
                // data is read back from the template row beneath the title.
                var table = ExcelHelper.ReadExcel(output).Tables["Report"];
                Assert.Equal(new object[] { "abc", "12.5" }, table.Rows[1].ItemArray);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// A sheet "Report" with a title in row 1 merged across two columns, column definitions,
        /// and a template row 2 whose second cell has a number format.
        /// </summary>
        static void CreateTemplate(string path)
        {
            using (var document = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
            {
                var workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new Workbook(new Sheets());
                // The stylesheet has the lists that CellFormats refer to, so style indexes 0 to 2
                // are valid. Only cell format 2 carries a number format.
                workbookPart.AddNewPart<WorkbookStylesPart>().Stylesheet = new Stylesheet(
                    new Fonts(new Font()),
                    new Fills(new Fill(new PatternFill { PatternType = PatternValues.None })),
                    new Borders(new Border()),
                    new CellStyleFormats(new CellFormat()),
                    new CellFormats(
                        new CellFormat(),
                        new CellFormat { FontId = 0 },
                        new CellFormat { NumberFormatId = 4, ApplyNumberFormat = true }));
                var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                worksheetPart.Worksheet = new Worksheet(
                    new Columns(new Column { Min = 1, Max = 2, Width = 10, CustomWidth = true }),
                    new SheetData(
                        new Row(new Cell { CellReference = "A1", DataType = CellValues.InlineString, InlineString = new InlineString(new Text("Title")) }) { RowIndex = 1 },
                        new Row(new Cell { CellReference = "A2", StyleIndex = 1 }, new Cell { CellReference = "B2", StyleIndex = 2 }) { RowIndex = 2 }),
                    new MergeCells(new MergeCell { Reference = "A1:B1" }));
                workbookPart.Workbook.Sheets.AppendChild(new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = 1, Name = "Report" });
            }
        }
    }
}
