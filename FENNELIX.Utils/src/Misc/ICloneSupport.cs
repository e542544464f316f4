/*
 * Paired begin and end callbacks for an object used as clone source or clone destination; each end
 * call receives the other object.
 */
namespace FENNELIX.Utils.Misc
{
    public  interface ICloneSupport
    {
        void BeginUseAsCloneSource();
        void EndUseAsCloneSource(object clonedObject);

        void BeginUseAsCloneDestination();
        void EndUseAsCloneDestination(object sourceObject);
    }
}
