/*
 * Tracks a device connection state through a base subscription and turns it into a CanCommunicate
 * flag with a change event. Initialize must supply the subscription server and client before
 * either sequence runs. Sequence_StartObserveConnectionState subscribes two data items and
 * attaches a handler to the client's Published event, and Sequence_StopObserveConnectionState
 * detaches that handler and unsubscribes. Each public sequence method puts a proxy into the
 * context, which calls the matching _Impl method, and hands the context to
 * CoRoutine.ExecuteSequence. Published data for the connection state item sets the flag to true or
 * false and raises ConnectionStateChanged; other states are ignored or only logged.
 */
using System;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service;
using CoDIA;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.DataTypes;
using CoDIA.Infrastructure;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using BaseSubscriptionClientData = CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClientData;
using CoDIA.Services.Infrastructure.DataAccess.BaseSubscriptionService;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI
{
    public class ConnectionStateObserver
    {
        /// <summary>
        /// Raised on every SetCanCommunicate call, even when the value does not change; handlers
        /// read CanCommunicate to learn the new value.
        /// </summary>
        internal delegate void ConnectionStateChangeDelegate();
        internal event ConnectionStateChangeDelegate ConnectionStateChanged;

        /// <summary>
        /// The integer values of these members, 0 and 1, are passed as client references when
        /// subscribing and come back in SubscriptionData.ClientReference, which the Published
        /// handler casts back to pick the item.
        /// </summary>
        private enum EClientRef
        {
            CommunicationEnabled,
            ConnectionState
        }

        /// <summary>
        /// -1 means no subscription is held; it is set from a successful subscribe response and
        /// reset after unsubscribing, and the start sequence asserts it is -1.
        /// </summary>
        private int _subscriptionId = -1;
        private IBaseSubscriptionServer _BaseSubscriptionServer;
        private BaseSubscriptionClient _BaseSubscriptionClient;
        private bool _CanCommunicate;
        private bool _ObserverActive;
        /// <summary>
        /// False until the first SetCanCommunicate call; CanCommunicate stays false while this is
        /// false, even though _CanCommunicate starts as true.
        /// </summary>
        private bool _CanCommunicateIsValid;

        /// <summary>
        /// Set only when the subscribe response succeeded and the Published handler was attached;
        /// the stop sequence detaches the handler only if this is set.
        /// </summary>
        private bool _IsSubscribed;

        public ConnectionStateObserver()
        {
            _subscriptionId = -1;
            _CanCommunicate = true;
            _CanCommunicateIsValid = false;
            _ObserverActive = false;
            _IsSubscribed = false;
        }

        /// <summary>
        /// Must run before either sequence, because both sequence implementations require these two
        /// members to be non-null.
        /// </summary>
        public void Initialize(IBaseSubscriptionServer baseSubscriptionServer, BaseSubscriptionClient baseSubscriptionClient)
        {
            _BaseSubscriptionServer = baseSubscriptionServer;
            _BaseSubscriptionClient = baseSubscriptionClient;
        }

        internal bool IsActive
        {
            get { return _ObserverActive; }
        }

        /// <summary>
        /// Sends the subscribe request and waits for its response inside the coroutine, returning
        /// at once when the observer is already active. _ObserverActive is set before subscribing,
        /// so a second start is skipped while the first is still waiting, and also after a failed
        /// subscribe.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_StartObserveConnectionState_Impl(SequenceContext context)
        {
            BaseSubscriptionClientData.SubscribeResponse subscribeResponse;
            {
                if (_ObserverActive)
                {
                    return;
                }

                _ObserverActive = true;

                DbC.RequireMemberNotNull(this, _BaseSubscriptionServer, _BaseSubscriptionClient);
                DbC.Assert(this, _subscriptionId == -1, "observer already started");

                // Subscribe
                DataReference[] subscriptionList = new DataReference[2];
                // The second argument is the client reference that published data carries back, so
                // each item can be matched to its EClientRef member.
                subscriptionList[0] = new DataReference(new DataObjectReferenceValue("CommunicationInformation.CommunicationEnabled"), (int)EClientRef.CommunicationEnabled);
                subscriptionList[1] = new DataReference(new DataObjectReferenceValue("CommunicationInformation.ConnectionState"), (int)EClientRef.ConnectionState);
                _BaseSubscriptionServer.SubscribeRequest(context.RequestIdentifier, subscriptionList);

                // After yielding, the sequence waits for one response; if that wait returns false,
                // the context is marked to break after the yield before the result is read.
                context.Yield();
                if (!context.WaitForResponse(1))
                {
                    context.BreakAfterYield = true;
                }

                subscribeResponse = BaseSubscriptionClientData.SubscribeResponse.FromResult(context.ExecutionResult);

                // Only on success is the id stored and the handler attached; on failure
                // _subscriptionId stays -1 and no published data reaches this object.
                if (context.ExecutionResult.IsSuccessful())
                {
                    _subscriptionId = subscribeResponse.SubscriptionId;

                    _BaseSubscriptionClient.Published += _BaseSubscriptionClient_Published;
                    _IsSubscribed = true;
                }
            }
        }

        /// <summary>
        /// Proxy stored in the context as its SequenceFunction; it reads the sequence parameters
        /// but passes only the context on.
        /// </summary>
        [SequenceImplementationFound(SequenceSynchronizationType.SynchronousExecution)]
        [SynchronousExecutionAllowed]
        private void Sequence_StartObserveConnectionState_Proxy(SequenceContext context)
        {
            object[] parameterList = context.SequenceParameters;
            Sequence_StartObserveConnectionState_Impl(context);
        }

        /// <summary>
        /// A null context is replaced by a new one and a disposed context throws
        /// ObjectDisposedException; the sequence then runs with an empty parameter list.
        /// </summary>
        public void Sequence_StartObserveConnectionState(SequenceContext context)
        {
            SequenceFunction sequenceFunction = Sequence_StartObserveConnectionState_Proxy;

            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException(
                    "SequenceContext",
                    "Sequence execution is already finished and "
                    + "SequenceContext object is disposed. Re-create the "
                    + "SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] parameterList = new object[0];

            CoRoutine.ExecuteSequence(context, parameterList);
        }

        /// <summary>
        /// Runs only while active: clears the active flag, detaches the handler if one was
        /// attached, sends the unsubscribe request with the stored id, waits as the start sequence
        /// does, asserts success and resets the id to -1 so a later start passes its -1 assertion.
        /// </summary>
        private void Sequence_StopObserveConnectionState_Impl(SequenceContext context)
        {
            {
                if (IsActive)
                {
                    _ObserverActive = false;

                    DbC.RequireMemberNotNull(this, _BaseSubscriptionServer, _BaseSubscriptionClient);

                    if (_IsSubscribed)
                    {
                        _BaseSubscriptionClient.Published -= _BaseSubscriptionClient_Published;
                    }

                    // Unsubscribe
                    _BaseSubscriptionServer.UnsubscribeRequest(context.RequestIdentifier, _subscriptionId);

                    context.Yield();
                    if (!context.WaitForResponse(1))
                    {
                        context.BreakAfterYield = true;
                    }

                    BaseSubscriptionClientData.UnsubscribeResponse unsubscribeResponse = BaseSubscriptionClientData.UnsubscribeResponse.FromResult(context.ExecutionResult);
                    DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "could not successful unsubscribe SubscriptionId: " + _subscriptionId);

                    _subscriptionId = -1;
                }
            }
        }

        [SequenceImplementationFound(SequenceSynchronizationType.SynchronousExecution)]
        private void Sequence_StopObserveConnectionState_Proxy(SequenceContext context)
        {
            object[] parameterList = context.SequenceParameters;
            Sequence_StopObserveConnectionState_Impl(context);
        }

        /// <summary>
        /// Same context checks as the start wrapper, but it runs the stop proxy.
        /// </summary>
        public void Sequence_StopObserveConnectionState(SequenceContext context)
        {
            SequenceFunction sequenceFunction = Sequence_StopObserveConnectionState_Proxy;

            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException(
                    "SequenceContext",
                    "Sequence execution is already finished and "
                    + "SequenceContext object is disposed. Re-create the "
                    + "SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] parameterList = new object[0];

            CoRoutine.ExecuteSequence(context, parameterList);
        }

        /// <summary>
        /// Marks the flag valid before storing the value, so CanCommunicate reflects the stored
        /// value from the first call on.
        /// </summary>
        private void SetCanCommunicate(bool value)
        {
            _CanCommunicateIsValid = true;
            _CanCommunicate = value;
            if (ConnectionStateChanged != null)
            {
                ConnectionStateChanged.Invoke();
            }
        }

        /// <summary>
        /// Example: before any published state, _CanCommunicate is true but not valid, so this
        /// returns false; after a Comparing state it returns true, and after an Offline state it
        /// returns false.
        /// </summary>
        public bool CanCommunicate
        {
            get { return _CanCommunicate && _CanCommunicateIsValid; }
        }

        /// <summary>
        /// Handles only items whose value changed and whose flags do not mark them not applicable;
        /// each continue below moves on to the next item in the array.
        /// </summary>
        private void _BaseSubscriptionClient_Published(int subscriptionId, SubscriptionData[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                SubscriptionData item = data[i];
                if (item.ValueChanged && !item.Flags.IsNotApplicable)
                {
                    switch ((EClientRef)item.ClientReference)
                    {
                        // CommunicationEnabled is subscribed, but its changes leave the flag
                        // alone.
                        case EClientRef.CommunicationEnabled:
                            continue;

                        case EClientRef.ConnectionState:
                            {
                                // The published value must implement IConnectionStateDataType for
                                // this read to succeed.
                                EConnectionState state = (item.Value as IConnectionStateDataType).Value;
                                switch (state)
                                {
                                    // Ok and Readback leave the flag unchanged.
                                    case EConnectionState.Ok:
                                    case EConnectionState.Readback:
                                        continue;

                                    case EConnectionState.Comparing:
                                        SetCanCommunicate(true);
                                        continue;

                                    case EConnectionState.PrintInProgress:
                                        Log.Trace(this, "ignore changed connection state during printout: " + state);
                                        continue;

                                    // Offline, Online and SrvEvent set the flag to false after
                                    // logging a warning; any state not listed here reaches
                                    // DbC.Fail.
                                    case EConnectionState.Offline:
                                    case EConnectionState.Online:
                                    case EConnectionState.SrvEvent:
                                        Log.Warn(this, "cancel print due to new connection state: " + state);
                                        SetCanCommunicate(false);
                                        continue;

                                    default:
                                        DbC.Fail(this, "unknown connection state: " + state);
                                        continue;
                                }
                            }
                    }
                }
            }
        }
    }
}
