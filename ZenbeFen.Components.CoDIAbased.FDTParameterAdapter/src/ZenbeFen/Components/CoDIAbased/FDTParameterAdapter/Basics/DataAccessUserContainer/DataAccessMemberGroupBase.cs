/*
 * Writes a group of data-access members to a device through a data access server.
 * GetWriteRequestData collects a request from each member that has a value. Sequence_Write runs an
 * asynchronous sequence: the public method binds a proxy into the SequenceContext and starts it
 * with the server and members as parameters, the proxy unpacks them, and the implementation sends
 * one write request, yields, and resumes later to report the result. State across the yield lives
 * on the context's object stack, pushed and popped in mirrored order.
 */
using System;
using System.Collections;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.DataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Extension.EDDDataTypes;

using CoDIA.Services.Application.DataAccess.DataAccessService;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.Basics.DataAccessUserContainer
{
    public class DataAccessMemberGroupBase
    {
        /// <summary>
        /// Returns DataAccessService.WriteRequestData-Array for writing
        /// a DataAccessMember-group to a device by a DataAccessServer.
        /// </summary>
        public WriteRequestData[] GetWriteRequestData(params DataAccessMemberBase[] selection)
        {
            ArrayList writeRequestDataList = new ArrayList();
            WriteRequestData[] writeRequestDataArray = null;

            // Members whose BaseValue is null are skipped, so the result can hold fewer entries
            // than the selection.
            foreach (DataAccessMemberBase memberBase in selection)
            {
                if (memberBase.BaseValue != null)
                {
                    writeRequestDataList.Add(memberBase.GetWriteRequestData());
                }


                // Rebuilt after every member, so the array is non-null once the selection has one
                // element even if nothing was added; an empty selection leaves it null and trips
                // the Ensure below.
                writeRequestDataArray = (WriteRequestData[])
                    (writeRequestDataList.ToArray(typeof(WriteRequestData)));
            }

            DbC.Ensure(this, (writeRequestDataArray != null),
                            "GetWriteRequestData() produced empty selection.");
            return writeRequestDataArray;
        }
        public void Sequence_Write(CoDIA.Infrastructure.AsynchronousExecution.SequenceContext context, CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessServer daServer, params DataAccessMemberBase[] writeValues)
        {
            // CoRoutine calls the proxy rather than the implementation, because the proxy reads
            // its arguments back out of SequenceParameters.
            CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceStart = new CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(this.Sequence_Write_Proxy_5edde3e7);
            // A null context starts a fresh sequence; a disposed one cannot be reused and throws.
            if ((context == null))
            {
                context = new CoDIA.Infrastructure.AsynchronousExecution.SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed." +
                        " Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceStart;
            // Order matters: the proxy expects the server at index 0 and the members at index 1.
            object[] sequenceParameters = new object[]{
                    daServer,
                    writeValues};
            CoDIA.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, sequenceParameters);
        }
        [CoDIA.Infrastructure.AsynchronousExecution.SynchronousExecutionAllowedAttribute()]
        private void Sequence_Write_Impl_5edde3e7(CoDIA.Infrastructure.AsynchronousExecution.SequenceContext context, CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessServer daServer, params DataAccessMemberBase[] writeValues)
        {
            CoDIA.Infrastructure.Exceptions.CoDIAException writeResult = null;
            string message = null;
            CoDIA.Services.Application.DataAccess.DataAccessService.WriteRequestData[] writeRequestDataArray = null;
            int index = 0;
            // A negative position means the coroutine never started this sequence.
            if ((context.ExecutionPosition < 0))
            {
                throw new CoDIA.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            }
            context.ExecutionState = CoDIA.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.SequenceRunning;
            // Any position other than 0 is a resumption, so the locals saved before the yield are
            // restored, popped in reverse of the push order below.
            if ((context.ExecutionPosition != 0))
            {
                message = ((string)(context.PopObject()));
                index = ((int)(context.PopObject()));
                writeRequestDataArray = ((CoDIA.Services.Application.DataAccess.DataAccessService.WriteRequestData[])(context.PopObject()));
                writeResult = ((CoDIA.Infrastructure.Exceptions.CoDIAException)(context.PopObject()));
            }
            // Position 0 runs the first leg, which builds and sends the request; position 1 skips
            // it and goes straight to evaluating the response; a position above 1 means the
            // sequence already finished.
            if ((context.ExecutionPosition != 1))
            {
                if ((context.ExecutionPosition > 1))
                {
                    throw new CoDIA.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
                }
                // Starts from success; only a failed execution result below replaces it.
                writeResult = CoDIA.Infrastructure.Exceptions.CoDIAException.Success;
                
                // Unlike GetWriteRequestData, every member contributes a request here, including
                // members whose BaseValue is null.
                writeRequestDataArray = new WriteRequestData[writeValues.Length];
                index = 0;
                while (index < writeValues.Length)
                {
                    writeRequestDataArray[index] = writeValues[index].GetWriteRequestData();
                    index++;
                }

                // A single request carries all members at once.
                daServer.WriteDataObjectsRequest(context.RequestIdentifier, writeRequestDataArray);
                context.Yield();
                // When WaitForResponse says the sequence must wait, the locals are saved and the
                // method returns, to be re-entered at position 1; otherwise execution falls
                // through to the result check.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(writeResult);
                    context.PushObject(writeRequestDataArray);
                    context.PushObject(index);
                    context.PushObject(message);
                    // The parameters are written back so the proxy passes the same server and
                    // members on re-entry.
                    object[] sequenceParameters = context.SequenceParameters;
                    sequenceParameters[0] = daServer;
                    sequenceParameters[1] = writeValues;
                    return;
                }
                context.BreakAfterYield = true;
            }
            // A failed execution result is logged and replaces the success value with an exception
            // wrapping the response code.
            if (!context.ExecutionResult.IsSuccessful())
            {
                message = "Could not successfully write parameters.";


                Log.Error(typeof(DataAccessContainerBase), message, (Exception)context.ExecutionResult.Result.ResponseCode);

                writeResult = new CoDIAException(message, (Exception)context.ExecutionResult.Result.ResponseCode);
            }
            // The outcome is stored on the context and the state is marked finished, so callers
            // read the result there rather than from a return value.
            context.SetSequenceResult(writeResult);
            context.ExecutionState = CoDIA.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.SequenceFinished;
        }
        [CoDIA.Infrastructure.AsynchronousExecution.SynchronousExecutionAllowedAttribute()]
        [CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute()]
        private void Sequence_Write_Proxy_5edde3e7(CoDIA.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            // The casts assume the layout built in Sequence_Write: the server at index 0 and the
            // member array at index 1.
            object[] sequenceParameters = context.SequenceParameters;
            this.Sequence_Write_Impl_5edde3e7(context, ((CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessServer)(sequenceParameters[0])), ((DataAccessMemberBase[])(sequenceParameters[1])));
        }
    }
}
