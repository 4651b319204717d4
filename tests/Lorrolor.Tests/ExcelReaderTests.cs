using System;
using System.Data;
using System.IO;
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
        [Fact]
        public void ReadExcelGivesATablePerSheetWithEveryKindOfCell()
        {
            var stream = new MemoryStream();
            using (var document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                var workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new Workbook(new Sheets());
                workbookPart.AddNewPart<SharedStringTablePart>().SharedStringTable =
                    new SharedStringTable(new SharedStringItem(new Text("shared")));
                var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                worksheetPart.Worksheet = new Worksheet(new SheetData(
                    new Row(
                        new Cell { CellReference = "A1", DataType = CellValues.SharedString, CellValue = new CellValue("0") },
                        new Cell { CellReference = "B1", DataType = CellValues.InlineString, InlineString = new InlineString(new Text("inline")) },
                        new Cell { CellReference = "C1", CellValue = new CellValue("12.5") },
                        new Cell { CellReference = "D1", DataType = CellValues.Date, CellValue = new CellValue("45292") }) { RowIndex = 1 },
                    new Row(new Cell { CellReference = "C2", CellValue = new CellValue("7") }) { RowIndex = 2 }));
                workbookPart.Workbook.Sheets.AppendChild(new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = 1, Name = "Funds" });
            }
            stream.Position = 0;

            var table = ExcelHelper.ReadExcel(stream).Tables["Funds"];

            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(new object[] { "shared", "inline", "12.5", Convert.ToString(new DateTime(2024, 1, 1), table.Locale) }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { DBNull.Value, DBNull.Value, "7", DBNull.Value }, table.Rows[1].ItemArray);
        }

        [Fact]
        public void StreamThatIsNoWorkbookGivesNull()
        {
            Assert.Null(ExcelHelper.ReadExcel(new MemoryStream(Encoding.ASCII.GetBytes("no workbook"))));
        }
    }
}
