/*
 * Checks the Save/Restore business object module through its ports, the way its user interface
 * uses them. Data objects are written through UDM_DataAccessServerPort, and functions such as
 * SaveFile, RestoreFile, DTM_Upload and DTM_Download are invoked through FunctionExecutionPort.
 * Results are checked on the module's data root, the offline data set, the simulated device and
 * files read back with FileDataset. The small client classes store each response in fields that
 * the tests read right after the request, so the tests rely on the response having arrived by
 * then. The frame's own upload, download and cancel are driven through the frame module's main
 * port.
 */
using System.Collections;
using System.IO;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using dTRANS_T07.Tests.DeviceModel;
using FdtFrame;
using CoDIA.Services.Application.Communication.UploadDownloadService;
using EH.DeviceModel.DataAccess.Data;
using EH.DeviceModel.DataAccess.Data.BinaryHeader;
using EH.DeviceModel.DataAccess.Data.FileStructure;
using RENVENIA.UploadDownloadManagerBO.Data;
using RENVENIA.UploadDownloadManagerBO.Port;
using Xunit;

namespace dTRANS_T07.Tests.SaveRestore
{
    /// <summary>The Save/Restore business object (folder 018) in the DTM started as the frame starts it.</summary>
    [Collection("Save/Restore")]
    public class SaveRestoreTests : DeviceModelServer
    {
        /// <summary>
        /// One new folder under the temp path for each test instance, so the saved files of
        /// different tests stay apart.
        /// </summary>
        private readonly string _Directory = Path.Combine(Path.GetTempPath(), "udm-" + System.Guid.NewGuid().ToString("N"));

        public SaveRestoreTests() { Directory.CreateDirectory(_Directory); }

        /// <summary>
        /// Looked up on the server on every access rather than stored.
        /// </summary>
        private Module Udm { get { return Server.GetModule("UploadDownloadManagerBO"); } }

        /// <summary>
        /// The module's data root: its proposed file, info text and classification, mirrored status
        /// and data set choice.
        /// </summary>
        private UDMDataRoot Data { get { return ((UDMDataSet)Udm.Dataset).Root; } }

        /// <summary>
        /// Records the last start, cancel and end results and the handle of the started function,
        /// for the asserts.
        /// </summary>
        private class FunctionClient : IFunctionExecutionClient
        {
            public CoDIAException Started;
            public CoDIAException Finished;
            public CoDIAException Canceled;
            public FunctionInstanceHandle Handle;
            public System.Action OnProgress;

            public void InvokeFunctionResponse(int requestID, CoDIAException result, FunctionInstanceHandle functionHandle) { Started = result; Handle = functionHandle; }
            public void CancelResponse(int requestID, CoDIAException result, FunctionInstanceHandle functionHandle) { Canceled = result; }
            /// <summary>
            /// Runs the pending progress action at most once. It is taken and cleared before it
            /// runs, so a later notification, even one raised from inside the action, finds nothing
            /// to run.
            /// </summary>
            public void ProgressNotification(FunctionInstanceHandle functionHandle, LocalizedStringValue text, uint percent)
            {
                System.Action onProgress = OnProgress;
                OnProgress = null;
                if (onProgress != null) onProgress();
            }
            /// <summary>The first end reported since the function was started.</summary>
            public void FunctionFinishedNotification(CoDIAException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult) { Finished = Finished ?? result; }
        }

        /// <summary>
        /// Keeps only the result of the latest read or write response.
        /// </summary>
        private class DataClient : IDataAccessClient
        {
            public CoDIAException Result;
            public void ReadDataObjectsResponse(int requestID, CoDIAException result, ReadResponseData[] dataObjects) { Result = result; }
            public void WriteDataObjectsResponse(int requestID, CoDIAException result, int[] clientReferences) { Result = result; }
        }

        /// <summary>Writes the module's data objects through its data port, as the Save/Restore user interface does.</summary>
        private void WriteModule(params object[] nameValuePairs)
        {
            DataClient client = new DataClient();
            // Names sit at even indexes and their values at the following odd ones. An unpaired
            // last element is dropped by the integer division. The pair's index becomes its client
            // reference: ("A", x, "B", y) gives two entries with references 0 and 1.
            WriteRequestData[] data = new WriteRequestData[nameValuePairs.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = new WriteRequestData(new DataObjectReferenceValue((string)nameValuePairs[2 * i]), i, (CoDIAValue)nameValuePairs[2 * i + 1]);
            }
            ((DataAccessServerPort)Udm.GetPort("UDM_DataAccessServerPort")).GetService(client).WriteDataObjectsRequest(1, data);
            Assert.True(client.Result.IsSuccess(), client.Result.Message);
        }

        /// <summary>The function port keeps the client of its first consumer: one client serves the test.</summary>
        private readonly FunctionClient _FunctionClient = new FunctionClient();

        /// <summary>
        /// Finished is cleared first because the client keeps only the first end it is told of.
        /// Without the clearing, a second function in the same test would show the previous result.
        /// Started and Canceled are not cleared.
        /// </summary>
        private FunctionClient Invoke(string function)
        {
            _FunctionClient.Finished = null;
            ((FunctionExecutionServerPort)Udm.GetPort("FunctionExecutionPort")).GetService(_FunctionClient).InvokeFunctionRequest(1, new FunctionIdentifier(function), null);
            return _FunctionClient;
        }

        /// <summary>
        /// Writes the target name and folder into SaveFile, runs the function and returns the full
        /// path it must have written.
        /// </summary>
        private string Save(string fileName)
        {
            WriteModule("SaveFile.FileName", new StringValue(fileName), "SaveFile.DirectoryName", new StringValue(_Directory));
            FunctionClient client = Invoke("SaveFile");
            Assert.True(client.Finished.IsSuccess(), client.Finished.Message);
            return Path.Combine(_Directory, fileName);
        }

        private FileDataset Load(string path)
        {
            FileDataset file = new FileDataset(new Hashtable());
            Assert.True(file.LoadFile(path, Protocol.HART).IsSuccess());
            return file;
        }

        [Fact]
        public void TheModuleStartsWithItsPortsProposesAFileAndShutsDown()
        {
            // The main port's Manager exists while the module runs. The server's shutdown
            // deactivates the module and clears it.
            Assert.True(Udm.Activated);
            Assert.EndsWith(".deh", Data.ProposedFile.FileName.Value);
            Assert.True(Directory.Exists(Data.ProposedFile.DirectoryName.Value));
            Assert.NotNull(((UploadDownloadMainPort)Udm.MainPort).Manager);

            Server.Shutdown();
            Assert.Null(((UploadDownloadMainPort)Udm.MainPort).Manager);
        }

        [Fact]
        public void SaveWritesTheDeviceModelsValuesToAFile()
        {
            // The tag is written into the offline data set. The file then holds it together with
            // sensorType_global and the single main menu Setup.
            Assert.True(Write("OfflineDataAccessPort", "Parameters.Tag", new StringValue("TT-SAVED")));
            FileDataset file = Load(Save("saved.deh"));
            Assert.Equal("TT-SAVED", file.GetData("$.Tag").ToString());
            Assert.Equal("3", file.GetData("$.sensorType_global").ToString());
            Assert.Equal(new[] { "Setup" }, file.MainMenuNames);
        }

        [Fact]
        public void SaveIntoAFolderThatDoesNotExistReportsAFailure()
        {
            // The folder is never created, so the save has nowhere to write. The module's info
            // classification then reads 2, the same value the incompatible file shows below.
            string missing = Path.Combine(_Directory, "missing");
            WriteModule("SaveFile.FileName", new StringValue("lost.deh"), "SaveFile.DirectoryName", new StringValue(missing));
            FunctionClient client = Invoke("SaveFile");
            Assert.False(client.Finished.IsSuccess());
            Assert.Equal(2, Data.UDMgrInfoClassification.Value);
            Assert.False(File.Exists(Path.Combine(missing, "lost.deh")));
        }

        [Fact]
        public void SaveWithUploadFirstWritesTheDevicesValues()
        {
            // The tag is set on the device only. With Upload set, it ends up both in the file and
            // in the offline data set.
            Device.WriteVariable("Tag", "TT-DEVICE");
            WriteModule("Upload", new BooleanValue(true));
            FileDataset file = Load(Save("uploaded.deh"));
            Assert.Equal("TT-DEVICE", file.GetData("$.Tag").ToString());
            Assert.Equal("TT-DEVICE", Offline.Model["Tag"].CoDIAValue.ToString());
        }

        /// <summary>
        /// Writing the load file's name and folder is enough to run the check on the chosen file.
        /// The tests read its info text right after this write, without invoking any function.
        /// </summary>
        private void ChooseFile(string path)
        {
            WriteModule("LoadFile.FileName", new StringValue(Path.GetFileName(path)), "LoadFile.DirectoryName", new StringValue(Path.GetDirectoryName(path)));
        }

        [Fact]
        public void RestoreWritesTheFilesValuesBackIntoTheDeviceModel()
        {
            // The value is saved, then changed in the model. Only the restore can bring TT-FILE
            // back.
            Assert.True(Write("OfflineDataAccessPort", "Parameters.Tag", new StringValue("TT-FILE")));
            string path = Save("restore.deh");
            Assert.True(Write("OfflineDataAccessPort", "Parameters.Tag", new StringValue("TT-CHANGED")));
            ChooseFile(path);
            FunctionClient client = Invoke("RestoreFile");
            Assert.True(client.Finished.IsSuccess(), client.Finished.Message);
            Assert.Equal("TT-FILE", Offline.Model["Tag"].CoDIAValue.ToString());
        }

        [Fact]
        public void RestoreWithDownloadAfterWritesTheValuesToTheDevice()
        {
            Assert.True(Write("OfflineDataAccessPort", "Parameters.Tag", new StringValue("TT-FILE")));
            string path = Save("download.deh");
            ChooseFile(path);
            // With Download set, the restore also writes the restored values to the device, which
            // the device's own tag shows.
            WriteModule("Download", new BooleanValue(true));
            FunctionClient client = Invoke("RestoreFile");
            Assert.True(client.Finished.IsSuccess(), client.Finished.Message);
            Assert.Equal("TT-FILE", Device["Tag"]);
        }

        [Fact]
        public void VerifyingAChosenFileTellsARightAnotherAndADamagedFile()
        {
            // A file just saved by this module is accepted, so its classification is not 2.
            ChooseFile(Save("right.deh"));
            Assert.NotEqual(2, Data.UDMgrInfoClassification.Value);

            // A header built from plain values, giving a valid .deh file whose content does not
            // match this device.
            HeaderData header = new HeaderData();
            header.Sequence_ReadHeaderData(new SequenceContext(), null, null, "", 0, FileType.Binary, new string[0], "99", new StringValue("1"), "1", "1",
                "", "", "", "", "", false, false, false, false, false);
            DEHFile other = new DEHFile(header, new DEHFileConfigurationContainer(FileType.Binary, 1, new DeviceVersion("1.0"), Protocol.HART));
            other.CreateDocument();
            string otherPath = Path.Combine(_Directory, "other.deh");
            Assert.True(other.Save(otherPath));
            ChooseFile(otherPath);
            Assert.Equal(2, Data.UDMgrInfoClassification.Value);
            Assert.StartsWith("File content not compatible", Data.UDMgrInfo.Value.DefaultText);

            // Text that is not a .deh file at all is reported as corrupt rather than as
            // incompatible.
            string damaged = Path.Combine(_Directory, "damaged.deh");
            File.WriteAllText(damaged, "not a save/restore file");
            ChooseFile(damaged);
            Assert.Contains("corrupt", Data.UDMgrInfo.Value.DefaultText);
        }

        /// <summary>
        /// The frame's upload and download object, which keeps its own start, end and cancel
        /// results.
        /// </summary>
        private FdtUploadDownload Frame { get { return ((FrameMainPort)Server.GetModule("Frame").MainPort).UploadDownload; } }

        [Fact]
        public void DtmSpecificUploadReadsTheDeviceIntoTheOfflineDataset()
        {
            Device.WriteVariable("Tag", "TT-UPLOADED");
            FunctionClient client = Invoke("DTM_Upload");
            Assert.True(client.Finished.IsSuccess(), client.Finished.Message);
            Assert.Equal("TT-UPLOADED", Offline.Model["Tag"].CoDIAValue.ToString());
        }

        [Fact]
        public void DtmSpecificDownloadWritesTheOfflineDatasetToTheDevice()
        {
            Assert.True(Write("OfflineDataAccessPort", "Parameters.Tag", new StringValue("TT-DOWNLOADED")));
            FunctionClient client = Invoke("DTM_Download");
            Assert.True(client.Finished.IsSuccess(), client.Finished.Message);
            Assert.Equal("TT-DOWNLOADED", Device["Tag"]);
        }

        [Fact]
        public void FdtUploadFromTheFrameReadsTheDevice()
        {
            Device.WriteVariable("Tag", "TT-FDT-UP");
            Frame.Upload();
            Assert.True(Frame.Started.IsSuccess());
            Assert.True(Frame.Finished.IsSuccess(), Frame.Finished.Message);
            Assert.Equal("TT-FDT-UP", Offline.Model["Tag"].CoDIAValue.ToString());
        }

        [Fact]
        public void FdtDownloadFromTheFrameWritesTheDevice()
        {
            Assert.True(Write("OfflineDataAccessPort", "Parameters.Tag", new StringValue("TT-FDT-DOWN")));
            Frame.Download();
            Assert.True(Frame.Finished.IsSuccess(), Frame.Finished.Message);
            Assert.Equal("TT-FDT-DOWN", Device["Tag"]);
        }

        [Fact]
        public void CancelStopsARunningFdtUploadAndIsRefusedWhenNothingRuns()
        {
            Device.WriteVariable("Tag", "TT-NOT-UPLOADED");
            // Set to null first, so the lambda can refer to itself. It unsubscribes before
            // cancelling, so the cancel runs once, at the upload's first Changed event.
            System.Action cancel = null;
            cancel = () => { Frame.Changed -= cancel; Frame.Cancel(); };
            Frame.Changed += cancel;
            Frame.Upload();
            Assert.True(Frame.Canceled.IsSuccess());
            // A cancelled upload ends with UploadDownloadCanceledException, and the tag stays
            // TT-NOT-UPLOADED.
            Assert.True(Frame.Finished is UploadDownloadCanceledException, Frame.Finished.ToString());

            // With nothing running, a second cancel is refused.
            Frame.Cancel();
            Assert.False(Frame.Canceled.IsSuccess());
        }

        [Fact]
        public void CancelOfARunningFunctionFinishesItForItsClient()
        {
            IFunctionExecutionServer functions = ((FunctionExecutionServerPort)Udm.GetPort("FunctionExecutionPort")).GetService(_FunctionClient);
            // The cancel is requested from the first progress notification, while DTM_Upload runs,
            // using the handle from the start response.
            _FunctionClient.OnProgress = () => functions.CancelRequest(2, _FunctionClient.Handle);
            Invoke("DTM_Upload");
            Assert.True(_FunctionClient.Canceled.IsSuccess());
            Assert.IsType<FunctionExecutionCanceledException>(_FunctionClient.Finished);

            // Once the function has ended, its handle is no longer valid, and the same cancel
            // fails.
            functions.CancelRequest(3, _FunctionClient.Handle);
            Assert.IsType<InvalidFunctionHandleException>(_FunctionClient.Canceled);
        }

        private class SubscriptionClient : IBaseSubscriptionClient
        {
            public readonly System.Collections.Generic.List<string> Published = new System.Collections.Generic.List<string>();
            public CoDIAException Subscribed;
            public void SubscribeResponse(int requestID, CoDIAException result, int[] clientReferences, int subscriptionId) { Subscribed = result; }
            public void UnsubscribeResponse(int requestID, CoDIAException result) { }
            public void PublishResponse(int requestID, CoDIAException result, int subscriptionId, SubscriptionData[] data) { }
            public void PublishNotification(int subscriptionId, SubscriptionData[] data)
            {
                // Localized texts are stored by their default text and other values by ToString,
                // so one string test covers both.
                foreach (SubscriptionData item in data) Published.Add(item.Value is LocalizedStringValue ? ((LocalizedStringValue)item.Value).DefaultText : item.Value.ToString());
            }
        }

        [Fact]
        public void TheModulesInfoTextIsReadAndPublishedToItsSubscriber()
        {
            SubscriptionClient subscriber = new SubscriptionClient();
            DataAccessServerPort port = (DataAccessServerPort)Udm.GetPort("UDM_DataAccessServerPort");
            // Subscribes to UDMgrInfo alone. A damaged file's check must then publish its corrupt
            // text to the subscriber.
            port.GetService((IBaseSubscriptionClient)subscriber).SubscribeRequest(1, new[] { new DataReference(new DataObjectReferenceValue("UDMgrInfo"), 0) });
            Assert.True(subscriber.Subscribed.IsSuccess());
            string damaged = Path.Combine(_Directory, "damaged.deh");
            File.WriteAllText(damaged, "not a save/restore file");
            ChooseFile(damaged);
            Assert.Contains(subscriber.Published, text => text.Contains("corrupt"));

            DataClient reader = new DataClient();
            // UDMgrInfo is written here only to see the write refused, because the module keeps it
            // for reading.
            port.GetService(reader).WriteDataObjectsRequest(2, new[] { new WriteRequestData(new DataObjectReferenceValue("UDMgrInfo"), 0, new LocalizedStringValue()) });
            Assert.False(reader.Result.IsSuccess());
        }

        [Fact]
        public void TheDeviceModelsStatusAndTextsAreMirroredIntoTheModule()
        {
            // Connection state, device name and environment name come from the device model. A
            // later write of DatasetSelection there shows up as DTMDatasetR in the module.
            Assert.Equal(CoDIA.Extension.DataTypes.EConnectionState.Online, Data.ConnectionState.Value);
            Assert.Equal("dTRANS T07", Data.DeviceTypeInformation.DeviceName.Value);
            Assert.Equal("FDT frame", Data.EnvironmentInformation.ExecutionEnvironmentName.Value);
            Assert.True(Write("DeviceModelServicesPort", "DatasetSelection", new U16Value(1)));
            Assert.Equal(1, Data.DTMDatasetR.Value);
        }

        [Fact]
        public void TheFileAccessPortReadsASavedFile()
        {
            Assert.True(Write("OfflineDataAccessPort", "Parameters.Tag", new StringValue("TT-READ")));
            string path = Save("read.deh");
            FileAccessClient client = new FileAccessClient();
            // Writing FileName to this port selects the file. Reads on the same service then take
            // values from it by path, such as "$.Tag".
            IDataAccessServer file = ((FileAccessPort)Udm.GetPort("FileAccessPort")).GetService(client);
            file.WriteDataObjectsRequest(1, new[] { new WriteRequestData(new DataObjectReferenceValue("FileName"), 0, new StringValue(path)) });
            Assert.True(client.Result.IsSuccess());
            file.ReadDataObjectsRequest(2, new[] { new DataReference(new DataObjectReferenceValue("$.Tag"), 0) });
            Assert.Equal("TT-READ", client.Values[0].Value.ToString());
        }

        private class FileAccessClient : IDataAccessClient
        {
            public CoDIAException Result;
            public ReadResponseData[] Values;
            public void ReadDataObjectsResponse(int requestID, CoDIAException result, ReadResponseData[] dataObjects) { Result = result; Values = dataObjects; }
            public void WriteDataObjectsResponse(int requestID, CoDIAException result, int[] clientReferences) { Result = result; }
        }

        [Fact]
        public void DatasetSelectionAndDownloadModeAreWrittenToTheDeviceModel()
        {
            // Two data sets are offered. Each value is written alone first and must land in the
            // offline model under DatasetSelection and DownloadMode.
            Assert.Equal(2, Data.DTMDatasetRList.Value.Count);
            WriteModule("DTMDatasetR", new U16Value(1));
            WriteModule("DownloadMode", new U8Value(1));
            Assert.Equal("1", Offline.Model["DatasetSelection"].CoDIAValue.ToString());
            Assert.Equal("1", Offline.Model["DownloadMode"].CoDIAValue.ToString());
            // Both in one write: each takes its own entry's value.
            WriteModule("DownloadMode", new U8Value(0), "DTMDatasetR", new U16Value(1));
            Assert.Equal("1", Offline.Model["DatasetSelection"].CoDIAValue.ToString());
            Assert.Equal("0", Offline.Model["DownloadMode"].CoDIAValue.ToString());
            WriteModule("DTMDatasetR", new U16Value(0), "DownloadMode", new U8Value(1));
            Assert.Equal("0", Offline.Model["DatasetSelection"].CoDIAValue.ToString());
            Assert.Equal("1", Offline.Model["DownloadMode"].CoDIAValue.ToString());
        }

        [Fact]
        public void ConfirmingADownloadWithWarningsClearsTheDevicesStatus()
        {
            // One server for every confirmation, sharing the response client. The sequences below
            // send their writes through it.
            DataAccessServerPort port = (DataAccessServerPort)Udm.GetPort("UDM_DataAccessServerPort");
            IDataAccessServer server = port.GetService(new DataClient());
            WriteRequestData confirm = new WriteRequestData(new DataObjectReferenceValue("ConfirmDownload"), 7, new BooleanValue(true));
            // Prepares the device and the offline model with UDL_STATUS 1 and UDL_OPCODE 0, then
            // sends the batch inside a sequence and returns it for its result.
            System.Func<WriteRequestData[], SequenceContext> confirmWith = batch =>
            {
                Device["UDL_STATUS"] = 1;
                Device["UDL_OPCODE"] = 0;
                Assert.True(Write("OfflineDataAccessPort", "Parameters.UDL_STATUS", new U16Value(1)));
                SequenceContext write = new SequenceContext();
                write.ContextInformation.SequenceFunction = context =>
                {
                    // The write is sent only at position 0. If WaitForResponse asks to wait, the
                    // function returns and is run again once the response is in, ending at
                    // SetSequenceResult.
                    if (context.ExecutionPosition == 0)
                    {
                        server.WriteDataObjectsRequest(context.RequestIdentifier, batch);
                        context.Yield();
                        if (context.WaitForResponse(1)) return;
                    }
                    // The sequence ends with the result of the write.
                    context.SetSequenceResult(context.ExecutionResult.Result);
                };
                CoRoutine.ExecuteSequence(write);
                return write;
            };
            // The confirmation alone, and behind another entry of the same write.
            foreach (WriteRequestData[] batch in new[] { new[] { confirm }, new[] { new WriteRequestData(new DataObjectReferenceValue("Download"), 6, new BooleanValue(false)), confirm } })
            {
                Assert.True(confirmWith(batch).ExecutionResult.IsSuccessful());
                // The confirmation writes opcode 5 to the device and clears the status both in the
                // offline model and in the module. This must hold both alone and when it comes
                // behind the Download entry.
                Assert.Equal((ushort)5, Device["UDL_OPCODE"]);
                Assert.Equal("0", Offline.Model["UDL_STATUS"].CoDIAValue.ToString());
                Assert.Equal(0, Data.UDLStatus.Value);
            }
            // The device refuses the confirmation: the write fails although the status is read back.
            Device.AnswerWithError("UDL_OPCODE", dTRANS_T07.Device.Transmitter.AccessRestricted);
            Assert.False(confirmWith(new[] { confirm }).ExecutionResult.IsSuccessful());
            // Set back to a normal answer, so the device's next answers succeed again.
            Device.AnswerWithError("UDL_OPCODE", dTRANS_T07.Device.Transmitter.Success);
            // The refused confirmation leaves the offline status at 1.
            Assert.Equal("1", Offline.Model["UDL_STATUS"].CoDIAValue.ToString());
        }
    }
}
