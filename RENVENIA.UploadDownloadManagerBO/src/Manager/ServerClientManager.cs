/*
 * Holds both halves of the module's service wiring: client objects the module passes to the
 * providers of its required services, and server references looked up from the required-services
 * registry under the alias names in CommonConstants. The clients exist from construction on. Every
 * server stays null until IntializesService runs, so code that uses a server before that call sees
 * null. Dispose drops only the server references and leaves the clients in place; once the
 * progress server is cleared, ProgressServer's null checks turn its calls into no-ops.
 */
using System;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Services.Application.Communication.UploadDownloadService;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.DataAccess.DataSynchronizationService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Application.UserInteraction.MessagingService;
using CoDIA.Services.Application.UserInteraction.ProgressInformationService;
using CoDIA.Services.Implementation.Clients.Application.Communication.UploadDownloadService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Implementation.Clients.Application.UserInteraction.MessagingService;
using RENVENIA.UploadDownloadManagerBO.Common;

namespace RENVENIA.UploadDownloadManagerBO.Manager
{
    /// <summary>
    /// The clients the module hands to the providers of its required services (by the main port's
    /// GetServiceClient) and the servers bound to its dynamic required aliases (CommonConstants).
    /// </summary>
    public class ServerClientManager : IDisposable
    {
        /// <summary>
        /// Creates one client per required service, eight in all. Each keeps its identity for the
        /// object's lifetime, because the setters are private and Dispose leaves these properties
        /// untouched.
        /// </summary>
        public ServerClientManager()
        {
            DataAccessClientHost = new DataAccessClient();
            DataAccessClientDeviceModel = new DataAccessClient();
            UploadDownloadClientDeviceModel = new UploadDownloadClient();
            BaseSubscriptionClientDeviceModel = new BaseSubscriptionClient();
            FunctionExecutionClient = new FunctionExecutionClient();
            DataSynchronizationClient = new DataSynchronizationClient();
            MessagingClient = new MessagingClient();
            ProgressInformationClient = new ProgressInformationClient();
        }

        /// <summary>
        /// Server side of the same services, assigned only by IntializesService and reset to null
        /// by Dispose; the device-model and host data access servers are separate references bound
        /// to separate aliases.
        /// </summary>
        public IDataAccessServer DataAccessServerHost { get; private set; }
        public IDataAccessServer DataAccessServerDeviceModel { get; private set; }
        public IUploadDownloadServer UploadDownloadServerDeviceModel { get; private set; }
        public IBaseSubscriptionServer BaseSubscriptionServerDeviceModel { get; private set; }
        public IFunctionExecutionServer FunctionExecutionServer { get; private set; }
        public IDataSynchronizationServer DataSynchronizationServer { get; private set; }
        public IMessagingServer MessagingServer { get; private set; }
        public IProgressInformationServer ProgressInformationServer { get; private set; }

        public DataAccessClient DataAccessClientHost { get; private set; }
        public DataAccessClient DataAccessClientDeviceModel { get; private set; }
        public UploadDownloadClient UploadDownloadClientDeviceModel { get; private set; }
        public BaseSubscriptionClient BaseSubscriptionClientDeviceModel { get; private set; }
        public FunctionExecutionClient FunctionExecutionClient { get; private set; }
        public DataSynchronizationClient DataSynchronizationClient { get; private set; }
        public MessagingClient MessagingClient { get; private set; }
        public ProgressInformationClient ProgressInformationClient { get; private set; }

        /// <summary>
        /// Looks up each server by its alias and casts it to the requested interface; calling it
        /// again replaces all eight references with fresh lookups.
        /// </summary>
        public void IntializesService(RequiredServices services)
        {
            DataAccessServerDeviceModel = (IDataAccessServer)services.GetService(CommonConstants.c_strReqDeviceModelDataAccessServiceName, typeof(IDataAccessServer));
            // Only this lookup and the progress lookup pass true as the third argument, and
            // ProgressServer checks the progress server for null before each call.
            DataAccessServerHost = (IDataAccessServer)services.GetService(CommonConstants.c_strReqDataAccessServiceName, typeof(IDataAccessServer), true);
            UploadDownloadServerDeviceModel = (IUploadDownloadServer)services.GetService(CommonConstants.c_strReqDeviceModelUploadDownloadServiceName, typeof(IUploadDownloadServer));
            BaseSubscriptionServerDeviceModel = (IBaseSubscriptionServer)services.GetService(CommonConstants.c_strReqBaseSubscriptionServiceName, typeof(IBaseSubscriptionServer));
            FunctionExecutionServer = (IFunctionExecutionServer)services.GetService(CommonConstants.c_strReqDeviceModelFunctionExecutionServiceName, typeof(IFunctionExecutionServer));
            DataSynchronizationServer = (IDataSynchronizationServer)services.GetService(CommonConstants.c_strReqDataSynchronizationServiceName, typeof(IDataSynchronizationServer));
            MessagingServer = (IMessagingServer)services.GetService(CommonConstants.c_strReqMessagingServiceName, typeof(IMessagingServer));
            ProgressInformationServer = (IProgressInformationServer)services.GetService(CommonConstants.c_strReqProgressServiceName, typeof(IProgressInformationServer), true);
        }

        /// <summary>
        /// Clears the server references, so later use through this object finds nothing bound until
        /// IntializesService assigns them again.
        /// </summary>
        public void Dispose()
        {
            DataAccessServerHost = null;
            DataAccessServerDeviceModel = null;
            UploadDownloadServerDeviceModel = null;
            BaseSubscriptionServerDeviceModel = null;
            FunctionExecutionServer = null;
            DataSynchronizationServer = null;
            MessagingServer = null;
            ProgressInformationServer = null;
        }
    }
}
