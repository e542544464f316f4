using System;

namespace ralnotra.Utils
{
    public static class DateTimeExtensions
    {
        public static DateTime NoSeconds(this DateTime input)
        {
            return new DateTime(input.Year, input.Month, input.Day,
                        input.Hour, input.Minute, 0);
        }

        /// <summary>
        /// Used to set a simulated current date and time for tests. If this is set, it will be returned by the CurrentDateTime property of this class.
        /// </summary>
        public static DateTime? SimulatedCurrentDateTime = null;

        public static DateTime CurrentDateTime
        {
            get
            {
                if (SimulatedCurrentDateTime.HasValue)
                {
                    return SimulatedCurrentDateTime.Value;
                }
                else
                {
                    return System.DateTime.Now;
                }
            }
        }
    }
}
