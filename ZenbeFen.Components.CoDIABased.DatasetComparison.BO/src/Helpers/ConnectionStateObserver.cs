/*
 * Watches the connection state through a subscription: Initialize supplies the server and client,
 * the start sequence subscribes two communication data objects and attaches the Published handler,
 * and the stop sequence detaches it and unsubscribes. _IsSubscribed and _SubscriptionId are the
 * state shared by the three paths. Start and stop each return at once when already in the wanted
 * state, so repeated calls do no harm. The handler acts only on changes of the connection state
 * that belong to its own subscription.
 */
using System;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.DataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClientData;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Helpers
{
    /// <summary>
    /// Watches the online data set's connection state while the module is active and raises Abort
    /// when the connection to the device is lost (the state turns Offline, Online or SrvEvent), so
    /// that a running read stops; IsConnectionLost tells it until the state is Comparing again. Same
    /// protocol as the GUI's observer.
    /// </summary>
    internal class ConnectionStateObserver
    {
        /// <summary>
        /// The values serve as client references of the two subscribed data objects (0 and 1), so
        /// the handler casts an item's client reference back to tell them apart.
        /// </summary>
        private enum EClientRef
        {
            CommunicationEnabled,
            ConnectionState
        }

        /// <summary>
        /// Stays -1 while no subscription is held, which makes the handler ignore every
        /// notification until a subscribe succeeds.
        /// </summary>
        private int _SubscriptionId = -1;
        private IBaseSubscriptionServer _BaseSubscriptionServer;
        private BaseSubscriptionClient _BaseSubscriptionClient;
        /// <summary>
        /// Set only after a successful subscribe; stop checks it, so stopping an observer that
        /// never started sends no request.
        /// </summary>
        private bool _IsSubscribed;

        internal delegate void AbortHandler();

        internal event AbortHandler Abort;

        /// <summary>True from a published lost connection until the state is Comparing again.</summary>
        internal bool IsConnectionLost { get; private set; }

        /// <summary>
        /// Must come before start: the start sequence requires both members to be non-null.
        /// </summary>
        internal void Initialize(IBaseSubscriptionServer baseSubscriptionServer, BaseSubscriptionClient baseSubscriptionClient)
        {
            _BaseSubscriptionServer = baseSubscriptionServer;
            _BaseSubscriptionClient = baseSubscriptionClient;
        }

        [SynchronousExecutionAllowed]
        internal void Sequence_StartObserveConnectionState(SequenceContext context)
        {
            // A null context marks a top-level call, so a new context runs the sequence on its
            // own.
            if (context == null)
            {
                context = new SequenceContext();
            }
            context.ContextInformation.SequenceFunction = Sequence_StartObserveConnectionState_Impl;
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        [SynchronousExecutionAllowed]
        private void Sequence_StartObserveConnectionState_Impl(SequenceContext context)
        {
            // A second start returns here, so Published is never hooked twice.
            if (_IsSubscribed)
            {
                return;
            }
            DbC.RequireMemberNotNull(this, _BaseSubscriptionServer, _BaseSubscriptionClient);

            DataReference[] subscriptionList = new DataReference[]
            {
                new DataReference(new DataObjectReferenceValue("CommunicationInformation.CommunicationEnabled"), (int)EClientRef.CommunicationEnabled),
                new DataReference(new DataObjectReferenceValue("CommunicationInformation.ConnectionState"), (int)EClientRef.ConnectionState)
            };
            _BaseSubscriptionServer.SubscribeRequest(context.RequestIdentifier, subscriptionList);
            context.Yield();

            if (context.ExecutionResult.IsSuccessful())
            {
                _SubscriptionId = SubscribeResponse.FromResult(context.ExecutionResult).SubscriptionId;
                // The handler is attached only once the subscription id is stored, so its id check
                // matches from the first notification.
                _BaseSubscriptionClient.Published += BaseSubscriptionClient_Published;
                _IsSubscribed = true;
            }
            else
            {
                // After a failed subscribe the observer stays unsubscribed and Abort cannot fire;
                // a later start tries again.
                Log.Warn(this, "The connection state cannot be observed: " + context.ExecutionResult.Result.ResponseCode.Message);
            }
        }

        [SynchronousExecutionAllowed]
        internal void Sequence_StopObserveConnectionState(SequenceContext context)
        {
            if (context == null)
            {
                context = new SequenceContext();
            }
            context.ContextInformation.SequenceFunction = Sequence_StopObserveConnectionState_Impl;
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        [SynchronousExecutionAllowed]
        private void Sequence_StopObserveConnectionState_Impl(SequenceContext context)
        {
            if (!_IsSubscribed)
            {
                return;
            }
            // The flag is cleared and the handler removed before the request, so no notification
            // is handled while the unsubscribe is pending.
            _IsSubscribed = false;
            _BaseSubscriptionClient.Published -= BaseSubscriptionClient_Published;
            _BaseSubscriptionServer.UnsubscribeRequest(context.RequestIdentifier, _SubscriptionId);
            context.Yield();
            DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "could not successful unsubscribe SubscriptionId: " + _SubscriptionId);
            // Reset only after the answer, so the assertion message can still name the id.
            _SubscriptionId = -1;
        }

        private void BaseSubscriptionClient_Published(int subscriptionId, SubscriptionData[] data)
        {
            // Published reports every subscription of the shared client; only this observer's id
            // counts.
            if (subscriptionId != _SubscriptionId)
            {
                return;
            }
            foreach (SubscriptionData item in data)
            {
                IConnectionStateDataType state = item.Value as IConnectionStateDataType;
                // Skips unchanged values, CommunicationEnabled items and values that are no
                // connection state, so a republished Comparing leaves everything as it was.
                if (!item.ValueChanged || (EClientRef)item.ClientReference != EClientRef.ConnectionState || state == null)
                {
                    continue;
                }
                // States not listed leave IsConnectionLost unchanged; each lost-state item in one
                // batch raises Abort again.
                switch (state.Value)
                {
                    case EConnectionState.Comparing:
                        IsConnectionLost = false;
                        break;
                    case EConnectionState.Offline:
                    case EConnectionState.Online:
                    case EConnectionState.SrvEvent:
                        IsConnectionLost = true;
                        Log.Warn(this, "abort due to new connection state: " + state.Value);
                        if (Abort != null)
                        {
                            Abort();
                        }
                        break;
                }
            }
        }
    }
}
