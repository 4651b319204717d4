/*
 * Converts between 1-based row and column numbers and Excel-style cell names; the two methods
 * share no state and are independent inverses for the column part.
 */
using System;
using System.Runtime.CompilerServices;

namespace Lorrolor.Office.Excel
{
    /// <summary>
    /// <para>Excel 工具类</para>
    /// </summary>
    public static class ExcelTools
    {
        /// <summary>
        /// <para>获取Excel的单元格名称</para>
        /// </summary>
        /// <param name="rowIndex">行</param>
        /// <param name="columnIndex">列</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCellName(int rowIndex, int columnIndex)
        {
            string cellName = string.Empty;
            // Zero or negative indexes return an empty string.
            if (columnIndex > 0 && rowIndex > 0)
            {
                string columnLetters = string.Empty;
                while (columnIndex > 0)
                {
                    // Column letters have no zero digit, so a remainder of 0 means 'Z' and borrows
                    // one from the quotient; for 52, 'Z' is produced and the index becomes 1,
                    // which then gives 'A'.
                    if ((columnIndex % 26) == 0)
                    {
                        columnLetters = string.Format(ResourceLookup.StringTable.GetString(752), 'Z', columnLetters);
                        columnIndex = (columnIndex / 26) - 1;
                    }
                    else
                    {
                        // Remainders 1–25 map to 'A'–'Y' by adding 64.
                        columnLetters = string.Format(ResourceLookup.StringTable.GetString(752), (char)(columnIndex % 26 + 64), columnLetters);
                        columnIndex /= 26;
                    }
                }
                cellName = string.Format(ResourceLookup.StringTable.GetString(752), columnLetters, rowIndex);
            }
            return cellName;
        }

        /// <summary>
        /// <para>获取Excel单元格的列索引</para>
        /// </summary>
        /// <param name="columnName">列名称</param>
        public static int GetCellColumnIndex(string columnName)
        {
            if (string.IsNullOrEmpty(columnName))
            {
                return 0;
            }
            // Lowercasing makes the lookup case-insensitive; characters outside a–z are not
            // rejected.
            char[] letters = columnName.ToLower().ToCharArray();
            int columnIndex = 0;
            for (int i = 0; i < letters.Length; i++)
            {
                // Each letter is weighted by 26 raised to its distance from the right: "AB" gives
                // 1×26 + 2 = 28.
                columnIndex += ((letters[i] - 'a') + 1) * ((int)Math.Pow(26.0, (letters.Length - i) - 1));
            }
            return columnIndex;
        }
    }
}
