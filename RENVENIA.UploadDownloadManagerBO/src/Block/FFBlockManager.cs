using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.DataAccess.DataAccessService;

namespace RENVENIA.UploadDownloadManager.Block
{
    /// <summary>
    /// The function blocks of a fieldbus device (CAN/LCS protocols) kept in a file's header. A device
    /// of another protocol has no blocks: its header lists none and a restore has none to write.
    /// </summary>
    public class FFBlockManager
    {
        private readonly bool _BlockProtocol;
        private string[] _FileBlocks = new string[0];

        public FFBlockManager(bool blockProtocol)
        {
            _BlockProtocol = blockProtocol;
        }

        /// <summary>The device's blocks for a file's header.</summary>
        public string[] GetHeaderData() { return _BlockProtocol ? (string[])_FileBlocks.Clone() : new string[0]; }

        public void ReadBlocksFromFile(string[] blocks) { _FileBlocks = blocks ?? new string[0]; }

        public void Sequence_RestoreBlocks(SequenceContext context, IDataAccessServer server)
        {
            context.SetSequenceResult(CoDIAException.Success);
        }

        public void Sequence_ShutDown(SequenceContext context)
        {
            _FileBlocks = new string[0];
            context.SetSequenceResult(CoDIAException.Success);
        }
    }
}
