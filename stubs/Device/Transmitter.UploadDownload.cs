// Stand-in for the dTRANS T07 transmitter, part 4: the upload/download status register (UDL_STATUS,
// see description/udl.xml). A download that ended with warnings leaves the status "finished with
// warnings" until the host confirms it: writing the confirm operation code to UDL_OPCODE sets the
// status back to "no error".
namespace dTRANS_T07.Device
{
    public partial class Transmitter
    {
        public const ushort UploadDownloadConfirm = 5, UploadDownloadNoError = 0;

        private bool WriteUploadDownloadOperation(string name, object value)
        {
            if (name != "UDL_OPCODE") return false;
            if ((ushort)value == UploadDownloadConfirm) this["UDL_STATUS"] = UploadDownloadNoError;
            return true;
        }
    }
}
