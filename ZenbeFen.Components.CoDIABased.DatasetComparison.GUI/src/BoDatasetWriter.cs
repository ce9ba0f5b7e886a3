/*
 * Writes one member of a business-object dataset to a data access server as a resumable sequence,
 * then reports the outcome through the OnWritten event. Sequence_Write prepares a SequenceContext
 * and hands it to CoRoutine, which calls the proxy. The proxy unpacks the stored parameters and
 * runs the implementation. At position 0 the implementation sends the write request. If it must
 * wait for the reply, it saves its locals on the context stack and returns, to be re-entered at
 * position 1, where it logs a failure, raises OnWritten and marks the context finished.
 */
using System;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Services;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.BasicDataTypes;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service;


namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI
{
    public class BoDatasetWriter
    {
        /// <summary>
        /// Subscribers receive the server's execution result with the member and value that were
        /// written, whether or not the write succeeded.
        /// </summary>
        public delegate void BoDatasetWrittenHandler(object sender, ExecutionResult result, BoDatasetMemberId member, object value);
        public event BoDatasetWrittenHandler OnWritten;

        /// <summary>
        /// Set by the constructor and used for every write request.
        /// </summary>
        private IDataAccessServer _Server;

        /// <summary>
        /// Constructs a new instance of the BoDatasetWriter class
        /// </summary>
        /// <param name="server">IDataAccessServer is used to communicate with data access servers</param>
        public BoDatasetWriter(IDataAccessServer server)
        {
            _Server = server;
        }

        /// <summary>
        /// Asynchronous interface of the method Write()
        /// </summary>
        /// <param name="context">The execution context of the asynchronous method call</param>
        public void Sequence_Write(SequenceContext context, BoDatasetMemberId member, object value)
        {
            // A null context starts a fresh sequence, so callers can pass null for a one-off
            // write.
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            // The proxy is registered as the function CoRoutine runs, and member and value travel
            // as parameters 0 and 1, which the proxy casts back.
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_Write_Proxy_da4c2cb8);
            CoRoutine.ExecuteSequence(context, new object[] { member, value });
        }

        [SequenceImplementationFound(SequenceSynchronizationType.BySuspension)]
        private void Sequence_Write_Proxy_da4c2cb8(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_Write_Impl_da4c2cb8(context, (BoDatasetMemberId)parameters[0], (object)parameters[1]);
        }

        private void Sequence_Write_Impl_da4c2cb8(SequenceContext context, BoDatasetMemberId member, object value)
        {
            #region declarations
            WriteRequestData[] requestData;
            bool mShowOnlyDifferences = false;
            int mDisplayDataChanged = 0;
            BoDatasetWrittenHandler mOnWritten = null;
            BoDatasetMemberId member_Var;
            #endregion

            // A negative position means the sequence was never started, and a position above 1 is
            // rejected by the default case below.
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // On re-entry the saved locals are popped in the reverse of the order they were pushed
            // at suspension, because the context behaves as a stack, so changing either order
            // means changing the other.
            if (context.ExecutionPosition > 0)
            {
                member_Var = (BoDatasetMemberId)context.PopObject();
                mOnWritten = (BoDatasetWrittenHandler)context.PopObject();
                mDisplayDataChanged = (Int32)context.PopObject();
                mShowOnlyDifferences = (Boolean)context.PopObject();
                requestData = (WriteRequestData[])context.PopObject();
            }
            else
            {
                requestData = new WriteRequestData[1];
                member_Var = member;
            }

            switch (context.ExecutionPosition)
            {
                case 0:
                    {
                        switch (member_Var)
                        {
                            case BoDatasetMemberId.ShowDifferencesOnly:
                                {
                                    // The value must be a boxed Boolean here and a boxed Int32 for
                                    // DisplayChanged, or the unboxing cast throws; for example, a
                                    // boxed long 5 fails where a boxed int 5 succeeds.
                                    mShowOnlyDifferences = (Boolean)value;
                                    requestData[0] = new WriteRequestData(new DataObjectReferenceValue(BoDatasetNames.ShowOnlyDifferences), (int)member_Var, new BooleanValue(mShowOnlyDifferences));
                                    break;
                                }
                            case BoDatasetMemberId.DisplayChanged:
                                {
                                    mDisplayDataChanged = (Int32)value;
                                    requestData[0] = new WriteRequestData(new DataObjectReferenceValue(BoDatasetNames.DisplayDataChanged), (int)member_Var, new I32Value(mDisplayDataChanged));
                                    break;
                                }
                            default:
                                {
                                    // Any member id other than the two handled above reaches this
                                    // contract failure.
                                    DbC.Fail(this, "Unhandled case BoDatasetMemberId = " + member_Var);
                                    break;
                                }
                        }

                        // The context's request identifier ties the server's reply to this
                        // sequence.
                        this._Server.WriteDataObjectsRequest(context.RequestIdentifier, requestData);
                        context.Yield();

                        // When this returns true the reply is still outstanding, so the state is
                        // saved and the method returns; otherwise control falls straight through
                        // to case 1 in the same call.
                        if (context.WaitForResponse(1))
                        {
                            context.PushObject(requestData);
                            context.PushObject(mShowOnlyDifferences);
                            context.PushObject(mDisplayDataChanged);
                            context.PushObject(mOnWritten);
                            context.PushObject(member_Var);
                            context.BreakAfterYield = true;
                            // Member and value are written back so the proxy can pass them again
                            // when the sequence resumes.
                            context.SequenceParameters[0] = member;
                            context.SequenceParameters[1] = value;
                            break;
                        }

                        goto case 1;
                    }
                case 1:
                    {
                        // A failure is only logged; subscribers still receive the result and
                        // decide what to do.
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            Log.Error(this, "Writing failed");
                        }

                        if (OnWritten != null)
                        {
                            OnWritten(this, context.ExecutionResult, member_Var, value);
                        }

                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

                        break;
                    }
                default:
                    {
                        throw new ExecutionFinishedException();
                    }
            }
            return;
        }
    }
}
