/*
 * Describes a date picker for historical data that holds one date or a start and end range, set up
 * from a parameter dictionary.
 */
using System;
using System.Collections.Generic;

namespace Lorrolor.Core
{
    /// <summary>
    /// 历史数据时间控件
    /// </summary>
    public interface ICalendarProvider
    {
        DateSelectionMode DateSelectionMode { get; set; }

        /// <summary>
        /// Overlaps DateSelectionMode, which has its own DateRange value.
        /// </summary>
        bool IsDateRange { get; set; }

        DateTime SelectedDate { get; set; }

        DateTime StartDate { get; set; }

        DateTime EndDate { get; set; }

        /// <summary>
        /// 禁止点击 
        /// </summary>
        bool DatePickerIsEnable { get; set; }

        void Initialize(IDictionary<string, object> paramInfo);
    }
}
