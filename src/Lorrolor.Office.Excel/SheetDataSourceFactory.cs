/*
 * Builds ready-to-write sheet descriptions from a DataTable. It puts the column names, and
 * optionally a title, into the data as leading rows, and attaches centring styles, row heights
 * and, for the titled form, a merge over the title row. Both factory methods first copy the table
 * through CopyWithObjectColumns, so header text can sit in columns of any type and the caller's
 * table is left unchanged. Row indexes in the styles and heights count sheet rows from 1, and 0
 * means every row.
 */
namespace Lorrolor.Office.Excel
{
    using System.Data;
    using System.Collections.Generic;

    /// <summary>
    /// 提供 工作表单元格数据源的工厂类。
    /// </summary>
    public sealed class SheetDataSourceFactory
    {
        /// <summary>
        /// 创建带标题行（自动生成表头行）的工作表源数据。
        /// </summary>
        /// <param name="title">工作表标题。</param>
        /// <param name="dataTable">数据源。</param>
        /// <returns>工作表的数据源。</returns>
        public static SheetDataSource CreateHeaderTitleTable(string title, DataTable dataTable)
        {
            // A table with columns but no rows still yields a sheet holding just the title and
            // header rows.
            if (dataTable == null || dataTable.Columns.Count == 0)
            {
                return null;
            }

            var dataTableClone = CopyWithObjectColumns(dataTable);

            // 创建标题行
            var titleRow = dataTableClone.NewRow();
            // Only the first column holds the title; the others stay DBNull, and the merge below
            // spans them.
            titleRow[0] = title;

            // 工作表第1行记录标题行
            dataTableClone.Rows.InsertAt(titleRow, 0);

            // 创建标题行—列标题
            var columnTitleRow = dataTableClone.NewRow();
            // Every column receives its name as text; the copy's columns hold any value, so a
            // column typed as int takes it too.
            for (int i = 0; i < dataTableClone.Columns.Count; i++)
            {
                columnTitleRow[i] = dataTableClone.Columns[i].ColumnName;
            }

            // 工作表第2行记录标题行—列标题行
            dataTableClone.Rows.InsertAt(columnTitleRow, 1);

            // Style rows 1 and 2 target the title and header rows, which are the first two sheet
            // rows. The style with RowIndex 0 and ColumnIndex 0 applies to every other cell.
            return new SheetDataSource()
            {
                SheetName = title,
                AutoColumnWidth = true,
                Data = dataTableClone,
                DataStyles = new List<DataStyle>()
                {
                    new DataStyle()
                    {
                        RowIndex = 1,
                        ColumnIndex = 0,
                        DataType = CellDataType.String,
                        CellStyle = new CellStyle()
                        {
                            HorizontalAlignment = Horizontal.Center,
                            VerticalAlignment = Vertical.Center,
                            FontSize = 16
                        }
                    },
                    new DataStyle()
                    {
                        RowIndex = 2,
                        ColumnIndex = 0,
                        DataType = CellDataType.String,
                        CellStyle = new CellStyle()
                        {
                            HorizontalAlignment = Horizontal.Center,
                            VerticalAlignment = Vertical.Center,
                            Background = "#87CEFA",
                            FontBold = true
                        }
                    },
                    new DataStyle()
                    {
                        RowIndex = 0,
                        ColumnIndex = 0,
                        CellStyle = new CellStyle()
                        {
                            HorizontalAlignment = Horizontal.Center,
                            VerticalAlignment = Vertical.Center
                        }
                    }
                },
                MergePoints = new List<MergePoint>()
                {
                    new MergePoint(1, 1, 1, dataTable.Columns.Count)
                },
                RowHeights = new List<RowHeight>()
                {
                    new RowHeight()
                    {
                        // RowIndex 0 sets the height of every row, and the others count rows from
                        // 1 as the style rows do: the title row takes height 35, the rest 20.
                        RowIndex = 0,
                        Height = 20
                    },
                    new RowHeight()
                    {
                        RowIndex = 1,
                        Height = 35
                    }
                }
            };
        }

        /// <summary>
        /// 创建工作表源数据。
        /// </summary>
        /// <param name="dataTable">数据源。</param>
        /// <returns>工作表的数据源。</returns>
        public static SheetDataSource CreateHeaderTable(DataTable dataTable)
        {
            // Same guard as the titled form: a null table or one without columns yields null.
            if (dataTable == null || dataTable.Columns.Count == 0)
            {
                return null;
            }

            // Copies the table so the inserted header row never reaches the caller's table.
            var dataTableClone = CopyWithObjectColumns(dataTable);

            // 创建列标题行
            var columnTitleRow = dataTableClone.NewRow();
            for (int i = 0; i < dataTableClone.Columns.Count; i++)
            {
                columnTitleRow[i] = dataTableClone.Columns[i].ColumnName;
            }

            // 工作表第1行记录列标题行
            dataTableClone.Rows.InsertAt(columnTitleRow, 0);

            // No SheetName is set, and no merge is needed. Unlike the titled form, the catch-all
            // style here also marks every other cell as String.
            return new SheetDataSource()
            {
                AutoColumnWidth = true,
                Data = dataTableClone,
                DataStyles = new List<DataStyle>()
                {
                    new DataStyle()
                    {
                        RowIndex = 1,
                        ColumnIndex = 0,
                        DataType = CellDataType.String,
                        CellStyle = new CellStyle()
                        {
                            HorizontalAlignment = Horizontal.Center,
                            VerticalAlignment = Vertical.Center,
                            Background = "#87CEFA",
                            FontBold = true
                        }
                    },
                    new DataStyle()
                    {
                        RowIndex = 0,
                        ColumnIndex = 0,
                        DataType = CellDataType.String,
                        CellStyle = new CellStyle()
                        {
                            HorizontalAlignment = Horizontal.Center,
                            VerticalAlignment = Vertical.Center
                        }
                    }
                },
                RowHeights = new List<RowHeight>()
                {
                    new RowHeight()
                    {
                        // A single height of 20 applies to every row, header row included.
                        RowIndex = 0,
                        Height = 20
                    }
                }
            };
        }

        /// <summary>
        /// 复制数据表，各列改为不限长度、不带表达式的 object 列，使标题文本与原类型的数据可以同列存放。
        /// </summary>
        /// <param name="dataTable">数据源。</param>
        /// <returns>数据表的副本，数据保留原来的类型。</returns>
        private static DataTable CopyWithObjectColumns(DataTable dataTable)
        {
            // Clone copies only the schema, so the columns are still empty when their types change
            // below; DataTable refuses a DataType change on a column that already holds data, so
            // this must come before ImportRow.
            var dataTableClone = dataTable.Clone();
            foreach (DataColumn column in dataTableClone.Columns)
            {
                // A column with an expression is read-only and computed, so clearing it lets
                // header text be stored there; the computed values come across as plain data
                // through ImportRow.
                column.Expression = null;
                // A MaxLength of -1 removes the length limit, so a column name or title longer
                // than the source's limit still fits.
                column.MaxLength = -1;
                column.DataType = typeof(object);
            }
            // ImportRow copies each row's values into the copy's object columns, and the values
            // keep their original runtime types.
            foreach (DataRow row in dataTable.Rows)
            {
                dataTableClone.ImportRow(row);
            }
            return dataTableClone;
        }
    }
}
