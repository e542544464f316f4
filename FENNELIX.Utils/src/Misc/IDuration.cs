/*
 * Contract for objects carrying a settable TimeSpan duration.
 */
using System;

namespace FENNELIX.Utils.Misc
{
    public interface IDuration
    {
        TimeSpan Duration { get; set; }
    }
}
