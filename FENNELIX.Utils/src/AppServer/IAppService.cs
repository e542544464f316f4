/*
 * Defines a duplex WCF contract: clients register with ClientConnect, report object changes
 * through NotifyObjectsChanged, check reachability with Ping and unregister with ClientDisconnect,
 * while the service pushes change batches back over the IClientCallback channel.
 */
using FENNELIX.Utils.Misc;
using System.ServiceModel;

namespace FENNELIX.Utils.AppServer
{
    [ServiceContract(CallbackContract = typeof(IClientCallback))]
	public interface IAppService : IAppServiceBase
	{
        [OperationContract]
        void ClientConnect(string clientId, string userName);

        [OperationContract]
        void ClientDisconnect(string clientId); 

        /// <summary>
        /// One-way, so the client returns without waiting for the service to run the call or report
        /// a fault.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void NotifyObjectsChanged(string clientId, ChangedObjectInfo[] changedObjectInfos);

	    [OperationContract]
	    void Ping();
    }


    /// <summary>
    /// The contract every application service shares; IAppService adds the client operations.
    /// </summary>
    [ServiceContract]
    public interface IAppServiceBase
    {
    }

    public interface IClientCallback
    {
        [OperationContract(IsOneWay = true)]
        void BroadcastObjectChanges(ChangedObjectInfo[] changedObjectInfos);

    }

}
