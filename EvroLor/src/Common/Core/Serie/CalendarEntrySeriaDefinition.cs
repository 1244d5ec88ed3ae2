/*
 * Holds the settings of a recurring calendar entry on top of the inherited serial data: pattern
 * kind, day and week intervals, month day, weekdays, end rule and user. Every interval count
 * defaults to 1 and the single weekday defaults to Monday. DayList starts as an empty list rather
 * than null.
 */
using System;
using System.Collections.Generic;
using Evrolor.Zeiterfassung.Data;
using EvroLor.Utils;

namespace Evrolor.Common.Core.Serie
{
    public class CalendarEntrySeriaDefinition : CalendarEntrySerial
    {

        public CalendarEntryDayTime CalDayTime { get; set; }

        public int MonthDay { get; set; }

        public int NumEveryDay { get; set; } = 1;

        public int NumEveryXWeek { get; set; } = 1;

        public int NumMonthDay { get; set; } = 1;

        public int NumMonthX { get; set; } = 1;

        public int NumMonthXByWeekDay { get; set; } = 1;

        public List<DayOfWeek> DayList { get; set; } = new List<DayOfWeek>();

        public DayOfWeek WeekDaySelect { get; set; } = DayOfWeek.Monday;

        public SerienMusterEnum SerienMuster { get; set; }

        public EveryDayEnum EveryDay { get; set; }

        public EndDateTypCalculateEnum EndDateTypCalculate { get; set; }

        public OnMonthlyByEnum OnMonthlyBy { get; set; }

        public ulong? Userid { get; set; }
    }
}
