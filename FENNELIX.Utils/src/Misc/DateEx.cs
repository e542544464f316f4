using System;

namespace FENNELIX.Utils.Misc
{
    /// <summary>
    /// Adds extra utility functionality relating to Dates.
    /// </summary>
    public class DateEx
    {
        /// <summary>
        /// Determines if a given year is a leap year or not.  
        /// </summary>
        /// <param name="yyyy">year</param>
        /// <returns>true - the year is a leap year, 
        /// false - the year is not a leap year</returns>
        public static bool IsLeapYear(int yyyy)
        {
            // Gregorian rule: 1900 is not a leap year, 2000 is.
            if ((((yyyy % 4) == 0) && ((yyyy % 100) != 0)) ||
                ((yyyy % 400) == 0)) return true;
            return false;
        }

        /// <summary>
        /// Returns the week number according to ISO-8601 representation 
        /// for week numbers.  The ISO 8601 standard defines the first 
        /// week as the week containing both January 4th and the first 
        /// Thursday of the January 1st.  This function also defines 
        /// Monday as the first day of the week.
        /// </summary>
        /// <param name="dt">the date</param>
        /// <returns>week number (0-53)</returns>
        public static int ISOWeekNumber(DateTime dt)
        {
            int year = dt.Year;
            int month = dt.Month;
            int day = dt.Day;
            int MonthDay;
            int Jan1WeekDay;
            int Q;
            int WeekNumber = 0;
            int YearNumber;
            int r;
            int s;
            int t;
            int v;
            int w;
            int x;
            // Days before each month in a common year. The leap day is added below, only after
            // February.
            int[] MonthOffset
                = new int[]{0,31,59,90,120,151,181,212,243,273,304,334};


            // Find the day of the year
            MonthDay = day + MonthOffset[month - 1];

            // Find the day of the week of that day
            if (IsLeapYear(year) && (month > 2))
                MonthDay += 1;

            // Jan1WeekDay runs from 1 (Monday) to 7 (Sunday). For 2024: r=23, s=2000, t=28,
            // (0*5+28)%7=0, giving 1, a Monday.
            r = (year - 1) % 100;
            s = year - 1 - r;
            t = r + (r / 4);
            Jan1WeekDay = 1 + (((((s / 100) % 4) * 5) + t) % 7);

            // Find the 0-based number of the week of the year.
            v = MonthDay + (Jan1WeekDay - 1);
            // Q is the weekday of dt itself, 1 = Monday.
            Q = 1 + ((v - 1) % 7);

            // Find if the date falls in YearNumber year - 1, set it.
            if ((MonthDay <= (8-Jan1WeekDay)) && (Jan1WeekDay > 4))
            {
                // Jan 1 falls Friday to Sunday and dt comes before the first Monday, so dt is in
                // the previous year's last week. That week is 53 when that year began on a
                // Thursday, e.g. 1 Jan 2021 (Friday) gives 53.
                YearNumber = year - 1;
                if (Jan1WeekDay == 5 || (Jan1WeekDay == 6 && IsLeapYear(year - 1)))
                    WeekNumber = 53;
                else
                    WeekNumber = 52;
            }
            else
                YearNumber = year;

            // Check to see if yearNumber should be the next year.
            if (YearNumber == year)
            {
                if (IsLeapYear(year))
                    w = 366;
                else
                    w = 365;

                // The date's Thursday lies in next year, so it is week 1. For 31 Dec 2024
                // (Tuesday): 366-366=0 < 4-2, giving week 1.
                if ((w - MonthDay) < (4 - Q))
                {
                    YearNumber = year + 1;
                    WeekNumber = 1;
                }
            }

            // Find if is a normal week of the year.
            if (YearNumber == year)
            {
                // Counts days up to the Sunday of dt's week, starting from the Monday of Jan 1's
                // week. For 10 Jan 2024: x=10+4+0=14, giving week 2. That first week is not
                // counted when Jan 1 is Friday to Sunday.
                x = MonthDay + (7 - Q) + (Jan1WeekDay - 1);
                WeekNumber = x / 7;
                if (Jan1WeekDay > 4)
                    WeekNumber--;
            }
            return WeekNumber;
        }

        /// <summary>
        /// Gets the day of the week based on ISO 8601 where Monday is
        /// considered the first day of the week and is equal to 1, 
        /// and Sunday is the last day of the week and is equal to 7.
        /// </summary>
        /// <param name="dt">the date</param>
        /// <returns>day of the week</returns>
        public static int WeekDay(DateTime dt)
        {
            int year = dt.Year;
            int month = dt.Month;
            int day = dt.Day;            
            int iDayOfWeek;
            int MonthDay, Jan1WeekDay;
            int r;
            int s;
            int t;
            int u;
            int[] MonthOffset
                = new int[]{0,31,59,90,120,151,181,212,243,273,304,334};

            // Uses the same day-of-year and Jan 1 calculation as ISOWeekNumber. For example, 10
            // Jan 2024 gives 3, a Wednesday.
            MonthDay = day + MonthOffset[month - 1];

            // Find the day of the week of that day
            if (IsLeapYear(year) && (month > 2))
                MonthDay += 1;

            r = (year - 1) % 100;
            s = year - 1 - r;
            t = r + (r / 4);
            Jan1WeekDay = 1 + (((((s / 100) % 4) * 5) + t) % 7);

            // Find the 0-based number of the week of the year.
            u = MonthDay + (Jan1WeekDay - 1);
            iDayOfWeek = 1 + ((u - 1) % 7);
            
            return iDayOfWeek;
        }

        /// <summary>
        /// Gets the date string using ISO 8601 formatting.
        /// </summary>
        /// <param name="dt">the date</param>
        /// <returns>iso date string</returns>
        public static string DisplayISODate(DateTime dt)
        {
            string sRet;
            int year = dt.Year;
            int weekNum;
            int weekDay;

            weekNum = ISOWeekNumber(dt);
            weekDay = WeekDay(dt);

            // No zero padding. The year is the one the week belongs to, which may be the
            // adjacent year. For example, 31 Dec 2024 yields "2025-1-2".
            if (dt.Month == 1 && weekNum > 50)
                year--;
            else if (dt.Month == 12 && weekNum == 1)
                year++;
            sRet = year.ToString("d0") + "-" + weekNum.ToString("d0") + "-"
                + weekDay.ToString("d0");

            return sRet;
        }

        /// <summary>
        /// Calendar quarters. Any month not caught above (10 to 12) is quarter 4.
        /// </summary>
        public static int GetQuarter(DateTime date) {
            if(date.Month>=1 && date.Month<=3) { 
                return 1;
            }
            if(date.Month>=4 && date.Month<=6) { 
                return 2;
            }
            if(date.Month>=7 && date.Month<=9) { 
                return 3;
            }

            return 4;
        }
    }
}
