/*
 * Exposes a view's ribbon control, typed only as object.
 */
namespace FENNELIX.Utils.Views
{
    public interface ICustomControlViewRibbon
    {
        object RibbonControl { get; }
    }
}
