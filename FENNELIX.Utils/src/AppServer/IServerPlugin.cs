/*
 * Server plugin hooks: changed-object batches, each new XPO UnitOfWork, and starting or stopping
 * server jobs.
 */
using DevExpress.Xpo;
using FENNELIX.Utils.Misc;

namespace FENNELIX.Utils.AppServer
{
    public interface IServerPlugin
    {
        void PersistentObjectsChanged(ChangedObjectInfo[] objectInfos);

        void UnitOfWorkCreated(UnitOfWork uow);

        void StartServerJobs();
        void StopServerJobs();
    }

}
