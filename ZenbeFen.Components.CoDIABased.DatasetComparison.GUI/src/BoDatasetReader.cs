using System;

using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.ExceptionHandling;
using CoDIA.Infrastructure.ExceptionHandling.ProgrammingErrors;
using CoDIA.Infrastructure.DesignByContract;

using CoDIA.BasicDataTypes;
using CoDIA.Extension.DataTypes.BuiltIn;
using CoDIA.BasicDataTypes.BuiltIn;

using CoDIA.Services.AbstractService;
using CS_DataAccess = CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using DataAccessClientData = CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;

using ZenbeFen.Components.CoDIABased.DatasetComparison.Service;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI
{
    /// <summary>
    /// Wrapper for the data access layer
    /// </summary>
    public class BoDatasetReader
    {
        private CS_DataAccess.IDataAccessServer _Server;

        /// <summary>
        /// Event that occurs when read process is completed
        /// </summary>
        public event BoDatasetReadCompletedHandler OnReadCompleted;

        /// <summary>
        /// Initialize object and sets dataaccess service
        /// </summary>
        public BoDatasetReader(CS_DataAccess.IDataAccessServer server)
        {
            _Server = server;
        }


        /// <summary>
        /// A co-routine step that the sequence runtime runs once per position. Position 0 sends the
        /// request and yields. Position 1 handles the response. A negative position or one above 1
        /// throws.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void ReadImplementation(SequenceContext context, params BoDatasetMemberId[] members)
        {
            DataAccessClientData.ReadDataObjectsResponse    response;
            ReadResponseData[]                              values;
            int                                             valuesCount;
            BoDatasetMemberId[]                             resultMembers;
            CoDIAValue[]                                    resultValues;
            int                                             i;

            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.SequenceRunning;

            // The execution is already finished
            if (context.ExecutionPosition > 1)
            {
                throw new ExecutionFinishedException();
            }

            // Function execution starts to be invoked by the calling co-routine or user interface. All one-time initializations like gaining access to shared resources or initializing local containers
            // happen here.
            if (context.ExecutionPosition == 0)
            {
                DataReference[]     dataObjects;

                DbC.RequireParameterNotNull(this, members);
                // Requires a subscriber, because the event is the only way the result reaches the
                // caller.
                DbC.Require(this, OnReadCompleted != null, "Required registring to event 'OnReadCompleted'. Otherwise data from response cannot be transferred to caller");

                dataObjects = new DataReference[members.Length];
                for(i=0; i < members.Length; i++)
                {
                    // Each member's enum value is passed as the client reference, so the response
                    // can be mapped back to a BoDatasetMemberId.
                    dataObjects[i] = new DataReference(new DataObjectReferenceValue(BoDatasetNames.FromMemberId(members[i])), (int)members[i]);
                }
                
                _Server.ReadDataObjectsRequest(context.RequestIdentifier, dataObjects);    

                // Yield enables other co-routines to be executed.
                context.Yield();

                // The execution is continued when the response is received
                if (context.WaitForResponse(1) == true)
                {
                    return;
                }
                // When WaitForResponse returns false, the code falls through so that the finished
                // state is still set below.
                context.BreakAfterYield = true;
                // WaitForResponse returns false when the execution context has been disposed,
                // then the execution goes on so ExecutionState can be set to finished
            }

            // This part is executed when the response was retrieved
            if(context.ExecutionResult.IsSuccessful() == false)
            {
                // On failure, both arrays passed to the handler are null.
                OnReadCompleted(this, context.ExecutionResult, null, null);
            }
            else
            {
                response = context.ExecutionResult.Result as DataAccessClientData.ReadDataObjectsResponse;
                DbC.Require(this, response != null, "Expected DataAccessClientData.ReadDataObjectsResponse");

                values      = response.DataObjects;
                valuesCount = values.Length;

                resultMembers = new BoDatasetMemberId[valuesCount];
                resultValues = new CoDIAValue[valuesCount];
                for (i = 0; i < valuesCount; i++)
                {
                    // The order and number of members follow the response, not the request.
                    resultMembers[i] = (BoDatasetMemberId)values[i].ClientReference;
                    resultValues[i] = values[i].Value;
                }

                OnReadCompleted(this, context.ExecutionResult, resultMembers, resultValues);
            }

            context.ExecutionState = CoDIA.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.SequenceFinished;
        }

        [SequenceImplementationFound(SequenceSynchronizationType.RequestInBackground)]
        [SynchronousExecutionAllowed]
        private void ReadProxy(SequenceContext context)
        {
            // The members array is wrapped as the single sequence parameter in Sequence_Read, so
            // index 0 holds all members.
            object[] parameters = context.SequenceParameters;
            ReadImplementation(context, (BoDatasetMemberId[])parameters[0]);
        }

        /// <summary>
        /// Reads the given members of the dataset. The result is passed by the event OnReadCompleted.
        /// </summary>
        public void Sequence_Read(SequenceContext context, params BoDatasetMemberId[] members)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(ReadProxy);

            // A null context starts a fresh sequence. A disposed context cannot be reused.
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, new object[] { members });
        }


        public delegate void BoDatasetReadCompletedHandler(object sender, ExecutionResult result, BoDatasetMemberId[] member, CoDIAValue[] value);
    }
}
