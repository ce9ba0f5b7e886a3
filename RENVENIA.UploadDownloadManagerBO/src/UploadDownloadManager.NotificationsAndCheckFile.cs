/*
 * Routes device-model subscription notifications into the manager's dataset and converts coroutine
 * waits into continuations when upload, download or function-finished events arrive. It also
 * forwards transfer progress to the progress manager and loads and validates a restore file
 * against the connected device. The shared state is the `DataSet.Root` values, `CurrentTask` and
 * the three `_waitFor…FinishedId` fields. A sequence must call the matching `WaitFor…Finished`
 * with its request id before the event fires; otherwise the finished handler finds no waiter and
 * drops the result. `CheckInfoTextConnection` and `PublishNotificationEventHandler` cooperate
 * through the info-text ids that the connection text uses.
 */
using System;
using BaseSubscriptionService = CoDIA.Services.Application.DataAccess;
using System.Text;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.DataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Frameworks.BasicDataObjects.Framework;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Services.Application.Communication.UploadDownloadService;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using EH.DeviceModel.DataAccess.Data.BinaryHeader;
using EH.DeviceModel.DataAccess.Data.FileStructure;
using EH.DeviceModel.DataAccess.Data.FileStructure.FileError;
using EH.DeviceModel.DataAccess.Data.FileStructure.FileHeader;
using EH.DeviceModel.DataAccess.Implementation.Compression;
using RENVENIA.UploadDownloadManager.Common;
using RENVENIA.UploadDownloadManagerBO.Manager;

namespace RENVENIA.UploadDownloadManagerBO
{
    /// <summary>
    /// UploadDownloadManager sets the client functional requirements for using
    /// Device Model Service for Upload and Download.
    /// </summary>
    public partial class UploadDownloadManager : UploadDownloadManagerBase, IDisposable
  {
    /// <summary>
    /// Handles the notifications of the subscribed device model values.
    /// </summary>
    /// <param name="subscriptionId">Identifier of the subscription.</param>
    /// <param name="subscrData">The notified values.</param>
    public void PublishNotificationEventHandler( int subscriptionId , BaseSubscriptionService.SubscriptionData[] subscrData )
    {
      // Notifications for any other subscription are ignored, so this handler can be attached to a
      // shared event.
      if ( subscriptionId != _DeviceModelValuesSubscriptionID )
        return;

      foreach ( BaseSubscriptionService.SubscriptionData item in subscrData )
      {
        // Each item is cast directly, so an item of another runtime type throws and the remaining
        // items of the batch are not processed.
        DataContainer data = ( DataContainer ) item;

        // References 0 to 5 are fixed slots handled explicitly. Any other reference must have been
        // registered in `MirrorDeviceModelData` with the name of a dataset parameter.
        switch ( data.ClientReference )
        {
          case 0:
            {
              // `as` gives null when the value has a different type, so the contract check reports
              // the mismatch before `.Value` is read.
              U16Value status = data.Value as U16Value;
              DbC.RequireParameterNotNull( this , status );
              UDLStatus = status.Value;
              // Status and its item list arrive as separate notifications. The device status is
              // recomputed after each one from the dataset's status value and item list.
              SetDeviceStatus( DataSet.Root.UDLStatus.Value , DataSet.Root.UDLStatusItemList.Value );
              Log.Debug( this , "PublishNotification received for UDLStatus: " + UDLStatus );
              break;
            }
          case 1:
            {
              EnumItemsList statusItems = data.Value as EnumItemsList;
              DbC.RequireParameterNotNull( this , statusItems );
              // The new list is stored before `SetDeviceStatus` runs, so the recomputation uses
              // it.
              DataSet.Root.UDLStatusItemList.Value = statusItems;
              SetDeviceStatus( DataSet.Root.UDLStatus.Value , DataSet.Root.UDLStatusItemList.Value );
              Log.Debug( this , "PublishNotification received for UDLStatus enum list: " + statusItems );
              break;
            }
          case 2:
            {
              ConnectionStateValue connectionState = data.Value as ConnectionStateValue;
              DbC.RequireParameterNotNull( this , connectionState );
              DataSet.Root.ConnectionState.Value = connectionState.Value;
              // The info text is refreshed only while it shows one of the three connection
              // messages. This keeps file or error texts set elsewhere from being replaced by a
              // connection change.
              if ( DataSet.Root.UDMgrInfo.Value.Id == "INFO_CONNECTION_NOT_ESTABLISHED"
                || DataSet.Root.UDMgrInfo.Value.Id == "INFO_CONNECTION_ESTABLISHED"
                || DataSet.Root.UDMgrInfo.Value.Id == "INFO_OFFLINE" )
              {
                CheckInfoTextConnection();
              }
              Log.Debug( this , "PublishNotification received for connection state: " + connectionState );
              break;
            }
          case 3:
            {
              U16Value dataset = data.Value as U16Value;
              DbC.RequireParameterNotNull( this , dataset );
              // The same dataset number is written to both `DatasetDTM` and `DTMDatasetR`.
              DataSet.Root.DatasetDTM.Value = dataset.Value;
              DataSet.Root.DTMDatasetR.Value = dataset.Value;
              Log.Debug( this , "PublishNotification received for dataset selection: " + dataset );
              break;
            }
          case 4:
            {
              CoDIAValue version = data.Value;
              DbC.RequireParameterNotNull( this , version );
              // The version is taken from the boxed value's text, so any value type is accepted
              // here.
              string versionText = version.BoxedValue.ToString();
              ConfigurationManager.DeviceVersion = new DeviceVersion( versionText );
              Log.Debug( this , "PublishNotification received for device version: " + version );
              break;
            }
          case 5:
            {
              CoDIAValue revision = data.Value;
              DbC.RequireParameterNotNull( this , revision );
              string revisionText = revision.BoxedValue.ToString();
              Log.Debug( this , "PublishNotification received for device revision: " + revision );
              try
              {
                // `Convert.ToUInt32` of text throws `FormatException` for non-numeric text and
                // `OverflowException` for negative numbers or values above 4294967295. For
                // example, "3" gives 3. Either exception is passed on to `DbC.Fail` with the
                // notified value.
                ConfigurationManager.DeviceRevision = Convert.ToUInt32( revisionText );
              }
              catch ( Exception exc )
              {
                DbC.Fail( this , "PublishNotification received for device revision: " + revision , exc );
              }
              break;
            }
          default:
            {
              if ( !MirrorDeviceModelData.ContainsKey( data.ClientReference ) )
                DbC.Fail( this , "unknown client reference: " + data.ClientReference );

              string parameterName = ( string ) MirrorDeviceModelData[ data.ClientReference ];
              Log.Debug( this , "PublishNotification received for " + parameterName + ": " + data.Value );

              // The registered name is resolved in the dataset tree, and the value is assigned
              // through `VariantValue`. The notified value must therefore fit that parameter's
              // type.
              IBasicObject dataObject = ( ( IBasicDataObjectNavigation ) DataSet.Root.Treenode ).FindDataObject( parameterName );
              DbC.Require( this , dataObject != null , "Cannot find parameter in the UDM BO dataset: " + parameterName );
              dataObject.VariantValue = data.Value;
              break;
            }
        }
      }
    }


    /// <summary>
    /// Resumes the sequence registered by `WaitForUploadFinished` with the result. The id is reset
    /// afterwards, so a later upload event with no waiter is dropped.
    /// </summary>
    private void UploadDownloadClientDeviceModel_UploadFinished( CoDIAException result , UploadDownloadHandle handle )
    {
      if ( _waitForUploadFinishedId != CoRoutine.UndefinedRequestIdentifier )
      {
        CoRoutine.ContinueSequence( _waitForUploadFinishedId , result );
        _waitForUploadFinishedId = CoRoutine.UndefinedRequestIdentifier;
      }
    }


    private void WaitForUploadFinished( int requestId )
    {
      // Only one upload waiter may be pending. Registering a second one before the first is
      // resumed fails the contract.
      DbC.Require( this , _waitForUploadFinishedId == CoRoutine.UndefinedRequestIdentifier , "Cannot wait twice for finished upload" );

      _waitForUploadFinishedId = requestId;
    }


    /// <summary>
    /// Same pattern as the upload handler, using the separate download waiter id.
    /// </summary>
    private void UploadDownloadClientDeviceModel_DownloadFinished( CoDIAException result , UploadDownloadHandle handle )
    {
      if ( _waitForDownloadFinishedId != CoRoutine.UndefinedRequestIdentifier )
      {
        CoRoutine.ContinueSequence( _waitForDownloadFinishedId , result );
        _waitForDownloadFinishedId = CoRoutine.UndefinedRequestIdentifier;
      }
    }


    private void WaitForDownloadFinished( int requestId )
    {
      // Upload and download use separate ids, so one sequence of each kind can wait at the same
      // time.
      DbC.Require( this , _waitForDownloadFinishedId == CoRoutine.UndefinedRequestIdentifier , "Cannot wait twice for finished download" );

      _waitForDownloadFinishedId = requestId;
    }


    private void FunctionExecutionClient_FunctionFinished( CoDIAException result , FunctionInstanceHandle handle , FunctionResult funcResult )
    {
      if ( _waitForFunctionFinishedId != CoRoutine.UndefinedRequestIdentifier )
      {
        // Unlike the transfer handlers, the function result is handed to the continuation along
        // with the exception.
        CoRoutine.ContinueSequence( _waitForFunctionFinishedId , result , funcResult );
        _waitForFunctionFinishedId = CoRoutine.UndefinedRequestIdentifier;
      }
    }


    private void WaitForFunctionFinished( int requestId )
    {
      // Only one function waiter may be pending at a time.
      DbC.Require( this , _waitForFunctionFinishedId == CoRoutine.UndefinedRequestIdentifier , "Cannot wait twice for finished download" );

      _waitForFunctionFinishedId = requestId;
    }


    /// <summary>
    /// Implementation of the Progress functional requirement.
    /// </summary>
    private void ProgressNotificationEventHandler( UploadDownloadHandle handle , LocalizedStringValue text , uint percent )
    {
      // Text of some services are to be kept , some other are on workflow relative text
      if ( text == null )
        switch ( CurrentTask )
        {
          case Task.Idle:
          case Task.SaveToFile:
          case Task.RestoreFromFile:
            // Let unchanged text for state SaveToFile, RestoreFromFile. For the other states text MUST be
            // overwritten since the MultilevelProgressManager interprets the text terms as workflow indicating
            // message generally. Otherwise the overbrushed progress bar stucks on normal progress bar.
            // This may destroy the upload progress bar for 216.
            break;
          case Task.FDTUpload:
            // When the service sends no text, each transfer task gets its own workflow text. The
            // three tasks above keep the null text.
            text = new LocalizedStringValue( UDMResources.res_UDM_FDT_Upload_Text );
            break;
          case Task.FDTDownload:
            text = new LocalizedStringValue( UDMResources.res_UDM_FDT_Download_Text );
            break;
          case Task.DTMspecificUpload:
            text = new LocalizedStringValue( UDMResources.res_UDM_DTM_Upload_Text );
            break;
          case Task.DTMspecificDownload:
            text = new LocalizedStringValue( UDMResources.res_UDM_DTM_Download_Text );
            break;
          case Task.DTMSpecificUpload_And_SaveToFile:
            text = new LocalizedStringValue( UDMResources.res_UDM_SaveFile_Text );
            break;
          case Task.RestoreFromFile_And_DTMspecificDownload:
            text = new LocalizedStringValue( UDMResources.res_UDM_RestoreFile_Text );
            break;
          default:
            // Any `Task` value not listed fails the contract. A new task must be added to this
            // switch and to the forwarding switch below.
            DbC.Fail( this , "Unkown state: " + CurrentTask );
            break;
        }

      // Only the six transfer tasks forward progress to `_ProgressManager`. Progress reported
      // during Idle, SaveToFile or RestoreFromFile is discarded.
      switch ( CurrentTask )
      {
        case Task.DTMspecificUpload:
        case Task.DTMspecificDownload:
        case Task.FDTUpload:
        case Task.FDTDownload:
        case Task.DTMSpecificUpload_And_SaveToFile:
        case Task.RestoreFromFile_And_DTMspecificDownload:
          _ProgressManager.SendProgress( text , percent );
          break;
        case Task.Idle:
        case Task.SaveToFile:
        case Task.RestoreFromFile:
          // do not forward progress notification
          break;
        default:
          DbC.Fail( this , "Unkown state: " + CurrentTask );
          break;
      }
    }


    /// <summary>
    /// Tests the given file if the informations that are written inside the
    /// file fit the device that is connected.
    /// </summary>
    /// <param name="filename">File name.</param>
    /// <param name="directoryname">Directory path and name.</param>
    /// <returns>The loaded file.</returns>
    internal DEHFile Check_File( string filename , string directoryname )
    {
      // Joined with the platform's separator; a directory name that already ends in one gets no second.
      string FQFilename = System.IO.Path.Combine( directoryname , filename );

      // `FQFilename` is only used for logging; the file itself is opened through `DEHFile` below.
      Log.Debug( this , "Find out the dataset in file " + FQFilename );

      #region Load the file

      Log.Trace( this , "Load the file \"" + FQFilename + "\"." );

      // The load outcome is read from `dehfile.Error` rather than handled here. Each category
      // below maps to a localized info text.
      DEHFile dehfile = new DEHFile( FQFilename , ConfigurationManager.Protocol );
      switch ( dehfile.Error.ErrorCategory )
      {
        case Error.NoError:
          // On success the "Loading file" text is set and then immediately replaced by the
          // connection text from `CheckInfoTextConnection`.
          SetInfoText( new LocalizedString( @"Resource.UploadDownloadManagerBO.Resources.Strings" , "RESTORE_FILE_UDMGRSTATUS_1" , "e24753fe-8878-40c2-842b-3acb052f4ce0" , "Loading file" , "Status message string of Restore File Context." ) );
          CheckInfoTextConnection();
          break;
        case Error.FileCorrupt:
        case Error.UncompressingFailed:
          // Corrupt content and failed decompression share one message.
          SetInfoText( new LocalizedString( @"Resource.UploadDownloadManagerBO.Resources.Strings" , "VERIFY_FILE_UDMGRSTATUS_1" , "c0da4ae0-d42d-43db-b4c2-62a2907f9cdd" , "The selected File is corrupt and could not be extracted – please select another file." , "Status message string of File Verification Context." ) , InfoTextClassification.Error );
          Log.Error( this , "Uncompressing the file \"" + FQFilename + "\" failed." + dehfile.Error );
          break;
        case Error.InvalidChecksum:
          SetInfoText( new LocalizedString( @"Resource.UploadDownloadManagerBO.Resources.Strings" , "VERIFY_FILE_UDMGRSTATUS_2" , "b7ba43e2-abfe-48d1-a8ee-76d52b3d3867" , "The selected File is corrupt – the checksum was not valid – please select another file." , "Status message string of File Verification Context." ) , InfoTextClassification.Error );
          Log.Error( this , "Invalid checksum detected! Aborting function!" + dehfile.Error );
          break;
        case Error.InvalidHeader:
        case Error.XmlIsNull:
        case Error.ErrorInDeviceversion:
          // Invalid header, missing XML and a device-version error share the generic "could not be
          // interpreted" text, which the default branch also uses.
          SetInfoText( new LocalizedString( @"Resource.UploadDownloadManagerBO.Resources.Strings" , "VERIFY_FILE_UDMGRSTATUS_3" , "b73ad9e0-d920-4038-b576-26d78eb516cb" , "The selected file could not be interpreted – please select another file." , "Status message string of File Verification Context." ) , InfoTextClassification.Error );
          Log.Error( this , "File \"" + FQFilename + "\" has no valid xml content.\n" + dehfile.Error );
          break;
        case Error.VersionToHigh:
          SetInfoText( new LocalizedString( @"Resource.UploadDownloadManagerBO.Resources.Strings" , "VERIFY_FILE_UDMGRSTATUS_5" , "aeab491f-f4a1-46fd-897c-4048e1443814" , "The version of the selected file is too high – please select another file." , "Status message string of File Verification Context." ) , InfoTextClassification.Error );
          Log.Error( this , "File \"" + FQFilename + "\" has no valid xml content.\n" + dehfile.Error );
          break;
        default:
          SetInfoText( new LocalizedString( @"Resource.UploadDownloadManagerBO.Resources.Strings" , "VERIFY_FILE_UDMGRSTATUS_3" , "b73ad9e0-d920-4038-b576-26d78eb516cb" , "The selected file could not be interpreted – please select another file." , "Status message string of File Verification Context." ) , InfoTextClassification.Error );
          Log.Error( this , "File \"" + FQFilename + "\" has error:\n" + dehfile.Error );
          break;
      }
      #endregion

      // The dataset and version checks run only for a file that loaded without error. The file is
      // returned in every case, so callers must check `dehfile.Error` themselves.
      if ( dehfile.Error.NoError() )
      {
        bool datasetIsValid = false;
        try
        {
          // The dataset ident must convert to a byte from 0 to 255. A value such as 300 throws
          // `OverflowException`, and non-numeric text throws `FormatException`. Each caught
          // failure leaves `DatasetFile` at 0 with `datasetIsValid` false.
          DataSet.Root.DatasetFile.Value = Convert.ToByte( dehfile.CompressedFile.Content.Header.DataSetIdent );
          datasetIsValid = true;
        }
        catch ( ArgumentException exc )
        {
          Log.Error( this , "Dataset in file is null" , exc );
          DataSet.Root.DatasetFile.Value = 0;
        }
        catch ( FormatException exc )
        {
          Log.Error( this , "Cannot read DatasetIdent from file " , exc );
          DataSet.Root.DatasetFile.Value = 0;
        }
        catch ( OverflowException exc )
        {
          Log.Error( this , "Cannot read DatasetIdent from file " , exc );
          DataSet.Root.DatasetFile.Value = 0;
        }

        if ( !datasetIsValid )
        {
          // With an unreadable dataset ident, the FF-block reading and the version check are
          // skipped.
          SetInfoText( new LocalizedString( @"Resource.UploadDownloadManagerBO.Resources.Strings" , "VERIFY_FILE_UDMGRSTATUS_3" , "b459bb48-a9fa-4c3f-8ab2-09332c1d6d33" , "The selected file could not be interpreted – please select another file." , "Info text in the GUI" ) , InfoTextClassification.Error );
        }
        else
        {
          if ( dehfile.CompressedFile.Content.Header != null )
            _FFBlockManager.ReadBlocksFromFile( dehfile.CompressedFile.Content.Header.FFBlock );

          // Check file structure version
          EH.DeviceModel.DataAccess.Data.FileStructure.FileHeader.Device header;
          header = dehfile.CompressedFile.Content.Header.Device;
          // Manufacturer, device id, device revision and DD revision from the file header are
          // checked against the connected device's ident data.
          VersionCheckResult check = _identData.SimpleVersionCheck(
            header.Manufacturer ,
            header.DeviceID ,
            header.DeviceRev ,
            header.DDRev );

          // A non-null `Info` marks an incompatible file. Its text fills the {0} placeholder of
          // the error message, while the file is still returned to the caller.
          if ( check.Info != null )
          {
            Log.Error( this , "Version check failed! " + check.Info );
            SetInfoText( new LocalizedString( @"Resource.UploadDownloadManagerBO.Resources.Strings" , "VERIFY_FILE_UDMGRSTATUS_4" , "410f40ae-ae82-4817-9b6e-7d2f9baa533c" ,
              "File content not compatible - {0}" , "Info text in the GUI" , check.Info ) , InfoTextClassification.Error );
          }
        }
      }

      return dehfile;
    }


    /// <summary>
    /// Chooses among the three connection texts whose ids `PublishNotificationEventHandler` checks
    /// before calling back here. This keeps repeated connection changes updating the same message.
    /// </summary>
    internal void CheckInfoTextConnection()
    {
      // Online always wins, even while an upload or download flag is set.
      if ( DataSet.Root.ConnectionState.Value == ( EConnectionState ) CoDIA.Extension.DataTypes.EConnectionState.Online )
      {
        SetInfoText( new LocalizedString( @"Resource.UploadDownloadManagerBO.Resources.Strings" , "INFO_CONNECTION_ESTABLISHED" , "17eb0913-8023-4908-bfeb-4f5a2d22868a" , "Online" , "Text is shown in the info box." ) );
      }
      else if ( DataSet.Root.Upload.Value || DataSet.Root.Download.Value )
      {
        // When offline with an upload or download requested, the user is warned to go online.
        // Without such a request, the plain "Offline" text is shown.
        SetInfoText( new LocalizedString( @"Resource.UploadDownloadManagerBO.Resources.Strings" , "INFO_CONNECTION_NOT_ESTABLISHED" , "9b3d186e-6812-40cf-89b0-eb24daa248db" , "Connection to the device is not yet established. Please go online." , "Text is shown as warning in the info box." ) , InfoTextClassification.Warning );
      }
      else
      {
        SetInfoText( new LocalizedString( @"Resource.UploadDownloadManagerBO.Resources.Strings" , "INFO_OFFLINE" , "8f26cbf8-0508-417b-9e58-efb83928489a" , "Offline" , "Text is shown in the info box." ) );
      }
    }


    /// <summary>
    /// give back the exception strings
    /// </summary>
    /// <param name="exception">the given exception</param>
    /// <returns>build string with all exceptions</returns>
    private string GetErrorHint( Exception exception )
    {
      // Walks the `InnerException` chain from outer to innermost. For example, an outer
      // `IOException` wrapping an `UnauthorizedAccessException` yields "System.IO.IOException:
      // msg\nbecause of System.UnauthorizedAccessException: msg". A null exception gives an empty
      // string.
      StringBuilder hint = new StringBuilder();

      while ( exception != null )
      {
        hint.Append( exception.GetType() );
        hint.Append( ": " );
        hint.Append( exception.Message );

        // The separator is appended only when another exception follows, so the text never ends
        // with "because of".
        if ( exception.InnerException != null )
          hint.Append( "\nbecause of " );

        exception = exception.InnerException;
      }

      return hint.ToString();
    }
  }
}
