using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Implementation.Clients;

namespace RENVENIA.UploadDownloadManagerGui.Port
{
    /// <summary>
    /// Notification data
    /// </summary>
    public class FunctionFinishedNotificationData : ServiceClientBaseData
    {
        /// <summary>
        /// The handle and result are stored as given, so a caller that mutates them later changes
        /// what listeners see.
        /// </summary>
        private readonly FunctionInstanceHandle _FunctionHandle;
        private readonly FunctionResult _FunctionResult;

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionFinishedNotificationData"/> class.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        /// <param name="result">The ret.</param>
        /// <param name="functionHandle">The function handle.</param>
        /// <param name="functionResult">The function result.</param>
        public FunctionFinishedNotificationData(int requestId,
                                                CoDIAException result,
                                                FunctionInstanceHandle functionHandle,
                                                FunctionResult functionResult)
            :
                base(requestId, result)
        {
            // Both values arrive with the finished notification and are kept unchanged for the
            // sequence that waited on it.
            _FunctionHandle = functionHandle;
            _FunctionResult = functionResult;
        }

        /// <summary>
        /// Gets the function handle.
        /// </summary>
        /// <value>The function handle.</value>
        public FunctionInstanceHandle Handle
        {
            get
            {
                return _FunctionHandle;
            }
        }

        /// <summary>
        /// Gets the function result.
        /// </summary>
        /// <value>The function result.</value>
        public FunctionResult Result
        {
            get
            {
                return _FunctionResult;
            }
        }
    }
}
