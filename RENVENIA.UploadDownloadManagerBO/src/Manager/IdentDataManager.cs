/*
 * Establishes a device's identification data and checks it against configured acceptable values.
 * The ident sequence takes four configured entries: manufacturer, device ID, device revision and
 * DD revision. Each entry that begins with "Parameters." is read from the device through one data
 * access server request, and any other entry is kept as literal text. The sequence runs as a
 * resumable coroutine: it may return after submitting the read and continue at position 1 once the
 * response arrives, and then it fills the public properties. SimpleVersionCheck compares four
 * given values against semicolon-separated lists from the same configuration and reports the first
 * mismatch as a VersionCheckResult.
 */
using System;
using System.Collections;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using EH.DeviceModel.DataAccess.Manager;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.SequenceLogging;
using CoDIA.BasicDataTypes;
using System.Text.RegularExpressions;
using CoDIA.Infrastructure.Localization;
using EH.DeviceModel.DataAccess.DataTypes;

namespace RENVENIA.UploadDownloadManagerBO.Manager
{
    /// <summary>
    /// Holds the ident values of the last ReadIdentData run. The properties read empty strings,
    /// zero and null until that sequence has finished, and every run clears them again before
    /// reading. The ConfigurationManager passed in supplies both the entries to read and the
    /// acceptance lists used by SimpleVersionCheck.
    /// </summary>
    public class IdentDataManager
    {
        #region Private fields

        /// <summary>
        /// Text form of each ident value, either copied from configuration or converted from the
        /// value the device returned.
        /// </summary>
        private string _Device_Manufacturer;
        private string _Device_DeviceID;
        private string _Device_DeviceRev;
        private string _Device_DDRev;
        /// <summary>
        /// Numeric manufacturer, parsed from _Device_Manufacturer at the end of each read run,
        /// whether that text was configured or read.
        /// </summary>
        private UInt32 _Manufacturer;
        /// <summary>
        /// Device ID as a CoDIAValue: the raw value returned by the device when it was read,
        /// otherwise the configured text wrapped in a StringValue.
        /// </summary>
        private CoDIAValue _DeviceID;
        private ConfigurationManager _configurationManager;

        #endregion

        #region Public properties

        public string Device_Manufacturer { get { return _Device_Manufacturer; } }

        public string Device_DeviceID { get { return _Device_DeviceID; } }

        public string Device_DeviceRev { get { return _Device_DeviceRev; } }

        public string Device_DDRev { get { return _Device_DDRev; } }

        public UInt32 Manufacturer { get { return _Manufacturer; } }

        public CoDIAValue DeviceID { get { return _DeviceID; } }

        #endregion

        #region Constructor

        public IdentDataManager(ConfigurationManager configurationManager)
        {
            _configurationManager = configurationManager;
            _Device_Manufacturer = "";
            _Device_DeviceID = "";
            _Device_DeviceRev = "";
            _Device_DDRev = "";
            _Manufacturer = 0;
            _DeviceID = null;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Coroutine body of the ident read. ExecutionPosition 0 is the first entry and 1 is the
        /// resume after the data access response. Any higher position means the sequence has
        /// already run to its end. When nothing has to be read from the device, the method finishes
        /// in the first pass without yielding.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_ReadIdentData_Impl(SequenceContext context, IDataAccessServer dataAccessServer)
        {
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            ReadDataObjectsResponse dataResponse = null;
            ReadResponseData readResponseData = null;
            Exception e = null;
            ReadResponseData[] readResponseDataArray = null;
            Int32 n = 0;
            Int32 clientReference = 0;
            Object[] tempArray = null;
            ArrayList uhl = null;
            String var = null;
            DataReference[] drArray = null;
            bool responseAvailable = false;

            // The pops run in exact reverse order of the pushes further down, so adding or
            // removing a saved local means changing both lists together.
            if (context.ExecutionPosition != 0)
            {
                // resume after call to Yield(): restore the local state
                tempArray = (Object[])context.PopObject();
                clientReference = (Int32)context.PopObject();
                n = (Int32)context.PopObject();
                readResponseDataArray = (ReadResponseData[])context.PopObject();
                e = (Exception)context.PopObject();
                readResponseData = (ReadResponseData)context.PopObject();
                dataResponse = (ReadDataObjectsResponse)context.PopObject();
                drArray = (DataReference[])context.PopObject();
                var = (String)context.PopObject();
                uhl = (ArrayList)context.PopObject();
                // Reaching position 1 means a response was awaited, so it is parsed below.
                responseAvailable = true;
            }
            if (context.ExecutionPosition > 1)
            {
                throw new ExecutionFinishedException();
            }

            if (context.ExecutionPosition == 0)
            {
                Log.Debug(this, "Read ident data");
                // Clearing first keeps values of an earlier run from surviving when the
                // configuration has changed in between.
                _Device_Manufacturer = "";
                _Device_DeviceID = "";
                _Device_DeviceRev = "";
                _Device_DDRev = "";
                _Manufacturer = 0;
                _DeviceID = null;

                uhl = new ArrayList();

                var = _configurationManager.Device_Manufacturer;

                // A "Parameters." prefix marks a device data object path to read. For example,
                // "Parameters.X" becomes a read request tagged with the Manufacturer client
                // reference, while a plain entry is stored as it stands.
                if (var.StartsWith("Parameters."))
                {
                    uhl.Add(new DataReference(new DataObjectReferenceValue(var), (Int32)DataAccessClient.ReadClientReferences.Manufacturer));
                }
                else
                {
                    _Device_Manufacturer = var;

                }

                var = _configurationManager.Device_DeviceID;
                if (var.StartsWith("Parameters."))
                {
                    // Each queued reference carries its own client reference, so the response can
                    // be matched back in the switch below.
                    uhl.Add(new DataReference(new DataObjectReferenceValue(var), (Int32)DataAccessClient.ReadClientReferences.DeviceId));
                }
                else
                {
                    _Device_DeviceID = var;
                }

                var = _configurationManager.Device_DeviceRev;
                if (var.StartsWith("Parameters."))
                {
                    uhl.Add(new DataReference(new DataObjectReferenceValue(var), (Int32)DataAccessClient.ReadClientReferences.DeviceRevision));
                }
                else
                {
                    _Device_DeviceRev = var;
                }

                var = _configurationManager.Device_DDRev;
                if (var.StartsWith("Parameters."))
                {
                    uhl.Add(new DataReference(new DataObjectReferenceValue(var), (Int32)DataAccessClient.ReadClientReferences.DdRevision));
                }
                else
                {
                    _Device_DDRev = var;
                }

                // With no reference entries there is nothing to request; responseAvailable stays
                // false, so response parsing is skipped.
                if (uhl.Count > 0)
                {
                    // All queued references go out in one request. Results are matched by client
                    // reference rather than by position in the response.
                    drArray = (DataReference[])uhl.ToArray(typeof(DataReference));
                    // submit data access request 
                    dataAccessServer.ReadDataObjectsRequest(context.RequestIdentifier, drArray);
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        // wait for the response: save the local state and resume at position 1
                        context.PushObject(uhl);
                        context.PushObject(var);
                        context.PushObject(drArray);
                        context.PushObject(dataResponse);
                        context.PushObject(readResponseData);
                        context.PushObject(e);
                        context.PushObject(readResponseDataArray);
                        context.PushObject(n);
                        context.PushObject(clientReference);
                        context.PushObject(tempArray);
                        ((Object[])context.SequenceParameters)[0] = dataAccessServer;
                        return;
                    }
                    // WaitForResponse returned false, so the result is already in the context and
                    // parsing continues within this same call.
                    context.BreakAfterYield = true;
                    responseAvailable = true;
                }
            }
            if (responseAvailable)
            {
                // we need dataObject
                DbC.Ensure(this, context.ExecutionResult.Result.IsSuccessful(), "Cannot read ident data. Check configuration!", context.ExecutionResult.Result.ResponseCode);

                dataResponse = ReadDataObjectsResponse.FromResult(context.ExecutionResult);
                readResponseDataArray = dataResponse.DataObjects;

                // check ref

                for (n = 0; n < readResponseDataArray.Length; n++)
                {
                    readResponseData = readResponseDataArray[n];

                    clientReference = readResponseData.ClientReference;
                    // Each result is routed by the client reference it was requested under. Only
                    // the device ID keeps its raw value as well as its text.
                    switch (clientReference)
                    {
                        case (Int32)DataAccessClient.ReadClientReferences.Manufacturer:
                            _Device_Manufacturer = readResponseData.Value.ToString();
                            break;
                        case (Int32)DataAccessClient.ReadClientReferences.DeviceId:
                            _Device_DeviceID = readResponseData.Value.ToString();
                            _DeviceID = readResponseData.Value;
                            break;
                        case (Int32)DataAccessClient.ReadClientReferences.DeviceRevision:
                            _Device_DeviceRev = readResponseData.Value.ToString();
                            break;
                        case (Int32)DataAccessClient.ReadClientReferences.DdRevision:
                            _Device_DDRev = readResponseData.Value.ToString();
                            break;
                        default:
                            // A client reference that was never requested violates the contract.
                            DbC.Fail(this, "Unkown client reference: " + readResponseData.ClientReference);
                            break;
                    }
                }
            }

            try
            {
                // Runs for literal and read values alike. A numeric text such as "17" gives 17,
                // while text that is not a number, including an empty string, throws and is
                // reported through DbC.Fail.
                _Manufacturer = Convert.ToUInt32(_Device_Manufacturer);
            }
            catch (Exception ex)
            {
                e = ex;
                DbC.Fail(this, "Cannot convert Manufacturer \"" + _Device_Manufacturer + "\" to UINT32", e);
            }

            // Still null only when the device ID was configured literally; wrapping the text gives
            // callers a CoDIAValue in both cases.
            if (_DeviceID == null)
            {
                _DeviceID = new StringValue(_Device_DeviceID);
            }

            if (Log.IsEnabledFor.Debug(this))
            {
                Log.Debug(this, string.Format("Ident data:\nManufacturer={0}\nDevice ID={1}\nDevice Revision={2}\nDD Revision={3}",
                    _Device_Manufacturer, _Device_DeviceID, _Device_DeviceRev, _Device_DDRev));
            }

            // Both the direct path and the resumed path end here.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

            return;
        }

        /// <summary>
        /// Entry point the coroutine framework calls on each step. It unpacks the data access
        /// server from index 0 of the sequence parameters, where Sequence_ReadIdentData placed it.
        /// </summary>
        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_ReadIdentData_Proxy(SequenceContext context)
        {
            Object[] param = context.SequenceParameters;
            Sequence_ReadIdentData_Impl(context, (IDataAccessServer)param[ 0]);
        }

        /// <summary>
        /// Starts or continues the ident read. A null context is replaced with a new one, while a
        /// disposed context throws because its run is over. The proxy is registered as the sequence
        /// function, and the server is passed as the single sequence parameter.
        /// </summary>
        public void Sequence_ReadIdentData(SequenceContext context, IDataAccessServer dataAccessServer)
        {
            SequenceFunction function = new SequenceFunction(Sequence_ReadIdentData_Proxy);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = function;
            Object[] sequenceDataArray = new Object[1]{ dataAccessServer };
            CoRoutine.ExecuteSequence(context, sequenceDataArray);
        }

        /// <summary>
        /// Checks manufacturer, device ID, device revision and DD revision in that order and stops
        /// at the first mismatch, returning its localized info text and a fix hint. A check whose
        /// configured list is null or empty is skipped, so with no lists configured both info and
        /// hint come back null. Matching is exact, case-sensitive string equality, except that
        /// device revision entries may be regular expressions.
        /// </summary>
        public VersionCheckResult SimpleVersionCheck(string manufacturer, string deviceId, string deviceRev, string ddRev)
        {
            Log.Debug(this, "Start simple version check");

            LocalizedString info = null;
            string hint = null;

            string[] checkManufacturerArray = null;
            string[] checkdeviceIdArray = null;
            string[] checkdeviceRevArray = null;
            string[] checkddRevArray = null;

            // split acceptable values
            if (_configurationManager.Check_manufacturer != null && _configurationManager.Check_manufacturer != string.Empty)
            {
                // Entries are separated by ';', so "a;b" accepts either "a" or "b". An empty
                // entry, as in "a;;b", accepts an empty value.
                checkManufacturerArray = _configurationManager.Check_manufacturer.Split(';');
            }
            if (_configurationManager.Check_deviceId != null && _configurationManager.Check_deviceId != string.Empty)
            {
                checkdeviceIdArray = _configurationManager.Check_deviceId.Split(';');
            }
            if (_configurationManager.Check_deviceRev != null && _configurationManager.Check_deviceRev != string.Empty)
            {
                checkdeviceRevArray = _configurationManager.Check_deviceRev.Split(';');
            }
            if (_configurationManager.Check_ddRev != null && _configurationManager.Check_ddRev != string.Empty)
            {
                checkddRevArray = _configurationManager.Check_ddRev.Split(';');
            }

            // check manufacturer
            if (checkManufacturerArray != null)
            {
                Log.Debug(this, "Check manufacturer");
                // Set to true as soon as one accepted entry matches; staying false is what
                // produces the failure text.
                bool errorManufacturer = false;
                foreach (string checkManufacturer in checkManufacturerArray)
                {
                    if (checkManufacturer == manufacturer)
                    {
                        errorManufacturer = true;
                        break;
                    }
                }
                if (!errorManufacturer)
                {
                    info = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings",
                        "VERIFY_FILE_FAILED_MANUFACTURER",
                        "07420cb2-1409-4de0-a311-2b93b2811bac",
                        "Manufacturer id = \"{0}\" (expected: \"{1}\")", "Info text in the GUI",
                        new object[] { manufacturer, _configurationManager.Check_manufacturer });
                    hint = "How to fix:\n" +
                           "1. The parameter " + _configurationManager.Device_Manufacturer + " has the wrong default value. Fix it in the device model.\n" +
                           "2. There was an upload from the device to the DTM. In the device the parameter " + _configurationManager.Device_Manufacturer + " has the value " + manufacturer + ".\n" +
                           "   a) The value from device is correct, then fix it in the ApplicationServerConf:\n" +
                           "          <KnownModule Name=\"UploadDownloadManagerBO\"...\n" +
                           "              <Attribute Key=\"Check.Manufacturer\" Value=...\n" +
                           "   b) The value from the device is not allowed, then fix the ident check of the device type:\n" +
                           "      Update the ident check method in the StaticMainPort of the device model and reject to go online with this device.";
                }
            }

            // check deviceid
            if (info == null && checkdeviceIdArray != null)
            {
                // The info == null guard means this check runs only when the manufacturer passed
                // or was not checked.
                Log.Debug(this, "Check device id");
                bool errorDeviceId = false;
                foreach (string checkdeviceId in checkdeviceIdArray)
                {
                    if (checkdeviceId == deviceId)
                    {
                        errorDeviceId = true;
                        break;
                    }
                }
                if (!errorDeviceId)
                {
                    info = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings",
                        "VERIFY_FILE_FAILED_DEVICEID",
                        "4b1e11a8-1587-4052-ada2-bd9e76e6a2a2",
                        "Device id = \"{0}\" (expected: \"{1}\")", "Info text in the GUI",
                        new object[] { deviceId, _configurationManager.Check_deviceId });
                    hint = "How to fix:\n" +
                                               "1. The parameter " + _configurationManager.Device_DeviceID + " has the wrong default value. Fix it in the device model.\n" +
                                               "2. There was an upload from the device to the DTM. In the device the parameter " + _configurationManager.Device_DeviceID + " has the value " + deviceId + ".\n" +
                                               "   a) The value from device is correct, then fix it in the ApplicationServerConf:\n" +
                                               "          <KnownModule Name=\"UploadDownloadManagerBO\"...\n" +
                                               "              <Attribute Key=\"Check.DeviceID\" Value=...\n" +
                                               "   b) The value from the device model is not allowed, then fix the ident check of the device type:\n" +
                                               "      Update the ident check method in the StaticMainPort of the device model and reject to go online with this device.";
                }
            }

            // check device revision
            if (info == null && checkdeviceRevArray != null)
            {
                Log.Debug(this, "Check device revision");
                bool errorDeviceRev = false;
                foreach (string checkdeviceRev in checkdeviceRevArray)
                {
                    // An entry starting with "Regex:" is used as a pattern with that marker
                    // removed. IsMatch is unanchored, so "Regex:2" accepts "12" as well as "2"
                    // unless the pattern uses ^ and $.
                    if (checkdeviceRev.StartsWith("Regex:"))
                    {
                        Regex regex = new Regex(checkdeviceRev.Replace("Regex:", string.Empty));
                        if (regex.IsMatch(deviceRev) == true)
                        {
                            errorDeviceRev = true;
                            break;
                        }
                    }
                    else
                    {
                        if (checkdeviceRev == deviceRev)
                        {
                            errorDeviceRev = true;
                            break;
                        }
                    }
                }
                if (!errorDeviceRev)
                {
                    // The expected text shows the whole configured list, including any Regex
                    // entries.
                    info = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings",
                        "VERIFY_FILE_FAILED_DEVICEREV",
                        "b0b47ca6-9279-45f9-8977-2f01dbcc75c4",
                        "Device revision = \"{0}\" (expected: \"{1}\")", "Info text in the GUI",
                        new object[] { deviceRev, _configurationManager.Check_deviceRev });
                    hint = "How to fix:\n" +
                                               "1. The parameter " + _configurationManager.Device_DeviceRev + " has the wrong default value. Fix it in the device model.\n" +
                                               "2. There was an upload from the device to the DTM. In the device the parameter " + _configurationManager.Device_DeviceRev + " has the value " + deviceRev + ".\n" +
                                               "   a) The value from device is correct, then fix it in the ApplicationServerConf:\n" +
                                               "          <KnownModule Name=\"UploadDownloadManagerBO\"...\n" +
                                               "              <Attribute Key=\"Check.DeviceRev\" Value=...\n" +
                                               "   b) The value from the device model is not allowed, then fix the ident check of the device type:\n" +
                                               "      Update the ident check method in the StaticMainPort of the device model and reject to go online with this device.";
                }
            }

            // check dd revision
            if (info == null && checkddRevArray != null)
            {
                Log.Debug(this, "Check DD revision");
                bool errorDdRev = false;
                foreach (string checkddRev in checkddRevArray)
                {
                    if (checkddRev == ddRev)
                    {
                        errorDdRev = true;
                        break;
                    }
                }
                if (!errorDdRev)
                {
                    info = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings",
                        "VERIFY_FILE_FAILED_DDREV",
                        "ce98395c-b61c-421b-a325-8aa0bbd7b7bf",
                        "DD revision \"{0}\" (expected: \"{1}\")", "Info text in the GUI",
                        new object[] { ddRev, _configurationManager.Check_ddRev });
                    hint = "How to fix:\n" +
                                              "1. The parameter " + _configurationManager.Device_DDRev + " has the wrong default value. Fix it in the device model.\n" +
                                              "2. There was an upload from the device to the DTM. In the device the parameter " + _configurationManager.Device_DDRev + " has the value " + ddRev + ".\n" +
                                              "   a) The value from device is correct, then fix it in the ApplicationServerConf:\n" +
                                              "          <KnownModule Name=\"UploadDownloadManagerBO\"...\n" +
                                              "              <Attribute Key=\"Check.DDRev\" Value=...\n" +
                                              "   b) The value from the device model is not allowed, then fix the ident check of the device type:\n" +
                                              "      Update the ident check method in the StaticMainPort of the device model and reject to go online with this device.";
                }
            }

            // info is null here when every configured check passed.
            Log.Debug(this, "End simple version check. Check result is " + info);
            return new VersionCheckResult(info, hint);
        }

        #endregion
    }

    /// <summary>
    /// Outcome of SimpleVersionCheck: Info and Hint are both null on success and both set for the
    /// first failed check.
    /// </summary>
    public class VersionCheckResult
    {
        public readonly LocalizedString Info;
        public readonly String Hint;

        public VersionCheckResult(LocalizedString info, String hint)
        {
            Info = info;
            Hint = hint;
        }
    }
}
