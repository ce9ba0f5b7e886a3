// Stand-in for the maker's device-model file library: the visitors a DEH block transfer hands to
// the device model's upload or download (EH.DeviceModel.DataAccess.Visitors): the reader visitor
// holds the .deh file whose values a download writes. The device-model stand-in does no DEH block
// transfer (the configuration's ArgumentsUpload/ArgumentsDownload are None), so nothing visits them.
using System.Collections;
using EH.DeviceModel.DataAccess.Data.FileStructure;

namespace EH.DeviceModel.DataAccess.Visitors
{
    public class DEHReaderVisitor
    {
        public DEHReaderVisitor(DEHFile file, Hashtable nameMapping, string uploadMenu, string[] headerOptions)
        {
            File = file;
        }

        public DEHFile File { get; private set; }
    }

    public class DEHWriterVisitor
    {
        public DEHWriterVisitor(Hashtable nameMapping, string debugFile)
        {
        }
    }
}
