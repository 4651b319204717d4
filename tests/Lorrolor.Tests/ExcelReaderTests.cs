/*
 * Builds small workbooks in memory with the Open XML SDK and checks what ExcelHelper.ReadExcel
 * makes of them. It expects one DataTable per worksheet, named after its sheet, with every kind of
 * cell read as text and gaps filled with DBNull. A stream that is no workbook gives null, while a
 * shared-string index past the table throws.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Lorrolor.Office.Excel;
using Xunit;

namespace Lorrolor.Tests
{
    public class ExcelReaderTests
    {
        /// <summary>
        /// A chart sheet, which has no cells, then the sheet "Funds" with these rows and a shared
        /// string table of one item.
        /// </summary>
        static MemoryStream Workbook(params Row[] rows)
        {
            var stream = new MemoryStream();
            // The using block has to end before the stream is rewound, because disposing the
            // document writes the package into the stream.
            using (var document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                var workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new Workbook(new Sheets());
                workbookPart.AddNewPart<SharedStringTablePart>().SharedStringTable =
                    new SharedStringTable(new SharedStringItem(new Text("shared")));
                // The chart sheet comes first, so the test shows that a sheet with no cells gets
                // no table and does not shift the worksheet after it.
                var chartsheetPart = workbookPart.AddNewPart<ChartsheetPart>();
                chartsheetPart.Chartsheet = new Chartsheet();
                workbookPart.Workbook.Sheets.AppendChild(new Sheet { Id = workbookPart.GetIdOfPart(chartsheetPart), SheetId = 1, Name = "Chart" });
                var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                worksheetPart.Worksheet = new Worksheet(new SheetData(rows));
                workbookPart.Workbook.Sheets.AppendChild(new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = 2, Name = "Funds" });
            }
            stream.Position = 0;
            return stream;
        }

        [Fact]
        public void ReadExcelGivesATablePerWorksheetWithEveryKindOfCell()
        {
            // Row 1 holds one cell of each kind: shared string index 0, inline string, plain
            // number, a date as a serial number and a date as ISO text.
            var data = ExcelHelper.ReadExcel(Workbook(
                new Row(
                    new Cell { CellReference = "A1", DataType = CellValues.SharedString, CellValue = new CellValue("0") },
                    new Cell { CellReference = "B1", DataType = CellValues.InlineString, InlineString = new InlineString(new Text("inline")) },
                    new Cell { CellReference = "C1", CellValue = new CellValue("12.5") },
                    new Cell { CellReference = "D1", DataType = CellValues.Date, CellValue = new CellValue("45292") },
                    new Cell { CellReference = "E1", DataType = CellValues.Date, CellValue = new CellValue("2024-01-02T00:00:00") }) { RowIndex = 1 },
                new Row(new Cell { CellReference = "C2", CellValue = new CellValue("7") }) { RowIndex = 2 }));

            // Assert.Single proves the chart sheet gave no table.
            var table = Assert.Single(data.Tables.Cast<DataTable>());
            Assert.Equal("Funds", table.TableName);
            Assert.Equal(2, table.Rows.Count);
            // The number stays the text 12.5. Serial 45292 is expected to read as 1 January 2024,
            // and both dates come back as text in the table's culture.
            Assert.Equal(new object[] { "shared", "inline", "12.5", Convert.ToString(new DateTime(2024, 1, 1), table.Locale), Convert.ToString(new DateTime(2024, 1, 2), table.Locale) }, table.Rows[0].ItemArray);
            // Row 2 has only C2, yet "7" lands in the third column, so cells are placed by their
            // reference and not by their position in the row.
            Assert.Equal(new object[] { DBNull.Value, DBNull.Value, "7", DBNull.Value, DBNull.Value }, table.Rows[1].ItemArray);
        }

        [Fact]
        public void StreamThatIsNoWorkbookGivesNullAndABrokenSheetThrows()
        {
            // Bytes that are no package give null rather than an exception.
            Assert.Null(ExcelHelper.ReadExcel(new MemoryStream(Encoding.ASCII.GetBytes("no workbook"))));
            // Index 1 points past the one-item shared string table. The test expects the resulting
            // exception to leave ReadExcel unhandled.
            var sharedStringPastTheTable = new Cell { CellReference = "A1", DataType = CellValues.SharedString, CellValue = new CellValue("1") };
            Assert.Throws<ArgumentOutOfRangeException>(() => ExcelHelper.ReadExcel(Workbook(new Row(sharedStringPastTheTable))));
        }
    }
}
