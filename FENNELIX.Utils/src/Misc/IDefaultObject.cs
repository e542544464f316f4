/*
 * Marks an object that can be flagged as the default one.
 */
namespace FENNELIX.Utils.Misc
{
    public interface IDefaultObject
    {
        bool IsDefault { get; set; }
    }
}
