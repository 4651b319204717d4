using System;
using System.Data;
using System.Linq;
using Lorrolor.Office.Excel;

namespace ExcelExample
{
    /// <summary>
    /// Usage: ExcelExample input.xlsx output.xlsx. Prints every sheet of input.xlsx, then writes
    /// its first sheet under a header row to output.xlsx.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: ExcelExample input.xlsx output.xlsx");
                return 2;
            }

            var data = ExcelHelper.ReadExcel(args[0]);
            if (data == null)
            {
                Console.Error.WriteLine(args[0] + " could not be read as a workbook");
                return 1;
            }
            foreach (DataTable table in data.Tables)
            {
                Console.WriteLine("== " + table.TableName);
                foreach (DataRow row in table.Rows)
                {
                    Console.WriteLine(string.Join("\t", row.ItemArray.Select(u => u is DBNull ? "" : u.ToString())));
                }
            }

            var source = SheetDataSourceFactory.CreateHeaderTable(data.Tables.Count > 0 ? data.Tables[0] : null);
            if (source == null)
            {
                Console.Error.WriteLine("the first sheet has no columns to write");
                return 1;
            }
            try
            {
                ExcelHelper.WriterExcel(source, args[1]);
                Console.WriteLine("written: " + args[1]);
                return 0;
            }
            catch (NotSupportedException ex)
            {
                // Every cell that the writer creates is named through the hidden string table,
                // whose stand-in (stubs/ResourceLookup.cs) decodes nothing.
                Console.Error.WriteLine("not written: " + ex.Message);
                return 1;
            }
        }
    }
}
