using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Implementation;
using CoDIA.Services.Application.DataAccess.DataAccessService;

namespace RENVENIA.UploadDownloadManagerGui.Port
{
    /// <summary>
    /// Base subscription client for the software framework.
    /// </summary>
    public class UDMGUIBaseSubscriptionClient : ServiceBase, IBaseSubscriptionClient
    {
        #region class data

        /// <summary>
        /// Set only through ExternalRequiredBaseSubscriptionServer; every request method throws on
        /// null before that.
        /// </summary>
        private IBaseSubscriptionServer _BaseSubscriptionServer;

        #endregion

        #region IBaseSubscriptionClient members

        /// <summary>
        /// Occurs when PublishResponse is received.
        /// </summary>
        internal event ServiceEventHandler PublishResponseEvent;

        /// <summary>
        /// Occurs when PublishNotification is received.
        /// </summary>
        internal event ServiceEventHandler PublishNotificationEvent;

        /// <summary>
        /// Occurs when SubscribeResponse is received.
        /// </summary>
        internal event ServiceEventHandler SubscribeResponseEvent;

        /// <summary>
        /// Occurs when UnsubscribeResponse is received.
        /// </summary>
        internal event ServiceEventHandler UnsubscribeResponseEvent;

        #endregion

        #region IServiceClient members

        /// <summary>
        /// Sets the base subscription server.
        /// </summary>
        /// <value>The base subscription server.</value>
        public IBaseSubscriptionServer ExternalRequiredBaseSubscriptionServer
        {
            set
            {
                _BaseSubscriptionServer = value;
            }
        }

        #endregion

        #region IBaseSubscriptionClient members

        /// <summary>
        /// Called when response to PublishRequest is received.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="result">The result status of operation.</param>
        /// <param name="subscriptionId">The subscription subscriptionId.</param>
        /// <param name="data">The data.</param>
        public void PublishResponse(int requestID, CoDIAException result, int subscriptionId,
                                    SubscriptionData[] data)
        {
            // Trigger corresponding event
            if (PublishResponseEvent != null)
            {
                // subscriptionId is not forwarded to listeners; only requestID, result and data
                // are passed on.
                PublishResponseEvent(this, requestID, result, data);
            }
        }

        /// <summary>
        /// Called when subscription is created by CoDIA.
        /// </summary>
        /// <param name="subscriptionId">The subscription subscriptionId.</param>
        /// <param name="data">The data.</param>
        public void PublishNotification(int subscriptionId, SubscriptionData[] data)
        {
            // Trigger corresponding event
            if (PublishNotificationEvent != null)
            {
                // Unsolicited notifications carry no request id, so listeners match them by
                // subscriptionId.
                PublishNotificationEvent(this, subscriptionId, data);
            }
        }

        /// <summary>
        /// Called when response to SubscribeRequest is received.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="result">The result status of operation.</param>
        /// <param name="clientReferences">The client references.</param>
        /// <param name="subscriptionId">The subscription subscriptionId.</param>
        public void SubscribeResponse(int requestID, CoDIAException result,
                                      int[] clientReferences, int subscriptionId)
        {
            // Trigger corresponding event
            if (SubscribeResponseEvent != null)
            {
                // Listeners need subscriptionId from this response to unsubscribe later.
                SubscribeResponseEvent(this, requestID, result, clientReferences, subscriptionId);
            }
        }

        /// <summary>
        /// Called when response to UnsubscribeRequest is received.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="result">The result status of operation.</param>
        public void UnsubscribeResponse(int requestID, CoDIAException result)
        {
            // Trigger corresponding event
            if (UnsubscribeResponseEvent != null)
            {
                UnsubscribeResponseEvent(this, requestID, result);
            }
        }

        /// <summary>
        /// Sends a publish request with the specified request ID.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="subscriptionId">The subscription ID</param>
        public void PublishRequest(int requestID, int subscriptionId)
        {
            // PublishRequest sends a publish request to the server; the data arrives through
            // PublishResponseEvent.
            _BaseSubscriptionServer.PublishRequest(requestID, subscriptionId);
        }

        /// <summary>
        /// Subscribes the specified request ID.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="dataReferences">The data references.</param>
        public void SubscribeRequest(int requestID, DataReference[] dataReferences)
        {
            // The outcome and the new subscription id arrive later through SubscribeResponseEvent.
            _BaseSubscriptionServer.SubscribeRequest(requestID, dataReferences);
        }

        /// <summary>
        /// Sends an unsubscription request with the specified request ID.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="subscriptionId">The subscription subscriptionId.</param>
        public void UnsubscribeRequest(int requestID, int subscriptionId)
        {
            // Completion is reported through UnsubscribeResponseEvent with the same requestID.
            _BaseSubscriptionServer.UnsubscribeRequest(requestID, subscriptionId);
        }

        #endregion
    }
}
