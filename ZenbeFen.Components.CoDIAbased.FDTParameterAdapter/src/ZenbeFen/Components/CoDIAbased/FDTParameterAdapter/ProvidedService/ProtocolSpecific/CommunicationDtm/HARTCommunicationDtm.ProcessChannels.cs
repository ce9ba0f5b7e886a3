using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific.CommunicationDtm {
    public partial class HARTCommunicationDtm {
        /// <summary>
        /// The HART communication DTM has one process channel: the one whose id the frame set with
        /// the channel parameters (none while no id was set).
        /// </summary>
        private void Sequence_GetProcessChannelIdentifiers_Impl_cd7a97d7(SequenceContext context, FDTParameterAdapter main) {
            string channelId = _datasetContainer.BasicChannelParameters.ChannelId.Value;
            context.SetSequenceResult(CoDIAException.Success, new object[] { string.IsNullOrEmpty(channelId) ? new string[0] : new string[] { channelId } });
            context.ExecutionState = SequenceContext.SequenceExecutionState.done;
        }
    }
}
