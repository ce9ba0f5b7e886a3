/*
 * Collects the fixed names the upload/download manager uses to reach its ports and services, the
 * function names it handles, and the format pieces for export files and dataset variable paths.
 * Every member is an internal const, so its value is compiled into each using site within the
 * assembly, and a change takes effect only after those users are rebuilt.
 */
namespace RENVENIA.UploadDownloadManagerBO.Common
{
	/// <summary>
	/// Constants shared by the upload/download manager
	/// </summary>
	internal class CommonConstants
	{
		internal const int c_iCheckSumLength = 32;
		internal const string c_strUploadDownloadModuleName = "RENVENIA.UploadDownloadManagerBO";
		internal const string c_strUploadDownloadServerPortName = "UDM_UploadDownloadServerPort";
		internal const string c_strDataAccessServerPortName = "UDM_DataAccessServerPort";
		internal const string c_strFunctionExecutionServerPortName = "FunctionExecutionPort";
		internal const string c_strFileAccessPortName = "FileAccessPort";
		internal const string c_strReqDeviceModelDataAccessServiceName = "UDM_BOtoDM_RequiredDeviceModelDataAccessService";
		internal const string c_strReqDataAccessServiceName = "UDM_BOtoHost_RequiredDataAccessService";
		internal const string c_strReqDataSynchronizationServiceName = "UDM_BOtoHost_RequiredDataSynchronizationService";
		internal const string c_strReqMessagingServiceName = "UDM_BOtoHost_RequiredMessagingService";
		internal const string c_strReqProgressServiceName = "UDM_BOtoHost_Progress";
		internal const string c_strReqBaseSubscriptionServiceName = "UDM_BOtoDM_RequiredDeviceModelBaseSubscriptionService";
		internal const string c_strReqDeviceModelUploadDownloadServiceName = "UDM_BOtoDM_RequiredDeviceModelUploadDownloadService";
		internal const string c_strReqDeviceModelFunctionExecutionServiceName = "UDM_BOtoDM_RequiredDeviceModelFunctionExecutionService";
		internal const int c_iOptionalModuleCount = 20;
		internal const string c_strUDReqOptionalModuleUDServiceName = "RequiredUDOptionalModuleUDService";
		internal const string c_strUDReqOptionalModuleDAServiceName = "RequiredUDOptionalModuleDAService";
		internal const string c_strFEReqOptionalModuleUDServiceName = "RequiredFEOptionalModuleUDService";
		internal const string c_strFEReqOptionalModuleDAServiceName = "RequiredFEOptionalModuleDAService";
		/// <summary>
		/// Each of the four service names above contains this substring, so a substring check for
		/// it matches all four and none of the other service names here.
		/// </summary>
		internal const string c_strOptionalModuleIdentifyingSubstring = "OptionalModule";
		internal const string c_strProvUploadDownloadServerName = "ProvidedUploadDownloadServer";
		internal const string c_strProvFunctionExecutionServerName = "ProvidedFunctionExecutionServer";
		internal const string c_strFunctionNameUpload = "DTM_Upload";
		internal const string c_strFunctionNameDownload = "DTM_Download";
		/// <summary>
		/// The function-manager names are the plain DTM names with a UDM_ prefix, e.g. DTM_Upload
		/// becomes UDM_DTM_Upload.
		/// </summary>
		internal const string c_strFunctionNameUploadFunctionManager = "UDM_DTM_Upload";
		internal const string c_strFunctionNameDownloadFunctionManager = "UDM_DTM_Download";
		internal const string c_strFunctionNameSaveFile = "SaveFile";
		internal const string c_strFunctionNameRestoreFile = "RestoreFile";
		/// <summary>
		/// The escaped backslashes give the runtime text \DTM\Export, which starts with a
		/// separator.
		/// </summary>
		internal const string c_strDefaultDirectory = "\\DTM\\Export";
		internal const string c_strDateFormatString = "yyyy-MM-dd";
		/// <summary>
		/// Hyphens stand where colons usually go, so a time such as 14:05:09 formats as 14-05-09
		/// and the result holds no colon, which Windows file names reject.
		/// </summary>
		internal const string c_strTimeFormatString = "HH-mm-ss";
		internal const string c_strSaveRestoreFileExtension = ".deh";
		internal const string c_strModuleXReadData = "ReadData";
		internal const string c_strModifiedInDeviceVariableName = "DatasetState.ModifiedInDevice";
		internal const string c_strDatasetChangedVariableName = "DatasetState.OfflineDatasetChangedSinceLastUpDownload";
		internal const string c_strOfflineDeviceMenuVariableName = "OfflineDeviceMenu";
		internal const string c_strFileStructureRootMenuVariableName = "FileStructureRootMenu";
		/// <summary>
		/// Ends in a dot so that appending a name yields a dotted path such as Parameters.X.
		/// </summary>
		internal const string c_strParameterRef = "Parameters.";
	}
}
