using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Lorrolor.Office.Excel
{
    /// <summary>
    /// Excel帮助器
    /// </summary>
    public class ExcelHelper
    {
        /// <summary>
        /// 读取Excel文件到 DataSet，
        /// DataTable *  0:分组数据， 1:首个表头， 2:数据表.
        /// </summary>
        /// <param name="fileName">Excel文件全名</param>
        /// <returns></returns>
        public static DataSet ReadExcel(string fileName)
        {
            IExcelReader reader = new DefaultReader(fileName);
            return reader.GetData();
        }

        /// <summary>
        /// 读取Excel文件到 DataSet 中,
        /// DataTable *  0:分组数据， 1:首个表头， 2:数据表.
        /// </summary>
        /// <param name="stream">Excel文件流</param>
        /// <returns></returns>
        public static DataSet ReadExcel(Stream stream)
        {
            IExcelReader reader = new DefaultReader(stream);
            return reader.GetData();
        }

        /// <summary>
        /// 将 DataSet 数据写入到 Excel 文件中
        /// </summary>
        /// <param name="dataSources">数据源</param>
        /// <param name="targetFileName">文件名</param>
        public static void WriterExcel(SheetDataSource dataSources, string targetFileName)
        {
            WriterExcel(new List<SheetDataSource> { dataSources }, targetFileName);
        }

        /// <summary>
        /// 将 DataSet 数据写入到 Excel 文件中
        /// </summary>
        /// <param name="dataSources">数据源</param>
        /// <param name="targetFileName">文件名</param>
        public static void WriterExcel(IEnumerable<SheetDataSource> dataSources, string targetFileName)
        {
            // The cast picks the overload that takes a template file name; null means no template
            // is passed.
            WriterExcel(dataSources, (string)null, targetFileName);
        }

        /// <summary>
        /// 将 DataSet 数据写入到 Excel 文件中
        /// </summary>
        /// <param name="dataSources">数据源</param>
        /// <param name="sourceFileName">模板文件名</param>
        /// <param name="targetFileName">文件名</param>
        public static void WriterExcel(IEnumerable<SheetDataSource> dataSources, string sourceFileName, string targetFileName)
        {
            // The using block disposes the writer after SaveAs, which closes its document and its
            // in-memory stream.
            using (DefaultWriter generator = new DefaultWriter(sourceFileName))
            {
                generator.WriteData(dataSources);
                generator.SaveAs(targetFileName);
            }
        }

        /// <summary>
        /// 将 DataSet 数据写入 Excel 流
        /// </summary>
        /// <param name="dataSources">数据源</param>
        /// <returns></returns>
        public static Stream WriterExcel(SheetDataSource dataSources)
        {
            return WriterExcel(new List<SheetDataSource> { dataSources });
        }

        /// <summary>
        /// 将 DataSet 数据写入 Excel 流
        /// </summary>
        /// <param name="dataSources">数据源</param>
        /// <returns></returns>
        public static Stream WriterExcel(IEnumerable<SheetDataSource> dataSources)
        {
            // The cast picks the overload that takes a template stream; null means no template is
            // passed.
            return WriterExcel(dataSources, (Stream)null);
        }

        /// <summary>
        /// 将 DataSet 数据写入 Excel 流
        /// </summary>
        /// <param name="dataSources">数据源</param>
        /// <param name="stream">模板文件流</param>
        /// <returns></returns>
        public static Stream WriterExcel(IEnumerable<SheetDataSource> dataSources, Stream stream)
        {
            Stream result = null;

            // The returned stream is a separate copy, because the writer's own stream is closed
            // when this block ends.
            using (DefaultWriter generator = new DefaultWriter(stream))
            {
                generator.WriteData(dataSources);

                // If the writer yields no stream, the method returns null instead of an empty
                // stream.
                Stream genStream = generator.GetStream();
                if (genStream != null)
                {
                    result = new MemoryStream();
                    // Rewinding first makes sure the whole package is copied, not just the part
                    // after the last write.
                    genStream.Position = 0;
                    genStream.CopyTo(result);
                    // The copy is rewound so the caller can read it from the start. The caller
                    // owns and must dispose it.
                    result.Position = 0;
                }
            }

            return result;
        }
    }
}
