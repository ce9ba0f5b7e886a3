using System.Collections.Generic;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;
using Xunit;

namespace dTRANS_T07.Tests.Host
{
    /// <summary>
    /// The generated sequence form as the code writes it (entry, proxy, impl with ExecutionPosition,
    /// WaitForResponse and PushObject/PopObject), against a server that answers after the request
    /// call returned (the sequence must suspend and be re-entered at its saved position) and that
    /// answers inside the call (the sequence goes on inline); and the source form (Yield, then
    /// ExecutionResult).
    /// </summary>
    public class SequenceRuntimeTests
    {
        private class LateServer : IDataAccessServer
        {
            public readonly Queue<int> Pending = new Queue<int>();
            public readonly IDataAccessClient Client = new DataAccessClient();

            /// <summary>When set, the next request is answered inside the request call.</summary>
            public string AnswerAtOnce;

            public void ReadDataObjectsRequest(int requestID, DataReference[] dataReferences)
            {
                Pending.Enqueue(requestID);
                if (AnswerAtOnce != null) Answer(AnswerAtOnce);
            }

            public void WriteDataObjectsRequest(int requestID, WriteRequestData[] writeRequestData) { }

            public void Answer(string value)
            {
                Client.ReadDataObjectsResponse(Pending.Dequeue(), CoDIAException.Success, new[] { new ReadResponseData(new StringValue(value), 7, null) });
            }
        }

        private readonly LateServer _Server = new LateServer();

        private void Sequence_ReadTwice(SequenceContext context, string prefix)
        {
            if (context == null) context = new SequenceContext();
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_ReadTwice_Proxy);
            CoRoutine.ExecuteSequence(context, new object[] { prefix });
        }

        private void Sequence_ReadTwice_Proxy(SequenceContext context)
        {
            Sequence_ReadTwice_Impl(context, (string)context.SequenceParameters[0]);
        }

        private void Sequence_ReadTwice_Impl(SequenceContext context, string prefix)
        {
            string first = null;
            if (context.ExecutionPosition > 0)
            {
                first = (string)context.PopObject();
            }
            switch (context.ExecutionPosition)
            {
                case 0:
                    _Server.ReadDataObjectsRequest(context.RequestIdentifier, new[] { new DataReference(new DataObjectReferenceValue("a"), 7) });
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        context.PushObject(first);
                        return;
                    }
                    goto case 1;
                case 1:
                    first = prefix + ReadDataObjectsResponse.FromResult(context.ExecutionResult).DataObjects[0].Value;
                    _Server.ReadDataObjectsRequest(context.RequestIdentifier, new[] { new DataReference(new DataObjectReferenceValue("b"), 7) });
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        context.PushObject(first);
                        return;
                    }
                    goto case 2;
                case 2:
                    context.SetSequenceResult(CoDIAException.Success, first + ReadDataObjectsResponse.FromResult(context.ExecutionResult).DataObjects[0].Value);
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
        }

        /// <summary>Parent waiting on a child in the same generated form; the child's result becomes the parent's.</summary>
        private void Sequence_Parent_Impl(SequenceContext context)
        {
            switch (context.ExecutionPosition)
            {
                case 0:
                    Sequence_ReadTwice(context.NewChild(), ">");
                    context.Yield();
                    if (context.WaitForResponse(1)) return;
                    goto case 1;
                case 1:
                    context.SetSequenceResult(CoDIAException.Success, "parent got " + context.ExecutionResult.Result.ToObject());
                    return;
            }
        }

        /// <summary>Source form: a request answered at once, read after Yield, the result set for the parent.</summary>
        [SynchronousExecutionAllowed]
        private void Sequence_ReadLabel_Sub(SequenceContext context, string name)
        {
            _Server.ReadDataObjectsRequest(context.RequestIdentifier, new[] { new DataReference(new DataObjectReferenceValue(name), 7) });
            context.Yield();
            context.SetSequenceResult(CoDIAException.Success, new object[] { "label " + ReadDataObjectsResponse.FromResult(context.ExecutionResult).DataObjects[0].Value });
        }

        /// <summary>Source form: the child method runs inline in a child context; Yield takes over its result.</summary>
        [SynchronousExecutionAllowed]
        private void Sequence_ReadLabel(SequenceContext context)
        {
            Sequence_ReadLabel_Sub(context.NewChild(), "a");
            context.Yield();
            context.SetSequenceResult(CoDIAException.Success, new object[] { context.ExecutionResult.Result.ResponseParameters[0] + "!" });
        }

        [Fact]
        public void InTheSourceFormYieldTakesOverTheAnswerAndTheResultOfAChildRunInline()
        {
            _Server.AnswerAtOnce = "x";
            SequenceContext context = new SequenceContext();
            context.ContextInformation.SequenceFunction = Sequence_ReadLabel;
            CoRoutine.ExecuteSequence(context);

            Assert.True(context.IsDisposed());
            Assert.Equal("label x!", context.ExecutionResult.Result.ToObject());
        }

        [Fact]
        public void AnswersLateOrAtOnceLeadTheSequenceThroughItsPositionsAndReachTheWaitingParent()
        {
            SequenceContext parent = new SequenceContext();
            parent.ContextInformation.SequenceFunction = Sequence_Parent_Impl;
            CoRoutine.ExecuteSequence(parent);
            Assert.False(parent.IsDisposed());

            _Server.AnswerAtOnce = "y";
            _Server.Answer("x");

            Assert.True(parent.IsDisposed());
            Assert.Equal("parent got >xy", parent.ExecutionResult.Result.ToObject());
        }
    }
}
