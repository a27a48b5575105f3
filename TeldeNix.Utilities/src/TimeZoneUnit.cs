/*
 * Models a time zone as an id plus a decimal hour offset from GMT. It also provides a lazily built
 * table of common zones and the machine's current zone. Display text such as GMT+05:45 is worked
 * out from the offset on every read, while equality compares only the ids. Subtracting one unit
 * from another gives the hour difference of their offsets.
 */
using System;
using System.Collections.Generic;

namespace TeldeNix.Utilities
{
    /// <summary>
    /// 时区
    /// </summary>
    public class TimeZoneUnit
    {
        string _id;

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public string Disp
        {
            get { return TimeZoneDisp(_offset); }
        }

        decimal _offset;

        public decimal Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        /// <summary>
        /// 世界时区
        /// </summary>
        static Dictionary<string, TimeZoneUnit> _worldTimeZone;
        public static Dictionary<string, TimeZoneUnit> WorldTimeZone
        {
            get
            {
                // Built once, on the first read. It holds the whole offsets -12 to +13, keyed by
                // their integer text, plus seven fractional zones, each added right after the
                // whole hour below it: 33 entries, inserted in ascending order.
                if (_worldTimeZone == null)
                {
                    _worldTimeZone = new Dictionary<string, TimeZoneUnit>();

                    for (int i = -12; i < 14; i++)
                    {
                        _worldTimeZone.Add(i.ToString(), new TimeZoneUnit(i.ToString(), i));

                        if (i == -4)
                            _worldTimeZone.Add("-3.5", new TimeZoneUnit("-3.5", -3.5m));
                        else if (i == 3)
                            _worldTimeZone.Add("3.5", new TimeZoneUnit("3.5", 3.5m));
                        else if (i == 4)
                            _worldTimeZone.Add("4.5", new TimeZoneUnit("4.5", 4.5m));
                        else if (i == 5)
                        {
                            _worldTimeZone.Add("5.5", new TimeZoneUnit("5.5", 5.5m));
                            _worldTimeZone.Add("5.75", new TimeZoneUnit("5.75", 5.75m));
                        }
                        else if (i == 6)
                            _worldTimeZone.Add("6.5", new TimeZoneUnit("6.5", 6.5m));
                        else if (i == 9)
                            _worldTimeZone.Add("9.5", new TimeZoneUnit("9.5", 9.5m));
                    }
                }

                return _worldTimeZone;
            }
        }

        /// <summary>
        /// 本机时区
        /// </summary>
        public static TimeZoneUnit LocalUnit
        {
            get
            {
                int hour, min;
                decimal offset;
                // The offset includes any daylight saving now in effect. For a negative offset
                // both Hours and Minutes are negative, so -3:30 gives -3 + (-30/60) = -3.5.
                TimeSpan ts = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
                hour = ts.Hours;
                min = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Minutes;
                offset = hour + (decimal)min / 60;
                // The id is the offset's text, such as 5.75 for +5:45. It equals a WorldTimeZone
                // key only when the two texts match exactly.
                return new TimeZoneUnit(string.Format("{0}", offset), offset);
            }
        }

        public TimeZoneUnit(string id, decimal offset)
        {
            _id = id;
            _offset = offset;
        }

        /// <summary>
        /// Looks the id up in WorldTimeZone by exact text, so "3.50" counts as unknown. An empty id
        /// is accepted and leaves Id null and Offset 0, while a null id makes the lookup throw
        /// ArgumentNullException.
        /// </summary>
        public TimeZoneUnit(string id)
        {
            if (TimeZoneUnit.WorldTimeZone.ContainsKey(id))
            {
                _id = id;
                _offset = TimeZoneUnit.WorldTimeZone[id]._offset;
            }
            else if (id != "")
                throw new Exception("Unknown Time Zone: " + id);
        }

        static string TimeZoneDisp(decimal offset)
        {
            int hour, minute;
            // Truncating toward zero keeps hour and minute the same sign: -3.5 gives hour -3 and
            // minute -30, which is shown as GMT-03:30.
            hour = (int)Math.Truncate(offset);
            minute = (int)Math.Truncate((offset - hour) * 60);
            return TimeZoneDisp(hour, minute);
        }

        static string TimeZoneDisp(int hour, int minute)
        {
            string hstr, mstr;
            hstr = ShowSign(hour);
            // The hour already carries the sign, so the minutes are printed without one.
            if (minute < 0)
                minute = -minute;
            mstr = minute.ToString("D2");
            return ("GMT" + string.Format("{0}:{1}", hstr, mstr));
        }

        static string ShowSign(int i)
        {
            // Zero and negative hours already format with their own sign, 0 as "00" and -3 as
            // "-03"; only positive hours need an added plus, as in "+08".
            if (i <= 0)
                return i.ToString("D2");
            else
                return string.Format("+{0:D2}", i);
        }

        public override string ToString()
        {
            return Disp;
        }

        /// <summary>
        /// Two units are equal when their ids match, whatever their offsets.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj is TimeZoneUnit && this.Id == ((TimeZoneUnit)obj).Id)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Gives the hours from tzut to tzuf: a unit at 8 minus a unit at 5.5 gives 2.5.
        /// </summary>
        public static decimal operator -(TimeZoneUnit tzuf, TimeZoneUnit tzut)
        {
            return (tzuf._offset - tzut.Offset);
        }
    }
}
