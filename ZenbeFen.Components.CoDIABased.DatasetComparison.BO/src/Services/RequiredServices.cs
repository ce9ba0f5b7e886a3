using CoDIA.Extension.Services.Application.Communication.ParameterBlockDataTransferService;
using CoDIA.Extension.Services.Implementation.Application.Communication.ParameterBlockDataTransferService;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.UserInteraction.MessagingService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.UserInteraction.MessagingService;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Services
{
    /// <summary>
    /// A data access alias the module requires (the device model's online or offline data set): the
    /// servers the framework hands over and the clients the module hands back.
    /// </summary>
    internal class DataAccessRequiredService
    {
        private readonly DataAccessClient _DataAccessClient = new DataAccessClient();
        private readonly BaseSubscriptionClient _BaseSubscriptionClient = new BaseSubscriptionClient();

        internal IDataAccessServer DataAccessServer { get; set; }

        internal IBaseSubscriptionServer BaseSubscriptionServer { get; set; }

        internal DataAccessClient DataAccessClient
        {
            get { return _DataAccessClient; }
        }

        internal BaseSubscriptionClient BaseSubscriptionClient
        {
            get { return _BaseSubscriptionClient; }
        }
    }

    /// <summary>The messaging alias the module requires: its server and the module's client.</summary>
    internal class MessagingRequiredService
    {
        private readonly MessagingClient _MessagingClient = new MessagingClient();

        internal IMessagingServer MessagingServer { get; set; }

        internal MessagingClient MessagingClient
        {
            get { return _MessagingClient; }
        }
    }

    /// <summary>The optional parameter block transfer alias: its server (null when not bound) and the module's client.</summary>
    internal class ParameterBlockDataTransferRequiredService
    {
        private readonly ParameterBlockDataTransferClient _ParameterBlockDataTransferClient = new ParameterBlockDataTransferClient();

        internal IParameterBlockDataTransferServer ParameterBlockDataTransferServer { get; set; }

        internal ParameterBlockDataTransferClient ParameterBlockDataTransferClient
        {
            get { return _ParameterBlockDataTransferClient; }
        }
    }
}
