using System;
using System.Collections.Generic;
using Lorrolor.Models;

namespace Lorrolor.Core
{
    /// <summary>
    /// Enumerating yields every ColumnInfo, and Count is the number of them.
    /// </summary>
    public interface IColumnsManager : IEnumerable<ColumnInfo>
    {
        /// <summary>
        /// 获取栏目条数
        /// </summary>
        int Count { get; }

        /// <summary>
        /// 检测目标集合是否包含查询条件的栏目信息
        /// </summary>
        /// <param name="code">字段</param>
        /// <param name="comparisonType">字段值比较方法</param>
        /// <returns>若包含返回 True，否则返回 False</returns>
        bool Contains(string code, StringComparison comparisonType = StringComparison.CurrentCulture);
        
        /// <summary>
        /// 从栏目信息目标集合中，查找指定字段值的联动信息
        /// </summary>
        /// <param name="code">字段</param>
        /// <param name="comparisonType">筛选类型</param>
        /// <returns>返回查找到的联动信息，若未查找到返回 NULL</returns>
        ColumnInfo Find(string code, StringComparison comparisonType = StringComparison.CurrentCulture);

        /// <summary>
        /// 获取栏目宽度
        /// </summary>
        /// <param name="code">字段</param>
        /// <param name="comparisonType">筛选类型</param>
        /// <returns>返回栏目宽度</returns>
        double GetWidth(string code, StringComparison comparisonType = StringComparison.CurrentCulture);

        /// <summary>
        /// 获取栏目信息
        /// </summary>
        /// <param name="code">字段</param>
        /// <param name="dbType">数据库字段类型</param>
        /// <param name="comparisonType">筛选类型</param>
        /// <param name="width">栏目宽度</param>
        /// <param name="alignement">栏目对齐方式</param>
        /// <returns>若查找成功返回 True，否则返回 False</returns>
        bool GetValues(string code, string dbType, StringComparison comparisonType, out double width, out TextAlignment alignement);

        /// <summary>
        /// 获取栏目信息
        /// </summary>
        /// <param name="code">字段</param>
        /// <param name="dbType">数据库字段类型</param>
        /// <param name="comparisonType">筛选类型</param>
        /// <param name="width">栏目宽度</param>
        /// <param name="alignement">栏目对齐方式</param>
        /// <param name="dataType">数据类型</param>
        /// <returns>若查找成功返回 True，否则返回 False</returns>
        bool GetValues(string code, string dbType, StringComparison comparisonType, out double width, out TextAlignment alignement, out Type dataType);

        /// <summary>
        /// 获取模型数据类型
        /// </summary>
        /// <param name="dbType">数据库字段类型</param>
        /// <returns>返回字段数据类型</returns>
        Type GetDataType(string dbType);

        /// <summary>
        /// The params overload takes no comparison type; the other overload lets the caller choose
        /// how codes are matched.
        /// </summary>
        ColumnInfo[] Find(params string[] codes);

        /// <summary>
        /// Returns the matching columns for the given codes, compared using comparisonType.
        /// </summary>
        ColumnInfo[] Find(string[] codes, StringComparison comparisonType);
    }
}
