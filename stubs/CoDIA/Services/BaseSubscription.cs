// Stand-in for CoDIA's base-subscription service contract (CoDIA.Services.Application.DataAccess.
// BaseSubscriptionService) and its client class: a consumer subscribes data objects and is told of
// their values through PublishNotification (the client's Published event); the answers to its
// requests resume the waiting sequence.
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;

namespace CoDIA.Services.Application.DataAccess
{
    /// <summary>A published value; ValueChanged tells whether it differs from the last one published.</summary>
    public class SubscriptionData : DataContainer
    {
        public SubscriptionData(CoDIAValue value, int clientReference, bool valueChanged, IBasicDataObjectFlagsValue flags) : base(value, clientReference)
        {
            ValueChanged = valueChanged;
            Flags = flags;
        }

        public bool ValueChanged { get; private set; }

        public IBasicDataObjectFlagsValue Flags { get; private set; }
    }
}

namespace CoDIA.Services.Application.DataAccess.BaseSubscriptionService
{
    public interface IBaseSubscriptionServer : IAbstractServer
    {
        void SubscribeRequest(int requestID, DataReference[] dataReferences);

        void UnsubscribeRequest(int requestID, int subscriptionId);

        /// <summary>Asks for the current values of a subscription; they arrive in PublishResponse.</summary>
        void PublishRequest(int requestID, int subscriptionId);
    }

    public interface IBaseSubscriptionClient : IAbstractClient
    {
        void SubscribeResponse(int requestID, CoDIAException result, int[] clientReferences, int subscriptionId);

        void UnsubscribeResponse(int requestID, CoDIAException result);

        void PublishNotification(int subscriptionId, SubscriptionData[] data);

        void PublishResponse(int requestID, CoDIAException result, int subscriptionId, SubscriptionData[] data);
    }
}

namespace CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClientData
{
    public class SubscribeResponse : AsyncResult
    {
        public SubscribeResponse(int requestID, CoDIAException result, int[] clientReferences, int subscriptionId) : base(result)
        {
            ClientReferences = clientReferences ?? new int[0];
            SubscriptionId = subscriptionId;
        }

        public int[] ClientReferences { get; private set; }

        public int SubscriptionId { get; private set; }

        public static SubscribeResponse FromResult(ExecutionResult result) { return (SubscribeResponse)result.Result; }
    }

    public class UnsubscribeResponse : AsyncResult
    {
        public UnsubscribeResponse(int requestID, CoDIAException result) : base(result) { }

        public static UnsubscribeResponse FromResult(ExecutionResult result) { return (UnsubscribeResponse)result.Result; }
    }
}

namespace CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService
{
    using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClientData;

    public class BaseSubscriptionClient : IBaseSubscriptionClient
    {
        public delegate void PublishedEventHandler(int subscriptionId, SubscriptionData[] data);

        public event PublishedEventHandler Published;

        public void SubscribeResponse(int requestID, CoDIAException result, int[] clientReferences, int subscriptionId)
        {
            CoRoutine.ContinueSequence(requestID, new SubscribeResponse(requestID, result, clientReferences, subscriptionId));
        }

        public void UnsubscribeResponse(int requestID, CoDIAException result)
        {
            CoRoutine.ContinueSequence(requestID, new UnsubscribeResponse(requestID, result));
        }

        public void PublishResponse(int requestID, CoDIAException result, int subscriptionId, SubscriptionData[] data)
        {
            CoRoutine.ContinueSequence(requestID, new AsyncResult(result));
            if (result.IsSuccess()) PublishNotification(subscriptionId, data);
        }

        public void PublishNotification(int subscriptionId, SubscriptionData[] data)
        {
            // A publication nobody listens to yet (a subscriber that listens once its subscription is
            // confirmed) arrives as a notification of its own.
            if (Published != null) Published(subscriptionId, data);
            else CoDIA.Services.ClientNotification.Deliver(delegate { if (Published != null) Published(subscriptionId, data); });
        }
    }
}
