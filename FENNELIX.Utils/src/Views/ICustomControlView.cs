/*
 * Custom control view contract exposing an icon image.
 */
using System.Drawing;

namespace FENNELIX.Utils.Views
{
    public interface ICustomControlView
    {
        Image Icon { get;  }
	}
}
