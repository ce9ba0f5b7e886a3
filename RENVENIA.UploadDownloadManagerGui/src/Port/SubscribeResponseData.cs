using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Implementation.Clients;

namespace RENVENIA.UploadDownloadManagerGui.Port
{
    /// <summary>
    /// Subscribe response data
    /// </summary>
    public class SubscribeResponseData : ServiceClientBaseData
    {
        /// <summary>
        /// Identifies the subscription for later unsubscribe and publish calls.
        /// </summary>
        private readonly int _SubscriptionId;
        private readonly int[] _ClientReferences;

        /// <summary>
        /// Initializes a new instance of the <see cref="SubscribeResponseData"/> class.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        /// <param name="result">The result.</param>
        /// <param name="clients">The client references.</param>
        /// <param name="subscriptionId">The subscription id.</param>
        public SubscribeResponseData(int requestId,
                                     CoDIAException result,
                                     int[] clients,
                                     int subscriptionId)
            :
                base(requestId, result)
        {
            // The array is kept as given, not copied, so changes by the caller show through
            // ClientReferences.
            _ClientReferences = clients;
            _SubscriptionId = subscriptionId;
        }

        /// <summary>
        /// Gets the client references.
        /// </summary>
        /// <value>The client references.</value>
        public int[] ClientReferences
        {
            get
            {
                return _ClientReferences;
            }
        }

        /// <summary>
        /// Gets the subscription id.
        /// </summary>
        /// <value>The subscription id.</value>
        public int SubscriptionID
        {
            get
            {
                return _SubscriptionId;
            }
        }
    }
}
