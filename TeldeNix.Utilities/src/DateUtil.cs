/*
 * Static date helpers that give the current time, format a given time, take the difference of two
 * times in a chosen unit and add an amount in a chosen unit. Formatting follows the current
 * culture, and the units come from UnitUtil.UNIT_TIME.
 */
using System;

namespace TeldeNix.Utilities
{
    /// <summary>
    /// 扩展时间类
    /// </summary>
    public class DateUtil
    {
        public static string CurrtShortDate()
        {
            return DateTime.Now.ToShortDateString();
        }

        public static string CurrtLongTime()
        {
            // "G" is the general date with long time, so hours, minutes and seconds follow the
            // date in the current culture's pattern.
            return DateTime.Now.ToString("G");
        }

        public static DateTime CurrtTime()
        {
            return DateTime.Now;
        }

        public static string GetLongTime(DateTime d)
        {
            return d.ToString("G");
        }

        public static string GetShortTime(DateTime d)
        {
            // "g" is the general date with short time, so seconds are dropped.
            return d.ToString("g");
        }

        /// <summary>
        /// Get d1 - d2
        /// </summary>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <param name="resUnit">返回结果的单位</param>
        /// <returns></returns>
        public static double DateTimeSub(DateTime d1, DateTime d2, UnitUtil.UNIT_TIME resUnit)
        {
            // The result is fractional and signed. With d1 = 10:00 and d2 = 08:30, HOUR gives 1.5
            // and MINUTE gives 90; swapping the two dates gives -1.5 hours.
            TimeSpan ts = d1 - d2;
            if (resUnit == UnitUtil.UNIT_TIME.DAY)
                return ts.TotalDays;
            else if (resUnit == UnitUtil.UNIT_TIME.HOUR)
                return ts.TotalHours;
            else if (resUnit == UnitUtil.UNIT_TIME.MINUTE)
                return ts.TotalMinutes;
            else if (resUnit == UnitUtil.UNIT_TIME.SECEND)
                return ts.TotalSeconds;
            else
                throw new Exception("Unknown time unit!");
        }

        /// <summary>
        /// Add date & unit
        /// </summary>
        /// <param name="date"></param>
        /// <param name="unit"></param>
        /// <param name="add"></param>
        /// <returns></returns>
        public static DateTime Add(DateTime date, UnitUtil.UNIT_TIME unit, double add)
        {
            // MinValue and MaxValue come back unchanged and never reach AddDays and the like,
            // which throw ArgumentOutOfRangeException when the result leaves the DateTime range.
            // Other dates near those limits can still throw.
            if (date == DateTime.MinValue || date == DateTime.MaxValue)

                return date;
            if (unit == UnitUtil.UNIT_TIME.DAY)
                return date.AddDays(add);
            else if (unit == UnitUtil.UNIT_TIME.HOUR)
                return date.AddHours(add);
            else if (unit == UnitUtil.UNIT_TIME.MINUTE)
                return date.AddMinutes(add);
            else if (unit == UnitUtil.UNIT_TIME.SECEND)
                return date.AddSeconds(add);
            else
                throw new Exception("UnImplements this time unit addition.");
        }
    }
}
