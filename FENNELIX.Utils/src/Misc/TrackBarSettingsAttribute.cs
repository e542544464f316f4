/*
 * Attribute holding track bar settings. The constructor rejects a max below min but accepts equal
 * values. It sets TickFrequency to the interval, LabelCount to 2 and LabelFormat to "{0}". For
 * example, (0, 100, 10) gives TickFrequency 10.
 */
using System;

namespace FENNELIX.Utils.Misc {
    public class TrackBarSettingsAttribute : Attribute {
        public int Min { get; set; }
        public int Max { get; set; }
        public int Interval { get; set; }
        public int TickFrequency { get; set; }
        public int LabelCount { get; set; }
        public string LabelFormat { get; set; }

        public TrackBarSettingsAttribute(int min, int max, int interval) {
            if (max < min)
                throw new ArgumentOutOfRangeException("Max", "Max value must be greater than Min value");

            Min = min;
            Max = max;
            Interval = interval;
            TickFrequency = interval;
            LabelCount = 2;
            LabelFormat = "{0}";
        }
    }
}
