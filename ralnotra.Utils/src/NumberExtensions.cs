using System;

namespace ralnotra.Utils
{
    public static class NumberExtensions
    {
        /// <summary>
        /// Rundet Floats auf 5 Rappen, angewendet z.B. auf Beträge (z.B. 123.47) auf das nächste durch 5 Rappen rest-lose teilbare Mass (d.h. 123.45)
        /// </summary>
        /// <param name="inpValue"></param>
        /// <returns></returns>
        public static double ToRoundedCHF(this double inpValue)
        {
            return Math.Round(Math.Round(inpValue / 5.0D, 2) * 5.0D, 2);
        }

        /// <summary>
        /// Rundet Decimals auf 5 Rappen, angewendet z.B. auf Beträge (z.B. 123.47) auf das nächste durch 5 Rappen rest-lose teilbare Mass (d.h. 123.45)
        /// </summary>
        /// <param name="inpValue"></param>
        /// <returns></returns>
        public static decimal ToRoundedCHF(this decimal inpValue)
        {
            return Math.Round(Math.Round(inpValue / 5, 2) * 5, 2);
        }
    }
}
