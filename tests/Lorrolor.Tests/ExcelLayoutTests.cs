/*
 * Tests the header table that CreateHeaderTable builds from a DataTable, and the conversion of
 * column letters to a column number.
 */
using System.Data;
using System.Linq;
using Lorrolor.Office.Excel;
using Xunit;

namespace Lorrolor.Tests
{
    public class ExcelLayoutTests
    {
        [Fact]
        public void CreateHeaderTablePutsTheColumnNamesInAStyledFirstRow()
        {
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Amount", typeof(int));
            table.Rows.Add("abc", 1);

            var source = SheetDataSourceFactory.CreateHeaderTable(table);

            // The column names become row 0 and the data moves down by one. The input table still
            // holds its single row afterwards, so the source holds a copy.
            Assert.Equal(new object[] { "Name", "Amount" }, source.Data.Rows[0].ItemArray);
            Assert.Equal(new object[] { "abc", 1 }, source.Data.Rows[1].ItemArray);
            Assert.Single(table.Rows);
            // The header's style is looked up with RowIndex 1, but its height with RowIndex 0.
            var header = source.DataStyles.Single(u => u.RowIndex == 1).CellStyle;
            Assert.True(header.FontBold);
            Assert.Equal("FF87CEFA", header.Background);
            Assert.Equal(20, source.RowHeights.Single(u => u.RowIndex == 0).Height);
            // A table with no columns gives null.
            Assert.Null(SheetDataSourceFactory.CreateHeaderTable(new DataTable()));
        }

        [Fact]
        public void GetCellColumnIndexCountsLettersFromA()
        {
            // Letters count in base 26 from A = 1, so AB is 1 × 26 + 2 = 28. Lower case is
            // accepted, and an empty reference gives 0.
            Assert.Equal(28, ExcelTools.GetCellColumnIndex("AB"));
            Assert.Equal(1, ExcelTools.GetCellColumnIndex("a"));
            Assert.Equal(0, ExcelTools.GetCellColumnIndex(""));
        }
    }
}
