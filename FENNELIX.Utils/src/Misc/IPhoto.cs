/*
 * Contract for objects carrying a settable System.Drawing image as photo.
 */
using System.Drawing;

namespace FENNELIX.Utils.Misc
{
    public  interface IPhoto
    {
        Image Photo { get; set; }
    }
}
