/*
 * Serializable list of CalendarDate items that adds only an empty constructor.
 */
using System;
using System.Collections.Generic;

namespace EvroLor.Utils
{
    [Serializable()]
    public class CalendarDateList : List<CalendarDate>
    {
        public CalendarDateList()
        {
        }
    }
}
