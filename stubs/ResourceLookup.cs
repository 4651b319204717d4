// Stand-in: the library's hidden string table. The real table hides its strings from a reader and
// is not decoded here; every lookup throws, and the code that needs such a string stops there.
using System;

namespace Lorrolor.Office.Excel
{
    /// <summary>
    /// 隐藏字符串表的替身
    /// </summary>
    internal static class ResourceLookup
    {
        /// <summary>
        /// 字符串表
        /// </summary>
        internal static class StringTable
        {
            /// <summary>
            /// Decodes nothing: the string with this id is hidden, so the call always throws.
            /// </summary>
            /// <param name="id">字符串编号</param>
            internal static string GetString(int id)
            {
                throw new NotSupportedException(string.Format(
                    "The string {0} of the library's string table is hidden and is not decoded by this stand-in (stubs/ResourceLookup.cs).", id));
            }
        }
    }
}
