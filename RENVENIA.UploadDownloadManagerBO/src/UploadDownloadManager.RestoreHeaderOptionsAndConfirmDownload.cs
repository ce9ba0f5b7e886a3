using System;
using FileHeader = EH.DeviceModel.DataAccess.Data.FileStructure.FileHeader;
using System.Collections;
using System.IO;
using Microsoft.Win32;

using CoDIA.BasicDataTypes;
using CoDIA.Extension.Services.Application.Communication.UploadDownloadService;

using EH.DeviceModel.DataAccess.Data;
using EH.DeviceModel.DataAccess.Data.FileStructure;

using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.Communication.UploadDownloadService;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Extension.EDDDataTypes.List;

namespace RENVENIA.UploadDownloadManagerBO
{
  /// <summary>
  /// Business object of the UploadDownloadManager module.
  /// It implements the xml header option restore.
  /// </summary>
  public partial class UploadDownloadManager : UploadDownloadManagerBase, IDisposable
  {
    ///////////////////////////////////////////////////////////////////////////
    // sequences
    ///////////////////////////////////////////////////////////////////////////
    #region Sequence_RestoreHeaderOptions

    /// <summary>
    /// Restore the XML header option vars from the file
    /// </summary>
    /// <param name="context">SequenceContext managing the state of the sequence execution</param>
    /// <param name="dehFile">Dataset from with the vars have to be restored</param>
    [SynchronousExecutionAllowed]
    private void Sequence_RestoreHeaderOptions_Impl_feef572b(SequenceContext context,
      DEHFile dehFile)
    {
      CoDIAException executionResult = null;
      Hashtable hashtable = null;
      string[]   varNames = null;
      FileHeader.Options options = null;
      FileHeader.Option[] optionList = null;
      int        indexHeaders = 0;
      int        indexVarNames = 0;
      string     varName = null;
      DataReference[] dataObjectReferences = null;
      int        referenceIndex = 0;
      CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData.ReadDataObjectsResponse response = null;
      CoDIA.Services.Application.DataAccess.DataAccessService.WriteRequestData[] writeRequestData = null;
      int        i = 0;
      int        clientReference = 0;
      DataObjectReferenceValue dataObjectReference = null;
      CoDIAValue responseValue = null;
      EDDType    typeExp = default(EDDType);
      string     newValueRaw = null;
      int        position;
      bool       readDeviceValues = false;
      bool       suspended = false;

      // A negative position means the sequence was never started through ExecuteSequence.
      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      // The state is set on every entry, including resumes, before any step runs.
      context.ExecutionState = SequenceContext.SequenceExecutionState.Executable;

      // Set the local variables to the objects that had been saved before calling 'Yield'
      // Note that we need to check 'ExecutionPosition' before trying to restore the previously
      // saved local variables
      if (context.ExecutionPosition > 0)
      {
        newValueRaw = (string) context.PopObject();
        typeExp = (EDDType) context.PopObject();
        responseValue = (CoDIAValue) context.PopObject();
        dataObjectReference = (DataObjectReferenceValue) context.PopObject();
        clientReference = (int) context.PopObject();
        i = (int) context.PopObject();
        writeRequestData = (CoDIA.Services.Application.DataAccess.DataAccessService.WriteRequestData[]) context.PopObject();
        response = (CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData.ReadDataObjectsResponse) context.PopObject();
        referenceIndex = (int) context.PopObject();
        dataObjectReferences = (DataReference[]) context.PopObject();
        varName = (string) context.PopObject();
        indexVarNames = (int) context.PopObject();
        indexHeaders = (int) context.PopObject();
        optionList = (FileHeader.Option[]) context.PopObject();
        options = (FileHeader.Options) context.PopObject();
        varNames = (string[]) context.PopObject();
        hashtable = (Hashtable) context.PopObject();
        // Pops run in the exact reverse of the pushes at 247 to 263, because the context behaves
        // as a stack. A new local must be pushed and popped at matching positions, or every later
        // cast receives the wrong object.
        executionResult = (CoDIAException) context.PopObject();
      }

      // Position 2 is the highest value passed to WaitForResponse in this sequence, so anything
      // above it can only come from continuing a finished sequence.
      if (context.ExecutionPosition > 2)
      {
        // There was a bug in the sequence code, the sequence has been continued
        // after its end (indicated by the cation 'context.ExecutionState = SequenceContext.SequenceExecutionState.Finished).
        throw new ExecutionFinishedException();
      }

      // Executing the continuation positions of the sequence
      position = context.ExecutionPosition;

      if (position == 0)
      {
        executionResult = CoDIAException.Success;

        // With no configured header options, the hashtable stays null and nothing is read or
        // written; the sequence just returns Success.
        if (ConfigurationManager.HeaderOptions != string.Empty)
        {
          hashtable = new Hashtable();
          varNames = new string[0];
          if (ConfigurationManager.HeaderOptions != string.Empty)
            varNames = ConfigurationManager.HeaderOptions.Split(';');

          if (dehFile.Error.NoError())
          {
            options = dehFile.CompressedFile.Content.Header.Options;
            if (options != null && options.Option != null)
            {
              optionList = options.Option;
              for (indexHeaders = 0; indexHeaders < optionList.Length; indexHeaders++)
              {
                for (indexVarNames = 0; indexVarNames < varNames.Length; indexVarNames++)
                {
                  // File option IDs are translated through _NameMapping before being compared with
                  // the configured names, so the hashtable keys are the mapped names.
                  varName = optionList[indexHeaders].ID;
                  if (_NameMapping.ContainsKey(varName))
                    varName = _NameMapping[varName] as string;

                  if (varNames[indexVarNames] == varName)
                  {
                    if (Log.IsEnabledFor.Debug(this))
                    {
                      Log.Debug(this, "Restore option parameter " + varName + " with the value " + optionList[indexHeaders].Value);
                    }
                    // Hashtable.Add throws ArgumentException on a duplicate key, so a name listed
                    // twice in HeaderOptions, or an option appearing twice in the file, aborts the
                    // sequence here.
                    hashtable.Add(varName, optionList[indexHeaders].Value);
                  }
                }
              }
              if (hashtable.Keys.Count == 0)
              {
                Log.Error(this, "No options in file fit to the options in file");
              }
              else
              {
                // The device is read only when at least one file option matches a configured name.
                readDeviceValues = true;
              }
            }
          }
          else
          {
            executionResult = new CoDIAException("Error in file: " + dehFile.Error.ToString());
            readDeviceValues = true;
          }
        }

        // When this is false, position stays 0, the position-1 block is skipped and the current
        // executionResult is returned at once.
        if (readDeviceValues)
        {
          // Now read the actual values from the device.
          dataObjectReferences = new DataReference[hashtable.Keys.Count];

          referenceIndex = 0;
          foreach (string value in hashtable.Keys)
          {
            dataObjectReferences[referenceIndex] = new DataReference(new DataObjectReferenceValue(value), referenceIndex);
            referenceIndex++;
          }

          ServerClientManager.DataAccessServerDeviceModel.ReadDataObjectsRequest(context.RequestIdentifier, dataObjectReferences);

          // Yields the sequence execution.
          // The sequence will be continued when the response arrives.
          context.Yield();

          // The argument is the position to resume at. A true return means the sequence is
          // suspended until the read response arrives.
          suspended = context.WaitForResponse(1);
          if (!suspended)
          {
            // The client request could not be sent to the implementaion module.
            // Break sequence execution to avoid deadlock.
            context.BreakAfterYield = true;
            // Setting the position here makes the position-1 block below handle the result in this
            // same call, which is why it is a separate if and not an else.
            position = 1;
          }
        }
      }

      if (position == 1)
      {
        response = CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData.ReadDataObjectsResponse.FromResult(context.ExecutionResult);

        if (response.IsSuccessful())
        {
          // build new request
          writeRequestData = new CoDIA.Services.Application.DataAccess.DataAccessService.WriteRequestData[dataObjectReferences.Length];

          for (i = 0; i < dataObjectReferences.Length; i++)
          {
            clientReference = response.DataObjects[i].ClientReference;

            dataObjectReference = dataObjectReferences[clientReference].DataObjectReference;

            responseValue = response.DataObjects[i].Value;

            // get expected type
            typeExp = CoDIAValueTypeConverter.ToEDDType(responseValue);
            // The lookup relies on ToString() giving back the same name the reference was built
            // from at 172. A missing key gives null, and the Convert calls in GetCoDIAValue turn
            // null into 0.
            newValueRaw = hashtable[dataObjectReference.ToString()] as string;

            // If the conversion throws, responseValue still holds the value just read from the
            // device, so that value is written back unchanged and only executionResult reports the
            // problem.
            try
            {
              responseValue = GetCoDIAValue(typeExp, newValueRaw, dataObjectReference.ToString());
            }
            catch
            {
              executionResult = new CoDIAException(string.Format("Cannot create a CoDIAvalue of option parameter {0} of type {1} with value {2}",
                dataObjectReference, typeExp, newValueRaw));
            }
            writeRequestData[i] = new CoDIA.Services.Application.DataAccess.DataAccessService.WriteRequestData(dataObjectReference, clientReference, responseValue);
          }

          ServerClientManager.DataAccessServerDeviceModel.WriteDataObjectsRequest(context.RequestIdentifier, writeRequestData);
          context.Yield();

          // When resuming at position 2, neither block runs and execution goes straight to setting
          // the sequence result.
          suspended = context.WaitForResponse(2);
          if (!suspended)
          {
            // The client request could not be sent to the implementaion module.
            // Break sequence execution to avoid deadlock.
            context.BreakAfterYield = true;
          }
        }
        else
        {
          executionResult = new CoDIAException("Cannot read XML header option parameters. Check in ApplicationServerConf.xml attribute \"HeaderOptions\" of module UploadDownloadManagerBO");
        }
      }

      // Suspending saves every local and returns. The sequence re-enters this method at the
      // position given to WaitForResponse, and the locals are restored by the pops above.
      if (suspended)
      {
        // Save the local variables; they are restored when the sequence is continued
        context.PushObject(executionResult);
        context.PushObject(hashtable);
        context.PushObject(varNames);
        context.PushObject(options);
        context.PushObject(optionList);
        context.PushObject(indexHeaders);
        context.PushObject(indexVarNames);
        context.PushObject(varName);
        context.PushObject(dataObjectReferences);
        context.PushObject(referenceIndex);
        context.PushObject(response);
        context.PushObject(writeRequestData);
        context.PushObject(i);
        context.PushObject(clientReference);
        context.PushObject(dataObjectReference);
        context.PushObject(responseValue);
        context.PushObject(typeExp);
        context.PushObject(newValueRaw);
        // The proxy reads arguments[0] on every resume, so the file must be stored back into the
        // parameters before returning.
        context.SequenceParameters[0] = dehFile;
        return;
      }

      // Don't forget to set the sequence return value, accessible from
      // the initiator of the sequence:
      context.SetSequenceResult(executionResult); // send the return value to the client

      // Do not forget to set the execution state property at end of sequence:
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    ////compile time proxy for the sequence Sequence_RestoreHeaderOptions
    [SequenceImplementationFound]
    [SynchronousExecutionAllowed]
    private void Sequence_RestoreHeaderOptions_Proxy_feef572b(SequenceContext context)
    {
      object[] arguments = context.SequenceParameters;
      Sequence_RestoreHeaderOptions_Impl_feef572b(
        context,
        (DEHFile) arguments[0]);
    }


    private void Sequence_RestoreHeaderOptions(SequenceContext context, DEHFile dehFile)
    {
      SequenceFunction sequence = Sequence_RestoreHeaderOptions_Proxy_feef572b;


      // A null context starts a fresh sequence. A disposed one cannot be reused.
      if (context == null)
        context = new SequenceContext();
      if (context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

      // The proxy, not the implementation, is registered, because resumes carry only the context
      // and the proxy unpacks the parameters from it.
      context.ContextInformation.SequenceFunction = sequence;

      // The proxy reads arguments[0] as the file, so this array order must stay in step with it.
      CoRoutine.ExecuteSequence(context, new object[] { dehFile });
    }

    #endregion

    #region GetCoDIAValue
    /// <summary>
    /// Only the six integer types are converted. For example, "300" as IntegerUnsigned8 throws
    /// OverflowException, "abc" throws FormatException, and a null string yields 0.
    /// </summary>
    private CoDIAValue GetCoDIAValue(EDDType valType, string rawValue, string parameterRef)
    {
      CoDIAValue retval = null;
      switch (valType)
      {
        case EDDType.IntegerSigned8:
          retval = new I8Value(Convert.ToSByte(rawValue));
          break;
        case EDDType.IntegerSigned16:
          retval = new I16Value(Convert.ToInt16(rawValue));
          break;
        case EDDType.IntegerSigned32:
          retval = new I32Value(Convert.ToInt32(rawValue));
          break;
        case EDDType.IntegerUnsigned8:
          retval = new U8Value(Convert.ToByte(rawValue));
          break;
        case EDDType.IntegerUnsigned16:
          retval = new U16Value(Convert.ToUInt16(rawValue));
          break;
        case EDDType.IntegerUnsigned32:
          retval = new U32Value(Convert.ToUInt32(rawValue));
          break;
        default:
          DbC.Fail(this, string.Format("Option parameter {0}: type {1} is not yet supported", parameterRef, valType));
          break;
      }

      return retval;
    }
    #endregion

    #region SetDeviceStatus
    /// <summary>
    /// Set the status in the DataSet.
    /// </summary>
    /// <param name="status">Status value to set </param>
    /// <param name="list">List of enumerated values</param>
    private void SetDeviceStatus(ushort status, EnumItemsList list)
    {
      // Each enum item matching the status value is returned. Zero matches leave an empty status,
      // and one match uses its description.
      CoDIA.Extension.EDDDataTypes.ListItem.IEnumListItem[] items = list.GetItems((UInt32) status);
      DbC.Require(this, items.Length <= 1, "There are several valid enum items in the enumeration list of parameter " +
        ConfigurationManager.UDLStatusReference + " with the value " + UDLStatus);
      // The last status is always recorded, even when the dataset is cleared below, so that
      // SetLastDeviceStatus can publish it later.
      _lastDeviceStatus = new LocalizedStringValue();
      if (items.Length == 1)
      {
        _lastDeviceStatus = new LocalizedStringValue(items[0].Description);
      }

      // set it in the dataset only if there was a previous interaction
      if (_ThereWasDeviceInteraction)
        this.DataSet.Root.UDMgrStatus.Value = _lastDeviceStatus;
      else
        this.DataSet.Root.UDMgrStatus.Value = new LocalizedStringValue();

      Log.Debug(this, "Device status is " + _lastDeviceStatus.DefaultText);
    }

    /// <summary>
    /// Set the last device status in the dataset. It must be equal to the one in the device model
    /// </summary>
    private void SetLastDeviceStatus()
    {
      // Nothing is published before SetDeviceStatus has run at least once.
      if (_lastDeviceStatus != null)
      {
        this.DataSet.Root.UDMgrStatus.Value = _lastDeviceStatus;
        Log.Debug(this, "Set last device status " + _lastDeviceStatus.DefaultText);
      }
    }
    #endregion

    #region MakeProposedDirectory
    /// <summary>
    /// Make proposed directory name
    /// </summary>
    /// <returns></returns>
    private string MakeProposedDirectory()
    {
      RegistryKey regkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders");
      DbC.Require(this, regkey != null, @"Cannot get the shell folders from the registry");

      object obj = regkey.GetValue("Common Documents");
      DbC.Require(this, obj != null, @"Cannot get the common document folder from the registry");

      string commonDocuments = obj.ToString();
      // The path is always "<Common Documents>/DTM/Export" (the platform's separator), whether or
      // not the folder already exists.
      string path = Path.Combine(commonDocuments, "DTM", "Export");

      Log.Trace(this, "Proposed directory is " + path);

      // check if exists
      DirectoryInfo info = new DirectoryInfo(path);
      if (info.Exists)
      {
        Log.Trace(this, "The directory exists already. No need to create it.");
      }
      else
      {
        Log.Trace(this, "The directory doesn't exist. Create directory " + path + " ...");
        // CreateDirectory also creates any missing parent folders and does nothing if the folder
        // exists, so the Exists check above only chooses the log message.
        Directory.CreateDirectory(path);
      }

      return path;
    }
    #endregion

    #region GetClientReferenceID

    /// <summary>Reference used:<br />
    ///  - as request reference for UploadDownload<br />
    ///  - to distinguish requests from this module from requests from other modules to the device model
    /// </summary>
    private int GetClientReferenceID()
    {
      // 0 means "not yet assigned", so the first call returns 10 and later calls return 11, 12 and
      // so on. In the default unchecked context, incrementing past int.MaxValue wraps to a
      // negative value.
      if (_clientReferenceID == 0)
      {
        _clientReferenceID = 10;// must be greater than 0 as it is used also as sequence variable!
      }
      else
      {
        _clientReferenceID++;
      }

      return _clientReferenceID;
    }

    #endregion

    #region Sequence_ConfirmDownload

    /// <summary>
    /// Confirm the downloaded file because it had been checked successfully against the parameter values of the device file.
    /// This causes a download of OK to the device.
    /// Step
    ///  - Lock device model dataset.
    ///  - Write into 'UDLOperationCode' = 'DLConfirm'
    ///  - Start download of 'UDLOperationCode'
    ///  - Start upload of 'UDLStatus'
    ///  - Answer the pending write request
    ///  - Unlock device model dataset.
    /// </summary>
    /// <param name="context">SequenceContext managing the state of the sequence execution</param>
    /// <param name="server">Data access server of the pending write request</param>
    /// <param name="requestID">Identifier of the pending write request</param>
    /// <param name="writeRequestData">Data of the pending write request</param>
    private void Sequence_ConfirmDownload_Impl_9dec2f04(SequenceContext context, IDataAccessServer server, int requestID, CoDIA.Services.Application.DataAccess.DataAccessService.WriteRequestData[] writeRequestData)
    {
      CoDIAException executionResult = null;
      bool deviceModelDatasetLocked = false;
      DataObjectReferenceValue dataObjectReference = null;
      U16Value confirmCode = null;
      CoDIA.Services.Application.DataAccess.DataAccessService.WriteRequestData[] writeData = null;
      DataObjectReferenceListValue download = null;
      DownloadDeviceModelParameters downParams = null;
      DataObjectReferenceListValue upload = null;
      UploadDeviceModelParameters uplParams = null;
      int[] clientReferences = null;
      int i = 0;
      CoDIAException status = null;
      object[] logObj = null;
      int position;
      bool suspended = false;

      if (context.ExecutionPosition < 0)
      {
        throw new ExecutionNotStartedException();
      }

      context.ExecutionState = SequenceContext.SequenceExecutionState.Executable;

      // Set the local variables to the objects that had been saved before calling 'Yield'
      // Note that we need to check 'ExecutionPosition' before trying to restore the previously
      // saved local variables
      if (context.ExecutionPosition > 0)
      {
        logObj = (object[]) context.PopObject();
        status = (CoDIAException) context.PopObject();
        i = (int) context.PopObject();
        clientReferences = (int[]) context.PopObject();
        uplParams = (UploadDeviceModelParameters) context.PopObject();
        upload = (DataObjectReferenceListValue) context.PopObject();
        downParams = (DownloadDeviceModelParameters) context.PopObject();
        download = (DataObjectReferenceListValue) context.PopObject();
        writeData = (CoDIA.Services.Application.DataAccess.DataAccessService.WriteRequestData[]) context.PopObject();
        confirmCode = (U16Value) context.PopObject();
        dataObjectReference = (DataObjectReferenceValue) context.PopObject();
        deviceModelDatasetLocked = (bool) context.PopObject();
        // The order of these pops must be the reverse of the pushes at 739 to 751.
        executionResult = (CoDIAException) context.PopObject();
      }

      // Position 7 (the unlock) is the highest resume point of this sequence.
      if (context.ExecutionPosition > 7)
      {
        // There was a bug in the sequence code, the sequence has been continued
        // after its end (indicated by the cation 'context.ExecutionState = SequenceContext.SequenceExecutionState.Finished).
        throw new ExecutionFinishedException();
      }

      // Executing the continuation positions of the sequence
      position = context.ExecutionPosition;

      if (position == 0)
      {
        executionResult = CoDIAException.Success;

        deviceModelDatasetLocked = false;
        if (executionResult == CoDIAException.Success)
        {
          Log.Debug(this, "Lock dataset");
          ServerClientManager.DataSynchronizationServer.LockDatasetRequest(context.RequestIdentifier);
          context.Yield();
          suspended = context.WaitForResponse(1);
          if (!suspended)
          {
            // The client request could not be sent to the implementaion module.
            // Break sequence execution to avoid deadlock.
            context.BreakAfterYield = true;
            position = 1;
          }
        }
      }

      if (position == 1)
      {
        // A failed lock leaves executionResult unsuccessful. The write, download and upload steps
        // are then skipped, and the pending write is answered with a failure and without an
        // unlock.
        if (!context.ExecutionResult.Result.IsSuccessful())
        {
          Log.Error(this, "Cannot lock dataset in the device model: ", context.ExecutionResult.Result.ResponseCode);
          executionResult = new UploadDownloadFailedException("Cannot lock dataset in the device model", context.ExecutionResult.Result.ResponseCode );
        }
        else
        {
          deviceModelDatasetLocked = true;
        }
      }

      // Write the exectution code
      if (!suspended && position <= 1 && executionResult == CoDIAException.Success)
      {
        logObj = new object[4];
        logObj[0] = "Write to parameter ";
        logObj[1] = ConfigurationManager.UDLOperationCodeReference;
        logObj[2] = ": value= ";
        logObj[3] = ConfigurationManager.UDLOperationCode_DLConfirm_ID;
        Log.Debug(this, string.Concat(logObj));

        // set operation
        dataObjectReference = new DataObjectReferenceValue(ConfigurationManager.UDLOperationCodeReference);
        confirmCode = new U16Value(ConfigurationManager.UDLOperationCode_DLConfirm_ID);
        // A single object is written, so client reference 0 is enough to identify it.
        writeData = new CoDIA.Services.Application.DataAccess.DataAccessService.WriteRequestData[1] {new CoDIA.Services.Application.DataAccess.DataAccessService.WriteRequestData(dataObjectReference, (int) 0, confirmCode)};

        ServerClientManager.DataAccessServerDeviceModel.WriteDataObjectsRequest(context.RequestIdentifier, writeData);
        context.Yield();
        suspended = context.WaitForResponse(2);
        if (!suspended)
        {
          // The client request could not be sent to the implementaion module.
          // Break sequence execution to avoid deadlock.
          context.BreakAfterYield = true;
          position = 2;
        }
      }

      if (position == 2)
      {
        if (!context.ExecutionResult.IsSuccessful())
        {
          DbC.Fail(this, "Cannot write the operation code", context.ExecutionResult.Result.ResponseCode );
        }
      }

      // Download
      if (!suspended && position <= 2 && executionResult == CoDIAException.Success)
      {
        Log.Debug(this, "Download the UDL operation code to the device");
        download = new DataObjectReferenceListValue(new string[] {ConfigurationManager.UDLOperationCodeReference});
        downParams = new DownloadDeviceModelParameters(download);
        ServerClientManager.UploadDownloadServerDeviceModel.StartDownloadRequest(context.RequestIdentifier, downParams);
        context.Yield();
        suspended = context.WaitForResponse(3);
        if (!suspended)
        {
          // The client request could not be sent to the implementaion module.
          // Break sequence execution to avoid deadlock.
          context.BreakAfterYield = true;
          position = 3;
        }
      }

      if (position == 3)
      {
        executionResult = context.ExecutionResult.Result.ResponseCode;
        if (!executionResult.IsSuccess())
        {
          Log.Error(this, "Cannot download the UDL operation code to the device.", executionResult);
        }
        else
        {
          // The current server is set only between a successful download start and its finished
          // notification, and it is cleared at position 4.
          _CurrentUploadDownloadServer = ServerClientManager.UploadDownloadServerDeviceModel;
        }
      }

      // Now wait for the DownloadFinishedNotification
      if (!suspended && position <= 3 && executionResult == CoDIAException.Success)
      {
        Log.Debug(this, "Wait for the DownloadFinishedNotification");
        WaitForDownloadFinished(context.RequestIdentifier);
        context.Yield();
        suspended = context.WaitForResponse(4);
        if (!suspended)
        {
          // The client request could not be sent to the implementaion module.
          // Break sequence execution to avoid deadlock.
          context.BreakAfterYield = true;
          position = 4;
        }
      }

      if (position == 4)
      {
        // Download has finished
        _CurrentUploadDownloadServer = null;
        if (!context.ExecutionResult.IsSuccessful())
        {
          Log.Error(this, "Operation code download failed (DownloadFinishedNotification)", context.ExecutionResult.Result.ResponseCode);
          executionResult = new UploadDownloadFailedException("Operation code download failed (DownloadFinishedNotification)", context.ExecutionResult.Result.ResponseCode);
        }
      }

      // Now upload the status
      if (!suspended && position <= 4 && deviceModelDatasetLocked == true)
      {
        Log.Debug(this, "Upload the UDL operation code from the device");
        upload = new DataObjectReferenceListValue(new string[] {ConfigurationManager.UDLStatusReference});
        uplParams = new UploadDeviceModelParameters(upload);
        ServerClientManager.UploadDownloadServerDeviceModel.StartUploadRequest(context.RequestIdentifier, uplParams);
        context.Yield();
        suspended = context.WaitForResponse(5);
        if (!suspended)
        {
          // The client request could not be sent to the implementaion module.
          // Break sequence execution to avoid deadlock.
          context.BreakAfterYield = true;
          position = 5;
        }
      }

      if (position == 5)
      {
        // The upload start result replaces executionResult only when no earlier step failed.
        status = context.ExecutionResult.Result.ResponseCode;
        if (!status.IsSuccess())
        {
          Log.Error(this, "Cannot upload the UDL status from the device.", status);
          if (executionResult.IsSuccess())
            executionResult = status;
        }
        else
        {
          _CurrentUploadDownloadServer = ServerClientManager.UploadDownloadServerDeviceModel;
        }


        // Now wait for the UploadFinishedNotification
        if (status == CoDIAException.Success)
        {
          Log.Debug(this, "Wait for the UploadFinishedNotification");
          WaitForUploadFinished(context.RequestIdentifier);
          context.Yield();
          suspended = context.WaitForResponse(6);
          if (!suspended)
          {
            // The client request could not be sent to the implementaion module.
            // Break sequence execution to avoid deadlock.
            context.BreakAfterYield = true;
            position = 6;
          }
        }
      }

      if (position == 6)
      {
        // Upload has finished
        _CurrentUploadDownloadServer = null;
        if (!context.ExecutionResult.IsSuccessful())
        {
          Log.Error(this, "UDL status upload failed (UploadFinishedNotification)", context.ExecutionResult.Result.ResponseCode);
          executionResult = new UploadDownloadFailedException("UDL status upload failed (UploadFinishedNotification)", context.ExecutionResult.Result.ResponseCode);
        }
      }

      // This block runs on success and on failure alike, so the pending write request is always
      // answered. The outcome reaches its caller only through this response, because this sequence
      // sets no sequence result.
      if (!suspended && position <= 6)
      {
        // Finish everything
        clientReferences = new int[writeRequestData.Length];

        for (i = 0; i < writeRequestData.Length; i++)
        {
          clientReferences[i] = writeRequestData[i].ClientReference;
        }

        // write now the result
        status = CoDIAException.Success;
        // Any failure from the steps above is wrapped as CannotWriteDataObjectException, and every
        // client reference of the original request is echoed back.
        if (!executionResult.IsSuccess())
          status = new CoDIA.Services.Application.DataAccess.DataAccessService.CannotWriteDataObjectException(executionResult);

        // requestID identifies the sequence that issued the pending write. Continuing it delivers
        // the response built here.
        CoRoutine.ContinueSequence(requestID, new CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData.WriteDataObjectsResponse(requestID, status, clientReferences));

        // Unlocking is attempted only when the lock at position 1 succeeded.
        if (deviceModelDatasetLocked)
        {
          Log.Debug(this, "Unlock device model dataset");
          ServerClientManager.DataSynchronizationServer.UnlockDatasetRequest(context.RequestIdentifier);
          context.Yield();
          suspended = context.WaitForResponse(7);
          if (!suspended)
          {
            // The client request could not be sent to the implementaion module.
            // Break sequence execution to avoid deadlock.
            context.BreakAfterYield = true;
            position = 7;
          }
        }
      }

      if (position == 7)
      {
        if (!context.ExecutionResult.Result.IsSuccessful())
        {
          Log.Error(this, "Unlock device model dataset failed", context.ExecutionResult.Result.ResponseCode);
        }
        else
        {
          deviceModelDatasetLocked = false;
        }
      }

      if (suspended)
      {
        // Save the local variables; they are restored when the sequence is continued
        context.PushObject(executionResult);
        context.PushObject(deviceModelDatasetLocked);
        context.PushObject(dataObjectReference);
        context.PushObject(confirmCode);
        context.PushObject(writeData);
        context.PushObject(download);
        context.PushObject(downParams);
        context.PushObject(upload);
        context.PushObject(uplParams);
        context.PushObject(clientReferences);
        context.PushObject(i);
        context.PushObject(status);
        context.PushObject(logObj);
        // The order must match the casts in the proxy: server, requestID, writeRequestData.
        context.SequenceParameters[0] = server;
        context.SequenceParameters[1] = requestID;
        context.SequenceParameters[2] = writeRequestData;
        return;
      }

      // Do not forget to set the execution state property at end of sequence:
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }



    ////compile time proxy for the sequence Sequence_ConfirmDownload
    [SequenceImplementationFound]
    private void Sequence_ConfirmDownload_Proxy_9dec2f04(SequenceContext context)
    {
      object[] arguments = context.SequenceParameters;
      Sequence_ConfirmDownload_Impl_9dec2f04(
        context,
        (IDataAccessServer) arguments[0],
        (int) arguments[1],
        (CoDIA.Services.Application.DataAccess.DataAccessService.WriteRequestData[]) arguments[2]);
    }

    internal void Sequence_ConfirmDownload(SequenceContext context, IDataAccessServer server, int requestID, CoDIA.Services.Application.DataAccess.DataAccessService.WriteRequestData[] writeRequestData)
    {
      SequenceFunction sequence = Sequence_ConfirmDownload_Proxy_9dec2f04;


      if (context == null)
        context = new SequenceContext();
      if (context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

      context.ContextInformation.SequenceFunction = sequence;

      // The order of this array fixes the indexes the proxy reads: server at 0, requestID at 1,
      // writeRequestData at 2.
      CoRoutine.ExecuteSequence(context, new object[] { server, requestID, writeRequestData });
    }

    #endregion

    #region ProgressConnector_OnProgress
    private void progressConnector_OnProgress(LocalizedStringValue text, uint value)
    {
      // Progress is dropped while no progress manager is set.
      if (_ProgressManager != null)
      {
        _ProgressManager.SendProgress(text, value);
      }
    }
    #endregion

    #region Sequence_Initialize
    /// <summary>
    /// Initialize the project.
    /// </summary>
    /// <param name="context">SequenceContext managing the state of the sequence execution</param>
    [SequenceImplementationFound]
    [SynchronousExecutionAllowed]
    private void Sequence_Initialize_Proxy_c17bcec8(SequenceContext context)
    {
      object[] arguments = context.SequenceParameters;
      Sequence_Initialize_Impl_c17bcec8(
        context);
    }

    protected override void Sequence_Initialize(SequenceContext context)
    {
      SequenceFunction sequence = Sequence_Initialize_Proxy_c17bcec8;

      if (context == null)
        context = new SequenceContext();
      if (context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

      context.ContextInformation.SequenceFunction = sequence;

      CoRoutine.ExecuteSequence(context, new object[] {});
    }
    #endregion

  }
}
