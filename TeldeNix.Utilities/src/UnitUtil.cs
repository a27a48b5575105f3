/*
 * Converts values between speed, length and time units. Each kind of unit has an enum, a label
 * array indexed in the enum's order and a Convert overload. Convert returns the value unchanged
 * when both units are the same, handles the pairs it supports and throws for any other pair. Speed
 * and length conversions share NM2KM_RATIO.
 */
using System;

namespace TeldeNix.Utilities
{
    /// <summary>
    /// 单位换算
    /// </summary>
    public class UnitUtil
    {
        #region 定义语言类型
        /// <summary>
        /// The values 0 and 1 are indexes into STRING_LAN, so "zh-CN" goes with CHINESE and "en-US"
        /// with ENGLISH. STRING_LAN is an instance field, so reading it needs a UnitUtil object.
        /// </summary>
        public enum LANGUAGETYPE
        {
            CHINESE = 0,
            ENGLISH = 1
        }
        /// <summary>
        ///Language type
        /// </summary>
        public string[] STRING_LAN = new string[]
            {
                "zh-CN", 
                "en-US"
            };
        #endregion
        #region 定义速度单位
        /// <summary>
        /// STRING_SPEED is indexed by these values, so KMH must stay at 0 and KNOT at 1.
        /// </summary>
        public enum UNIT_SPEED
        {
            /// <summary>
            /// 千米/小时
            /// </summary>
            KMH,
            /// <summary>
            ///  海里／小时
            /// </summary>
            KNOT,
        }
        /// <summary>
        /// 速度单位
        /// </summary>
        public static string[] STRING_SPEED = new string[] { "km/h", "knots" };
        /// <summary>
        /// 1nm=1.852km
        /// </summary>
        public static decimal NM2KM_RATIO = 1.852m;
        /// <summary>
        /// 转换为海里/小时
        /// </summary>
        /// <param name="kmh">千米/小时</param>
        /// <returns>海里/小时</returns>
        public static decimal KmPhToKnot(decimal kmh)
        {
            // For example, 100 km/h divided by 1.852 is about 53.996 knots.
            return kmh / NM2KM_RATIO;
        }

        /// <summary>
        /// 海里/小时转换为千米/小时
        /// </summary>
        /// <param name="knot">海里/小时</param>
        /// <returns>千米/小时</returns>
        public static decimal KnotToKmPh(decimal knot)
        {
            // For example, 10 knots times 1.852 gives 18.52 km/h.
            return knot * NM2KM_RATIO;
        }

        public static decimal Convert(UNIT_SPEED fromUnit, decimal from, UNIT_SPEED toUnit)
        {
            // There are only two speed units, so every pair of different units is handled here;
            // the throw is reached only for a value cast from outside the enum.
            if (fromUnit == toUnit)
                return from;
            else if (fromUnit == UNIT_SPEED.KMH && toUnit == UNIT_SPEED.KNOT)
                return KmPhToKnot(from);
            else if (fromUnit == UNIT_SPEED.KNOT && toUnit == UNIT_SPEED.KMH)
                return KnotToKmPh(from);
            else
                throw new Exception("Unimplements this convertion");
        }

        #endregion
        #region 定义长度单位
        /// <summary>
        /// STRING_LONG follows this order: NM, KM, M.
        /// </summary>
        public enum UNIT_LONG
        {
            /// <summary>
            /// 海里
            /// </summary>
            NM,

            /// <summary>
            /// 千米
            /// </summary>
            KM,

            /// <summary>
            /// 米
            /// </summary>
            M
        }
        /// <summary>
        /// 长度单位
        /// </summary>
        public static string[] STRING_LONG = new string[] { "NM", "KM", "M" };
        public static decimal NauticalMileToKiloMeter(decimal nm)
        {
            // For example, 2 NM gives 3.704 km.
            return nm * NM2KM_RATIO;
        }
        public static decimal KiloMeterToNauticalMile(decimal km)
        {
            return km / NM2KM_RATIO;
        }
        public static decimal Convert(UNIT_LONG fromUnit, decimal from, UNIT_LONG toUnit)
        {
            // Only KM and NM convert into each other. Any pair that includes M, apart from M to M,
            // throws.
            if (fromUnit == toUnit)
                return from;
            else if (fromUnit == UNIT_LONG.KM && toUnit == UNIT_LONG.NM)
                return KiloMeterToNauticalMile(from);
            else if (fromUnit == UNIT_LONG.NM && toUnit == UNIT_LONG.KM)
                return NauticalMileToKiloMeter(from);
            else
                throw new Exception("Unimplements this convertion");
        }

        #endregion
        #region 定义时间单位
        /// <summary>
        /// STRING_TIME follows this order, so HOUR maps to "H", DAY to "D", MINUTE to "M" and
        /// SECEND to "S". DateUtil also branches on these values.
        /// </summary>
        public enum UNIT_TIME
        {
            /// <summary>
            /// 小时
            /// </summary>
            HOUR,
            /// <summary>
            /// 天
            /// </summary>
            DAY,
            /// <summary>
            /// 分钟
            /// </summary>
            MINUTE,
            /// <summary>
            /// 秒
            /// </summary>
            SECEND
        }
        /// <summary>
        /// 时间单位
        /// </summary>
        public static string[] STRING_TIME = new string[] { "H", "D", "M", "S" };

        public static decimal DayToHour(decimal day)
        {
            // For example, 1.5 days gives 36 hours.
            return day * 24;
        }

        public static decimal HourToDay(decimal hour)
        {
            // For example, 36 hours gives 1.5 days.
            return hour / 24;
        }

        public static decimal Convert(UNIT_TIME fromUnit, decimal from, UNIT_TIME toUnit)
        {
            // Only HOUR and DAY convert into each other, and MINUTE or SECEND paired with a
            // different unit throws. DateUtil.DateTimeSub, by contrast, handles all four units.
            if (fromUnit == toUnit)
                return from;
            else if (fromUnit == UNIT_TIME.HOUR && toUnit == UNIT_TIME.DAY)
                return HourToDay(from);
            else if (fromUnit == UNIT_TIME.DAY && toUnit == UNIT_TIME.HOUR)
                return DayToHour(from);
            else
                throw new Exception("Unimplements this convertion");
        }
        #endregion
    }
}
