using System;

namespace TeldeNix.Utilities
{
    /// <summary>
    /// 时区转换的类
    /// </summary>
    public class GMTUtil
    {
        /// <summary>
        /// 将一个时区的时间按指定的时区转换为另一个时区的时间
        /// </summary>
        /// <param name="fromTZ">时间的时区</param>
        /// <param name="fromTime">时间的值</param>
        /// <param name="toTZ">需要转换到的时区</param>
        /// <returns>toTZ时区的时间</returns>
        public static DateTime Convert(TimeZoneUnit fromTZ, DateTime fromTime, TimeZoneUnit toTZ)
        {
            // Each TimeZoneUnit value is taken as a whole-hour offset. Converting from a value of
            // 8 to a value of 0 adds -8 hours.
            return fromTime.AddHours((double)(toTZ - fromTZ));
        }
    }
}
