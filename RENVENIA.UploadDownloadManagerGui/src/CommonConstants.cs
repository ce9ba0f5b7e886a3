using System;
using System.Collections.Generic;

namespace RENVENIA.UploadDownloadManagerGui
{
    /// <summary>
    /// Collects some constants. 
    /// </summary>
    internal sealed class CommonConstants
    {
        #region EDD Constructs

        /// <summary>
        /// ID of a non existing EDD construct. Can be used by a client included with a specific 
        /// FormUploadDownloadManager implementation for handling TSMEventXXX messages.
        /// </summary>
        public const int UnknownId = -1;

        #endregion
        /// <summary>
        /// Constant for argument 'ShowDownloadMode'
        /// </summary>
        internal const String c_strShowDownloadMode = "ShowDownloadMode";

        /// <summary>
        /// Constant for argument 'EnableFinishButton'
        /// </summary>
        internal const String c_strEnableFinishButton = "EnableFinishButton";

        /// <summary>
        /// Default value of argument 'EnableFinishButton'
        /// </summary>
        internal const String c_strEnableFinishButton_default = "false";

        /// <summary>
        /// Default value of argument 'ShowDownloadMode'
        /// </summary>
        internal const String c_strShowDownloadMode_default = "true";

        /// <summary> Function name for loading from source</summary>
        internal const String c_strFunctionNameLoadFile = "UDM_RestoreFile";

        /// <summary> Function name for saving destination</summary>
        internal const String c_strFunctionNameSaveFile = "UDM_SaveFile";

        /// <summary>Fully qualified name of variable 'ProposedFile.Filename'</summary>
        internal const String c_strProposedFileFileVariableName = "ProposedFile.FileName";

        /// <summary>Fully qualified name of variable 'ProposedFile.DirectoryName'</summary>
        internal const String c_strProposedFileDirectoryVariableName = "ProposedFile.DirectoryName";

        /// <summary>Fully qualified name of variable 'SaveAlwaysAllParameters'</summary>
        internal const String c_strSaveAlwaysAllParametersVariableName = "SaveAlwaysAllParameters";

        #region Devicemodel variables

        /// <summary>Status information from the device about the session</summary>
        internal const String c_strDeviceModelUDLStatus = "UDMgrStatus";

        /// <summary>Optional information from the device about the session</summary>
        internal const String c_strDeviceModelUDLInfo = "UDMgrInfo";

        /// <summary>Optional information classification string from the device about the session</summary>
        internal const String c_strDeviceModelUDLInfoClassification = "UDMgrInfoClassification";

        /// <summary>Optional information hint string from the device about the session</summary>
        internal const String c_strDeviceModelUDLInfoHint = "UDMgrInfoHint";

        /// <summary>List of available transfer datasets</summary>
        internal const String c_strDeviceModelDatasetList = "DatasetList";

        /// <summary>Type of the transfer dataset</summary>
        internal const String c_strDeviceModelDatasetDTM = "DatasetDTM";

        /// <summary>File name of the transfer dataset</summary>
        internal const String c_strDeviceModelDatasetFile = "DatasetFile";
        #endregion

        #region Business object names
        /// <summary>
        /// Constants for the business object names
        /// </summary>
        internal const String c_strUDMBO_DTMDatasetR = "DTMDatasetR";
        /// <summary>
        /// Business object names, matched against the device model as exact strings. Renaming one
        /// breaks the binding.
        /// </summary>
        internal const String c_strUDMBO_DTMDatasetRList = "DTMDatasetRList";
        internal const String c_strUDMBO_DownloadMode = "DownloadMode";
        internal const String c_strUDMBO_DownloadModeList = "DownloadModeItemList";
        internal const String c_strUDMBO_ConnectionState = "ConnectionState";
        internal const String c_strUDMBO_ConfirmDownload = "ConfirmDownload";

        // Constants for new modified blocks
        internal const String c_strUDMBO_FFBlocksMatchingFileDevice = "FFBlocksMatchingFileDevice";
        internal const String c_strUDMBO_FFBlocksOnlyInFile = "FFBlocksOnlyInFile";
        internal const String c_strUDMBO_FFBlocksOnlyInDevice = "FFBlocksOnlyInDevice";
        internal const String c_strUDMBO_RunningFunctions = "RunningFunctions";
        #endregion

        #region Constants for Upload/Download dependency properties names
        /// <summary>
        /// These are connection constants for custom actions.
        /// The strings has to match the connection name in the DTM layout.
        /// </summary>
        internal const String c_strUploadRequested = "Upload";
        internal const String c_strDownloadRequested = "Download";
        #endregion

        #region SaveRestore constants for FlashStore
        /// <summary>
        /// constants for new concept
        /// </summary>
        internal const String c_strSaveFileName = "SaveFile.FileName";
        internal const String c_strSaveDirName = "SaveFile.DirectoryName";
        internal const String c_strLoadFileName = "LoadFile.FileName";
        internal const String c_strLoadDirName = "LoadFile.DirectoryName";

        #endregion

        #region SubscriptionGroup Conditions
        /// <summary>
        /// Names of subscription group conditions. Each one selects which group of subscriptions is
        /// active during a phase of the workflow.
        /// </summary>
        internal const string c_strGUIInitializeCondition = "GUIInitializing";
        internal const string c_strSetSaveParameterCondition = "SetSaveParameter";
        internal const string c_strSetRestoreParameterCondition = "SetRestoreParameter";
        #endregion
    }
}
