using System;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using RENVENIA.UploadDownloadManagerBO.Common;
using RENVENIA.UploadDownloadManagerBO.Port;
using EH.DeviceModel.DataAccess.Data.BinaryHeader;
using DeviceVersion = EH.DeviceModel.DataAccess.Data.BinaryHeader.DeviceVersion;

namespace RENVENIA.UploadDownloadManagerBO.Manager
{
    /// <summary>
    /// Manager for the given configuration setting of the UploadDownloadManagerBO.
    /// Reads the configuration settings of the module from the main port.
    /// </summary>
    public class ConfigurationManager
    {
        /// <summary>
        ///   Constant for the version of a configuration.
        /// </summary>
        public const byte CurrentFileVersion = 1;

        //*********************************************************************//
        #region Keys of the device parameters

        #region BASE 01 from FDT Specifications
        /// <summary>
        /// key_CmpHeaderDeviceTagIsEnum
        /// </summary>
        internal const string key_CmpHeaderDeviceTagIsEnum = "CmpHDeviceTagIsEnum";

        /// <summary>
        /// key_CmpHeaderDeviceNameIsEnum
        /// </summary>
        internal const string key_CmpHeaderDeviceNameIsEnum = "CmpHDeviceNameIsEnum";

        /// <summary>
        /// key_CmpHeaderDeviceTypeIsEnum
        /// </summary>
        internal const string key_CmpHeaderDeviceTypeIsEnum = "CmpHDeviceTypeIsEnum";

        /// <summary>
        /// key_CmpHeaderDeviceRevIsEnum
        /// </summary>
        internal const string key_CmpHeaderDeviceRevIsEnum = "CmpHDeviceRevisionIsEnum";

        /// <summary>
        /// key_CmpHeaderDeviceFwVersIsEnum
        /// </summary>
        internal const string key_CmpHeaderDeviceFwVersIsEnum = "CmpHDeviceFwVersIsEnum";

        /// <summary>
        /// key_CmpHeaderDeviceTag
        /// </summary>
        internal const string key_CmpHeaderDeviceTag = "CmpHDeviceTag";

        /// <summary>
        /// key_CmpHeaderDeviceName
        /// </summary>
        internal const string key_CmpHeaderDeviceName = "CmpHDeviceName";

        /// <summary>
        /// key_CmpHeaderDeviceType
        /// </summary>
        internal const string key_CmpHeaderDeviceType = "CmpHDeviceType";

        /// <summary>
        /// key_CmpHeaderDeviceRev
        /// </summary>
        internal const string key_CmpHeaderDeviceRev = "CmpHDeviceRevision";

        /// <summary>
        /// key_CmpHeaderDeviceFwVers
        /// </summary>
        internal const string key_CmpHeaderDeviceFwVers = "CmpHDeviceFwVers";

        /// <summary>
        /// key_DataSetSelection
        /// </summary>
        internal const string key_DataSetSelectionParameterRef = "DatasetSelection";

        /// <summary>
        /// key_DownloadOptionMenu
        /// </summary>
        internal const string key_DownloadOptionMenuRef = "DownloadOptionMenu";

        /// <summary>
        /// key_DownloadMenu
        /// </summary>
        internal const string key_DownloadMenuRef = "DownloadMenu";

        /// <summary>
        /// key_UploadMenu
        /// </summary>
        internal const string key_UploadMenuRef = "UploadMenu";

        /// <summary>
        /// key_DownloadMode
        /// </summary>
        internal const string key_DownloadModeParameterRef = "DownloadMode";

        /// <summary>
        /// key_DownloadModeSmooth
        /// </summary>
        internal const string key_DownloadModeSmooth = "DownloadModeSmooth";

        /// <summary>
        /// key_UDLStatus
        /// </summary>
        internal const string key_UDLStatusParameterRef = "UDL_STATUS";

        /// <summary>
        /// key_Tag
        /// </summary>
        internal const string key_TagParameterRef = "DeviceTag";

        /// <summary>
        /// key_IsRestoreActive
        /// </summary>
        internal const string key_IsRestoreActiveParameterRef = "IsRestoreActive";

        /// <summary>
        /// key_UDLFeature
        /// </summary>
        internal const string key_UDLFeatureParameterRef = "UDL_FEATURE";

        /// <summary>
        /// key_UDLOpCode
        /// </summary>
        internal const string key_UDLOpCodeParameterRef = "UDL_OPCODE";

        #region Key_UDLOpCode
        /// <summary>
        /// key_ULInitiate_ID
        /// </summary>
        internal const string key_ULInitiate_ID = "UDL_OPCODE_ULInitiateID";

        /// <summary>
        /// key_DLInitiateSmooth_ID
        /// </summary>
        internal const string key_DLInitiateSmooth_ID = "UDL_OPCODE_DLInitiateSmoothID";

        /// <summary>
        /// key_DLInitiateStrict_ID
        /// </summary>
        internal const string key_DLInitiateStrict_ID = "UDL_OPCODE_DLInitiateStrictID";

        /// <summary>
        /// key_UDLAbort_ID
        /// </summary>
        internal const string key_UDLAbort_ID = "UDL_OPCODE_UDLAbortID";

        /// <summary>
        /// key_UDLTerminate_ID
        /// </summary>
        internal const string key_UDLTerminate_ID = "UDL_OPCODE_UDLTerminateID";

        /// <summary>
        /// key_DLConfirmID
        /// </summary>
        internal const string key_DLConfirm_ID = "UDL_OPCODE_DLConfirmID";
        #endregion Key_UDLOpCode

        #region UAT Check
        /// <summary>
        /// key_Check_Manufacturer
        /// </summary>
        internal const string key_Check_Manufacturer = "Check.Manufacturer";

        /// <summary>
        /// key_Check_DeviceID
        /// </summary>
        internal const string key_Check_DeviceID = "Check.DeviceID";

        /// <summary>
        ///  key_Check_DeviceRev
        /// </summary>
        internal const string key_Check_DeviceRev = "Check.DeviceRev";

        /// <summary>
        /// key_Check_DDRev
        /// </summary>
        internal const string key_Check_DDRev = "Check.DDRev";

        #endregion UAT Check

        /// <summary>
        /// key_Manufacturer
        /// </summary>
        internal const string key_DeviceManufacturerParameterRef = "Manufacturer";

        /// <summary>
        /// key_DeviceId
        /// </summary>
        internal const string key_DeviceIDParameterRef = "DeviceID";

        /// <summary>
        /// key_DeviceRev
        /// </summary>
        internal const string key_DeviceRevParameterRef = "DeviceRev";

        /// <summary>
        /// key_DDRev
        /// </summary>
        internal const string key_DDRevParameterRef = "DDRev";

        /// <summary>
        /// key "SaveAllParameters"
        /// </summary>
        internal const string key_SaveAllParameters = "SaveAllParameters";

        /// <summary>
        /// Key for the ID of the warning shown during download; the default value is "32867".
        /// </summary>
        internal const string key_DownloadWarningID = "DownloadWarningID";

        /// <summary>
        /// key for the name mapping file for device tag mapping
        /// while an upload and download process
        /// </summary>
        internal const string key_NameMappingFile = "NameMappingFile";

        /// <summary>
        /// Key for the configuration setting "AllowFDTDownloadWithNonStandardDataset" while downloading a deh file
        /// to the device.
        /// If this is set to false, then a warning dialog will appear, when the dataset id in the deh file
        /// is not 0 (which means "standard". If the dataset id is not 0, the download will be canceled.
        /// </summary>
        internal const string key_AllowFDTDownloadWithNonStandardDataset = "AllowFDTDownloadWithNonStandardDataset";

        /// <summary>
        /// Key for the configuration setting "SwitchOffInputDialogs" while downloading a deh file
        /// to the device.
        /// If this is set to false, then a input dialog will ask the user that the file will be downloaded.
        /// This is switched off when SwitchOffInputDialogs is set to "true"
        /// </summary>
        internal const string key_SwitchOffInputDialogs = "SwitchOffInputDialogs";

        /// <summary>
        /// Key for the configuration setting "FileFormat" while downloading a deh file
        /// to the device.
        /// </summary>
        internal const string key_FileFormat = "FileFormat";

        /// <summary>
        /// Key for the configuration setting "Protocol" for the deh file format.
        /// </summary>
        internal const string key_Protocol = "Protocol";

        /// <summary>
        /// Key for the configuration setting "SaveOldNames" decides whether we mark all uploaded tags with old names
        /// which will then be downloaded with these names.
        /// </summary>
        internal const string key_SaveOldNames = "SaveOldNames";

        /// <summary>
        /// The device version compatibel with the deh file that can be downloaded.
        /// Otherwise the user will get warning messages during download.
        /// </summary>
        internal const string key_DeviceVersion = "DeviceVersion";

        /// <summary>
        /// The device revision compatible with the deh file that can be downloaded.
        /// Otherwise the user will get warning messages during download.
        /// </summary>
        internal const string key_DeviceRevision = "DeviceRevision";

        /// <summary>
        /// The option for the header of the deh file.
        /// Default value is "".
        /// The following options are available:
        /// (no options)    Only the binary header is created with Länge and Checksum filled and Version information
        /// S=TagNo         Symbolic naming for the tag. Tags will be exported with their symbolic naming,
        ///                 if they exist. Example option string: "S=TagNo"
        /// V=sw:hw:sv:hv   Version information for the header. Default is the device version, uploaded from
        ///                 the device. It cannot be downloaded to the device.
        /// R=ArticleNo     Article number. Default is taken from the device.
        ///</summary>
        internal const string key_HeaderOptions = "HeaderOptions";

        /// <summary>
        /// Defines the arguments that are send to the device when uploading. 
        /// Following options are available:
        /// DEHUploadDownload   The upload shall be compatible with the "hex-parameters" generated by "deh2ee" converter.
        ///                 Keep in mind, that some parts of the DEH-Upload are due tp "upload 1.0", 
        ///                 while others are new ("upload 1.1").
        /// None                Upload of all values from the device (maybe outdated standard upload).
        ///</summary>
        internal const string key_ArgumentsUpload = "ArgumentsUpload";

        /// <summary>
        /// Defines the arguments that are send to the device when downloading. 
        /// Following options are available:
        /// DEHUploadDownload   The download shall be compatible with the "hex-parameters" generated by "deh2ee" converter.
        ///                 Keep in mind, that some parts of the DEH-Download are due to the "download 1.0", 
        ///                 while others are new ("download 1.1"). 
        /// None                Download of all values to the device.
        ///</summary>
        internal const string key_ArgumentsDownload = "ArgumentsDownload";

        #endregion BASE 01 from FDT Specifications

        #region BASE B.11, extensions with "deh2ee"
        /// <summary>
        /// The path + file name for the DEHUpload/Download description.
        /// Default value is "%DeviceTypeDir%\Resources\DEHDescription.xml".
        ///</summary>
        internal const string key_DEHDescriptionFile = "DEHDescriptionFile";
        #endregion BASE B.11, extensions with "deh2ee"

        #region Upload Download Addition
        /// <summary>
        /// Key for the display unit text used for feet and inches in eighths.
        /// </summary>
        internal const string key_UnitForDisplay_ft_in_8 = "UnitForDisplay_ft_in_8";

        /// <summary>
        /// Key for the display unit text used for feet and inches in sixteenths.
        /// </summary>
        internal const string key_UnitForDisplay_ft_in_16 = "UnitForDisplay_ft_in_16";
        #endregion
        #endregion Keys of the device parameters

        //*********************************************************************//
        #region fields for the configuration parameters
        /// <summary>
        /// Configuration item "CMP-Header-DeviceTag-Is-Enum"
        /// </summary>
        public readonly bool CmpHDeviceTagIsEnum;

        /// <summary>
        /// Configuration item "CMP-Header-DeviceName-Is-Enum"
        /// </summary>
        public readonly bool CmpHDeviceNameIsEnum;

        /// <summary>
        /// Configuration item "CMP-Header-DeviceType-Is-Enum"
        /// </summary>
        public readonly bool CmpHDeviceTypeIsEnum;

        /// <summary>
        /// Configuration item "CMP-Header-DeviceRevision-Is-Enum"
        /// </summary>
        public readonly bool CmpHDeviceRevisionIsEnum;

        /// <summary>
        /// Configuration item "CMP-Header-DeviceFwVers-Is-Enum"
        /// </summary>
        public readonly bool CmpHDeviceFwVersionIsEnum;

        /// <summary>
        /// Configuration item "CMP-Header-DeviceTag"
        /// </summary>
        public readonly string CmpHDeviceTag;

        /// <summary>
        /// Configuration item "CMP-Header-DeviceName"
        /// </summary>
        public readonly string CmpHDeviceName;

        /// <summary>
        /// Configuration item "CMP-Header-DeviceType"
        /// </summary>
        public readonly string CmpHDeviceType;

        /// <summary>
        /// Configuration item "CMP-Header-DeviceRevision"
        /// </summary>
        public readonly string CmpHDeviceRevision;

        /// <summary>
        /// Configuration item "CMP-Header-DeviceFwVersion"
        /// </summary>
        public readonly string CmpHDeviceFwVersion;

        /// <summary>
        /// Configuration item "DownloadMenu"
        /// </summary>
        public readonly string DownloadMenu;

        /// <summary>
        /// Configuration item "UploadMenu"
        /// </summary>
        public readonly string UploadMenu;

        /// <summary>
        /// The reference attribute for the device tag parameter of each FDT device.
        /// </summary>
        public readonly string TagReference;

        /// <summary>
        /// The reference attribute for the device IsRestoreActive parameter of each FDT device.
        /// </summary>
        public readonly string IsRestoreActiveReference;

        /// <summary>
        /// The reference attribute for the dataset selection parameter reference of each FDT device.
        /// Default value is "Parameters.DatasetSelection.Base"
        /// </summary>
        public readonly string DatasetSelectionReference;

        /// <summary>
        /// The reference attribute for the dataset selection VALUE parameter reference of each FDT device.
        /// Default value is "Parameters.DatasetSelection".
        /// </summary>
        public readonly string DatasetSelectionReference_Value;

        /// <summary>
        /// The reference attribute for the UDL feature parameter of each FDT device.
        /// </summary>
        public readonly string UDLFeatureReference;

        /// <summary>
        /// The reference attribute for the UDL operation code parameter of each FDT device.
        /// </summary>
        public readonly string UDLOperationCodeReference;

        /// <summary>
        /// The UDL operation code for the UDL_OPCODE_DLConfirmID.
        /// </summary>
        public readonly UInt16 UDLOperationCode_DLConfirm_ID;

        /// <summary>
        /// The UDL operation code for the UDL_OPCODE_DLInitiateSmoothID.
        /// </summary>
        private readonly UInt16 UDLOperationCode_DLInitiateSmooth_ID;

        /// <summary>
        /// The UDL operation code for the UDL_OPCODE_DLInitiateStrictID.
        /// </summary>
        private readonly UInt16 UDLOperationCode_DLInitiateStrict_ID;

        /// <summary>
        /// The UDL operation code for the UDL_OPCODE_UDLAbortID.
        /// </summary>
        private readonly UInt16 UDLOperationCode_UDLAbort_ID;

        /// <summary>
        /// The UDL operation code for the UDL_OPCODE_UDLTerminateID.
        /// </summary>
        private readonly UInt16 UDLOperationCode_UDLTerminate_ID;

        /// <summary>
        /// The reference attribute for the download option menue parameter of each FDT device.
        /// </summary>
        public readonly string DownloadOptionMenuReference;

        /// <summary>
        /// The reference attribute for the UDL status parameter of each FDT device.
        /// </summary>
        public readonly string UDLStatusReference;

        /// <summary>
        /// The reference attribute for the download option parameter of each FDT device.
        /// </summary>
        public readonly string DownloadModeReference;

        /// <summary>
        /// The reference attribute for the dataset selection parameter of each FDT device.
        /// </summary>
        public readonly string DTMDatasetRReference;

        /// <summary>
        /// Download mode for a smooth parameterization, considering that the IDU of the device will be running during the operation.
        /// </summary>
        public readonly byte DownloadModeSmooth;

        /// <summary>
        /// "SaveAllParameters" = "True" or "true" means to save all parameters, not only the modified ones.
        ///</summary>
        public readonly bool SaveAllParameters;

        /// <summary>
        /// Download warning ID 32867
        ///</summary>
        public readonly int DownloadWarningID;

        /// <summary>
        /// Device parameter references used to read the device identity; Device_DDRev may be empty.
        /// </summary>
        public readonly string Device_Manufacturer;
        public readonly string Device_DeviceID;
        public readonly string Device_DeviceRev;
        public readonly string Device_DDRev;
        /// <summary>
        /// Expected identity values; null means the matching item is not checked.
        /// </summary>
        public readonly string Check_manufacturer;
        public readonly string Check_deviceId;
        public readonly string Check_deviceRev;
        public readonly string Check_ddRev;

        /// <summary>
        /// name of the name mapping file for device tags
        /// </summary>
        public readonly string NameMappingFile;

        /// <summary>
        /// "AllowFDTDownloadWithNonStandardDataset" = false if we want to switch off the Download of a file with non standard dataset id in the file.
        ///</summary>
        public readonly bool AllowFDTDownloadWithNonStandardDataset;

        /// <summary>
        /// Switch off any user dialogs, e.g. during tests
        ///</summary>
        public bool SwitchOffInputDialogs;

        /// <summary>
        /// The file format for deh files during download ("standard" or "reduced").
        /// Default for upload/download operations is "standard".
        ///</summary>
        public readonly FileType FileFormat;

        /// <summary>
        /// The protocol for deh files during download.
        /// </summary>
        public readonly Protocol Protocol;

        /// <summary>
        /// Mark the tags, which will be uploaded with old names to be reused with downloads.
        /// </summary>
        public readonly bool SaveOldNames;

        /// <summary>
        /// The device version parameter reference configured in the configuration file.
        /// </summary>
        public readonly string DeviceVersionParameter;

        /// <summary>
        /// The device version configured in the configuration file (SW, HW, SV, HV).
        /// </summary>
        public DeviceVersion DeviceVersion;

        /// <summary>
        /// The device revision parameter reference configured in the configuration file.
        /// </summary>
        public readonly string DeviceRevisionParameter;
        /// <summary>
        /// The device revision configured in the configuration file.
        /// 0 means that the device revision is read as parameter reference from the device.
        ///</summary>
        public uint DeviceRevision;

        /// <summary>
        /// Option for the creation of the DEH header.
        ///</summary>
        public readonly string HeaderOptions;

        /// <summary>
        /// Defines the arguments that are send to the device when uploading.
        ///</summary>
        public readonly UploadDownloadArguments ArgumentsUpload;

        /// <summary>
        /// The filename for the debug info about the arguments that are send to the device when uploading.
        /// </summary>
        public readonly string DEHUploadDebugFile;

        /// <summary>
        /// Defines the arguments that are send to the device when downloading.
        /// </summary>
        public readonly UploadDownloadArguments ArgumentsDownload;

        /// <summary>
        /// The content of the DEHUpload/Download description file.
        /// </summary>
        public readonly string DEHDescription;

        /// <summary>
        /// For Upload Download
        /// </summary>
        public readonly string UnitForDisplay_ft_in_8;

        /// <summary>
        /// For Upload Download
        /// </summary>
        public readonly string UnitForDisplay_ft_in_16;
        #endregion fields for the configuration parameters

        //*********************************************************************//
        #region About the default values for some configuration items
        /// <summary>
        /// Default value for configuration item "CMP-Header-DeviceTagIsEnum"
        /// </summary>
        internal const string default_CmpHeaderDeviceTagIsEnum = "false";

        /// <summary>
        /// Default value for configuration item "CMP-Header-DeviceNameIsEnum"
        ///</summary>
        internal const string default_CmpHeaderDeviceNameIsEnum = "false";

        /// <summary>
        /// Default value for configuration item "CMP-Header-DeviceTypeIsEnum"
        ///</summary>
        internal const string default_CmpHeaderDeviceTypeIsEnum = "false";

        /// <summary>
        /// Default value for configuration item "CMP-Header-DeviceRevIsEnum"
        ///</summary>
        internal const string default_CmpHeaderDeviceRevisionIsEnum = "false";

        /// <summary>
        /// Default value for configuration item "CMP-Header-DeviceFwVersIsEnum"
        ///</summary>
        internal const string default_CmpHeaderDeviceFwVersIsEnum = "false";

        /// <summary>
        /// Default value for configuration item "CMP-Header-DeviceTag"
        ///</summary>
        internal const string default_CmpHeaderDeviceTag = "";

        /// <summary>
        /// Default value for configuration item "CMP-Header-DeviceName"
        ///</summary>
        internal const string default_CmpHeaderDeviceName = "";

        /// <summary>
        /// Default value for configuration item "CMP-Header-DeviceType"
        ///</summary>
        internal const string default_CmpHeaderDeviceType = "";

        /// <summary>
        /// Default value for configuration item "CMP-Header-DeviceRev"
        ///</summary>
        internal const string default_CmpHeaderDeviceRevision = "";

        /// <summary>
        /// Default value for configuration item "CMP-Header-DeviceFwVers"
        ///</summary>
        internal const string default_CmpHeaderDeviceFwVers = "";

        /// <summary>
        /// Default value for configuration item "DataSetSelection"
        ///</summary>
        internal const string default_DataSetSelectionValue = "Parameters.DatasetSelection";

        /// <summary>
        /// Default value for configuration item "DataSetSelection"
        ///</summary>
        internal const string default_DataSetSelection = "Parameters.DatasetSelection.Base";

        /// <summary>
        /// Default value for configuration item "DownloadOptionMenu"
        ///</summary>
        internal const string default_DownloadOptionMenu = "DownloadOptionMenu";

        /// <summary>
        /// Default value for configuration item "DownloadMenu"
        /// </summary>
        internal const string default_DownloadMenu = "DownloadMenu";

        /// <summary>
        /// Default value for configuration item "UploadMenu"
        /// </summary>
        internal const string default_UploadMenu = "UploadMenu";

        /// <summary>
        /// Default value for configuration item "UDLStatus"
        ///</summary>
        internal const string default_UDLStatus = "Parameters.UDL_STATUS";

        /// <summary>
        /// Default value for configuration item "UDLFeature"
        /// </summary>
        internal const string default_UDLFeature = "Parameters.UDL_FEATURE";

        /// <summary>
        /// Default value for configuration item "UDLOpCode"
        /// </summary>
        internal const string default_UDLOpCode = "Parameters.UDL_OPCODE";

        /// <summary>
        /// Default value for configuration item "Tag"
        ///</summary>
        internal const string default_Tag = "HARTAddress.DeviceTag";

        /// <summary>
        /// Default value for configuration item "IsRestoreActive"
        /// </summary>
        internal const string default_IsRestoreActiveParameterRef = "DatasetState.IsRestoreActive";

        /// <summary>
        /// Default value for configuration item "UDL_OPCODE_DLConfirmID"
        /// </summary>
        internal const string default_DLConfirm_ID = "33462";

        /// <summary>
        /// Default value for configuration item "UDL_OPCODE_DLInitiateSmoothID"
        /// </summary>
        internal const string default_DLInitiateSmooth_ID = "32868";

        /// <summary>
        /// Default value for configuration item "UDL_OPCODE_DLInitiateStrictID"
        /// </summary>
        internal const string default_DLInitiateStrict_ID = "33426";

        /// <summary>
        /// Default value for configuration item "UDL_OPCODE_UDLAbortID"
        /// </summary>
        internal const string default_UDLAbort_ID = "33113";

        /// <summary>
        /// Default value for configuration item "UDL_OPCODE_UDLTerminateID"
        /// </summary>
        internal const string default_UDLTerminate_ID = "33114";

        /// <summary>
        /// Default value for configuration item "DownloadWarningID"
        ///</summary>
        internal const string default_DownloadWarningID = "32867";

        /// <summary>
        /// Default value for configuration item "SaveAllParameters"
        ///</summary>
        internal const string default_SaveAllParameters = "False";

        /// <summary>
        /// Default value for "AllowFDTDownloadWithNonStandardDataset"
        ///</summary>
        internal const string default_AllowFDTDownloadWithNonStandardDataset = "True";

        /// <summary>
        /// Default value for "DownloadModeSmooth" is Parameter.DownloadMode = 0
        ///</summary>
        internal const string default_DownloadModeSmooth = "0";

        /// <summary>
        /// Default value for "SwitchOffInputDialogs"
        ///</summary>
        internal const string default_SwitchOffInputDialogs = "true";

        /// <summary>
        /// Default value for "FileFormat"
        ///</summary>
        internal const string default_FileFormat = "standard";

        /// <summary>
        /// Default value for "SaveOldNames"
        ///</summary>
        internal const string default_SaveOldNames = "False";

        /// <summary>
        /// Default value for "ArgumentsUpload"
        ///</summary>
        internal const string default_ArgumentsUpload = "None";

        /// <summary>
        /// Default value for "ArgumentsDownload"
        ///</summary>
        internal const string default_ArgumentsDownload = "None";

        /// <summary>
        /// Default value for "DEHDescriptionFile"
        ///</summary>
        internal const string default_DEHDescriptionFile = @"%DeviceTypeDir%\Resources\DEHDescription.xml";

        /// <summary>
        /// For Upload Download
        ///</summary>
        internal const string default_UnitForDisplay_ft_in_8 = "ft-in-8";

        /// <summary>
        /// For Upload Download
        /// </summary>
        internal const string default_UnitForDisplay_ft_in_16 = "ft-in-16";
        #endregion

        //*********************************************************************//
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="MainPort">
        /// The main port of the module, used to read the configuration attributes.
        /// </param>
        public ConfigurationManager(UploadDownloadMainPort MainPort)
        {
            // Each required setting below follows the same pattern. The setting is read by key,
            // assigned when present, reported through DbC.Fail when null, and then written to the
            // debug log. Steps that depend on earlier fields, such as SaveOldNames and the
            // description file, must keep their position.
            Log.Debug(this, "Read the module configuration...");

            String value = MainPort.GetConfigAttribute(key_DownloadMenuRef);
            // The log line is built in this buffer so that the assigned field value, not the raw
            // text, is what gets logged.
            String DEEHEBuf = "DownloadMenu = ";

            if (value != null)
            {
                DownloadMenu = value;
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_DownloadMenuRef);
            }

            DEEHEBuf += DownloadMenu;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_UploadMenuRef);
            DEEHEBuf = "UploadMenu = ";

            if (value != null)
            {
                UploadMenu = value;
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_UploadMenuRef);
            }

            DEEHEBuf += UploadMenu;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_TagParameterRef);
            DEEHEBuf = "DeviceTag = ";

            if (value != null)
            {
                TagReference = value;
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_TagParameterRef);
            }

            DEEHEBuf += TagReference;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_IsRestoreActiveParameterRef);
            DEEHEBuf = "IsRestoreActive = ";

            if (value != null)
            {
                IsRestoreActiveReference = value;
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_IsRestoreActiveParameterRef);
            }

            DEEHEBuf += IsRestoreActiveReference;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_DataSetSelectionParameterRef);
            DEEHEBuf = "DatasetSelection = ";

            if (value != null)
            {
                // The configured value is the VALUE reference, and the base reference is derived
                // from it by appending ".Base". For example, "Parameters.DatasetSelection" gives
                // "Parameters.DatasetSelection.Base", which matches the two default constants.
                DatasetSelectionReference = value + ".Base";
                DatasetSelectionReference_Value = value;
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_DataSetSelectionParameterRef);
            }

            DEEHEBuf += DatasetSelectionReference_Value;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_UDLFeatureParameterRef);
            DEEHEBuf = "UDL_FEATURE = ";

            if (value != null)
            {
                UDLFeatureReference = value;
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_UDLFeatureParameterRef);
            }

            DEEHEBuf += UDLFeatureReference;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_UDLOpCodeParameterRef);
            DEEHEBuf = "UDL_OPCODE = ";

            if (value != null)
            {
                UDLOperationCodeReference = value;
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_UDLOpCodeParameterRef);
            }

            DEEHEBuf += UDLOperationCodeReference;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_DLConfirm_ID);
            DEEHEBuf = "UDL_OPCODE_DLConfirmID = ";

            if (value != null)
            {
                // Convert.ToUInt16 accepts 0..65535. The default "33462" fits. "70000" raises
                // OverflowException and "abc" raises FormatException, and neither is caught in
                // this method.
                UDLOperationCode_DLConfirm_ID = Convert.ToUInt16(value);
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_DLConfirm_ID);
            }

            DEEHEBuf += UDLOperationCode_DLConfirm_ID;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_DLInitiateSmooth_ID);
            DEEHEBuf = "UDL_OPCODE_DLInitiateSmoothID = ";

            if (value != null)
            {
                UDLOperationCode_DLInitiateSmooth_ID = Convert.ToUInt16(value);
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_DLInitiateSmooth_ID);
            }

            DEEHEBuf += UDLOperationCode_DLInitiateSmooth_ID;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_DLInitiateStrict_ID);
            DEEHEBuf = "UDL_OPCODE_DLInitiateStrictID = ";

            if (value != null)
            {
                UDLOperationCode_DLInitiateStrict_ID = Convert.ToUInt16(value);
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_DLInitiateStrict_ID);
            }

            DEEHEBuf += UDLOperationCode_DLInitiateStrict_ID;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_UDLAbort_ID);
            DEEHEBuf = "UDL_OPCODE_UDLAbortID = ";

            if (value != null)
            {
                UDLOperationCode_UDLAbort_ID = Convert.ToUInt16(value);
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_UDLAbort_ID);
            }

            DEEHEBuf += UDLOperationCode_UDLAbort_ID;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_UDLTerminate_ID);
            DEEHEBuf = "UDL_OPCODE_UDLTerminateID = ";

            if (value != null)
            {
                UDLOperationCode_UDLTerminate_ID = Convert.ToUInt16(value);
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_UDLTerminate_ID);
            }

            DEEHEBuf += UDLOperationCode_UDLTerminate_ID;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_DownloadOptionMenuRef);
            DEEHEBuf = "DownloadOptionMenu = ";

            if (value != null)
            {
                DownloadOptionMenuReference = value;
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_DownloadOptionMenuRef);
            }

            DEEHEBuf += DownloadOptionMenuReference;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_UDLStatusParameterRef);
            DEEHEBuf = "UDL_STATUS = ";

            if (value != null)
            {
                UDLStatusReference = value;
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_UDLStatusParameterRef);
            }

            DEEHEBuf += UDLStatusReference;
            Log.Debug(this, DEEHEBuf);

            // This reads the same DatasetSelection key a second time, under a looser rule. Here a
            // missing or empty value gives a null DTMDatasetRReference and is logged as a default.
            // The read above accepts an empty string as a valid reference.
            value = MainPort.GetConfigAttribute(key_DataSetSelectionParameterRef);
            DEEHEBuf = "DatasetSelection = ";

            if ((value != null) && value != string.Empty)
            {
                DTMDatasetRReference = value;
            }
            else
            {
                DTMDatasetRReference = null;
                DEEHEBuf += "(use default value:) ";
            }

            DEEHEBuf += DTMDatasetRReference;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_DownloadModeParameterRef);
            DEEHEBuf = "DownloadMode = ";

            // A missing or empty reference leaves DownloadModeReference null, which the log marks
            // as use of the default.
            if ((value != null) && value != string.Empty)
            {
                DownloadModeReference = value;
            }
            else
            {
                DownloadModeReference = null;
                DEEHEBuf += "(use default value:) ";
            }

            DEEHEBuf += DownloadModeReference;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_DownloadModeSmooth);
            DEEHEBuf = "DownloadModeSmooth = ";

            // Unlike the reference strings above, an empty value counts as missing here.
            if ((value != null) && value != string.Empty)
            {
                // An empty value is rejected here as well as null. Convert.ToByte accepts only
                // 0..255, so "256" throws.
                DownloadModeSmooth = Convert.ToByte(value);
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_DownloadModeSmooth);
            }

            DEEHEBuf += DownloadModeSmooth;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_SaveAllParameters);
            DEEHEBuf = "SaveAllParameters = ";

            if (value != null)
            {
                // Convert.ToBoolean accepts "True" or "false" in any case, with surrounding
                // whitespace. "1", "yes" or an empty string throw FormatException.
                SaveAllParameters = Convert.ToBoolean(value);
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_SaveAllParameters);
            }

            DEEHEBuf += SaveAllParameters;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_DownloadWarningID);
            DEEHEBuf = "DownloadWarningID = ";

            if (value != null)
            {
                // The value is parsed as a signed 32-bit number; the default constant is "32867".
                DownloadWarningID = Convert.ToInt32(value);
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_DownloadWarningID);
            }

            DEEHEBuf += DownloadWarningID;
            Log.Debug(this, DEEHEBuf);

            // These five flags are read through the port's boolean accessor and are not written to
            // the debug log, unlike the other settings.
            CmpHDeviceTagIsEnum = MainPort.GetBooleanConfigAttribute(key_CmpHeaderDeviceTagIsEnum);
            CmpHDeviceNameIsEnum = MainPort.GetBooleanConfigAttribute(key_CmpHeaderDeviceNameIsEnum);
            CmpHDeviceTypeIsEnum = MainPort.GetBooleanConfigAttribute(key_CmpHeaderDeviceTypeIsEnum);
            CmpHDeviceRevisionIsEnum = MainPort.GetBooleanConfigAttribute(key_CmpHeaderDeviceRevIsEnum);
            CmpHDeviceFwVersionIsEnum = MainPort.GetBooleanConfigAttribute(key_CmpHeaderDeviceFwVersIsEnum);

            // For the header items, an empty string is an accepted value; only a missing key is
            // reported.
            value = MainPort.GetConfigAttribute(key_CmpHeaderDeviceTag);

            if (value != null)
            {
                CmpHDeviceTag = value;
            }
            else
            {
                DbC.Fail(this, "Missing attribute for the Save/Restore module in ApplicationServerConf.xml: " + key_CmpHeaderDeviceTag);
            }

            Log.Debug(this, key_CmpHeaderDeviceTag + " = " + CmpHDeviceTag);

            value = MainPort.GetConfigAttribute(key_CmpHeaderDeviceName);

            if (value != null)
            {
                CmpHDeviceName = value;
            }
            else
            {
                DbC.Fail(this, "Missing attribute for the Save/Restore module in ApplicationServerConf.xml: " + key_CmpHeaderDeviceName);
            }

            Log.Debug(this, key_CmpHeaderDeviceName + " = " + CmpHDeviceName);

            value = MainPort.GetConfigAttribute(key_CmpHeaderDeviceType);

            if (value != null)
            {
                CmpHDeviceType = value;
            }
            else
            {
                DbC.Fail(this, "Missing attribute for the Save/Restore module in ApplicationServerConf.xml: " + key_CmpHeaderDeviceType);
            }

            Log.Debug(this, key_CmpHeaderDeviceType + " = " + CmpHDeviceType);

            value = MainPort.GetConfigAttribute(key_CmpHeaderDeviceRev);

            if (value != null)
            {
                CmpHDeviceRevision = value;
            }
            else
            {
                DbC.Fail(this, "Missing attribute for the Save/Restore module in ApplicationServerConf.xml: " + key_CmpHeaderDeviceRev);
            }

            Log.Debug(this, key_CmpHeaderDeviceRev + " = " + CmpHDeviceRevision);

            value = MainPort.GetConfigAttribute(key_CmpHeaderDeviceFwVers);

            if (value != null)
            {
                CmpHDeviceFwVersion = value;
            }
            else
            {
                DbC.Fail(this, "Missing attribute for the Save/Restore module in ApplicationServerConf.xml: " + key_CmpHeaderDeviceFwVers);
            }

            Log.Debug(this, key_CmpHeaderDeviceFwVers + " = " + CmpHDeviceFwVersion);

            // These four references name the device parameters whose values are compared with the
            // Check settings further down.
            value = MainPort.GetConfigAttribute(key_DeviceManufacturerParameterRef);
            if (value != null)
            {
                Device_Manufacturer = value;
            }
            else
            {
                DbC.Fail(this, "Missing attribute for the Save/Restore module in ApplicationServerConf.xml: " + key_DeviceManufacturerParameterRef);
            }

            Log.Debug(this, key_DeviceManufacturerParameterRef + " = " + Device_Manufacturer);

            value = MainPort.GetConfigAttribute(key_DeviceIDParameterRef);
            if (value != null)
            {
                Device_DeviceID = value;
            }
            else
            {
                DbC.Fail(this, "Missing attribute for the Save/Restore module in ApplicationServerConf.xml: " + key_DeviceIDParameterRef);
            }

            Log.Debug(this, key_DeviceIDParameterRef + " = " + Device_DeviceID);

            value = MainPort.GetConfigAttribute(key_DeviceRevParameterRef);
            if (value != null)
            {
                Device_DeviceRev = value;
            }
            else
            {
                DbC.Fail(this, "Missing attribute for the Save/Restore module in ApplicationServerConf.xml: " + key_DeviceRevParameterRef);
            }

            Log.Debug(this, key_DeviceRevParameterRef + " = " + Device_DeviceRev);

            value = MainPort.GetConfigAttribute(key_DDRevParameterRef);
            DEEHEBuf = "DDRev = ";

            if (value != null)
            {
                Device_DDRev = value;
            }
            else
            {
                // DDRev is optional. A missing key yields an empty string instead of a contract
                // failure, and this is the only device identity reference with that fallback.
                Device_DDRev = string.Empty;
                DEEHEBuf += "(use default value:) ";
            }

            DEEHEBuf += Device_DDRev;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_Check_Manufacturer);
            DEEHEBuf = key_Check_Manufacturer + " = ";

            // Both a missing and an empty value mean "do not check this identity item". The field
            // is then null, so consumers test for null rather than for empty.
            if (value != null && value != string.Empty)
            {
                Check_manufacturer = value;
                DEEHEBuf += Check_manufacturer;
            }
            else
            {
                Check_manufacturer = null;
                DEEHEBuf += "no check!";
            }

            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_Check_DeviceID);
            DEEHEBuf = key_Check_DeviceID + " = ";

            if (value != null && value != string.Empty)
            {
                Check_deviceId = value;
                DEEHEBuf += Check_deviceId;
            }
            else
            {
                Check_deviceId = null;
                DEEHEBuf += "no check!";
            }

            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_Check_DeviceRev);
            DEEHEBuf = key_Check_DeviceRev + " = ";

            if (value != null && value != string.Empty)
            {
                Check_deviceRev = value;
                DEEHEBuf += Check_deviceRev;
            }
            else
            {
                Check_deviceRev = null;
                DEEHEBuf += "no check!";
            }

            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_Check_DDRev);
            DEEHEBuf = key_Check_DDRev + " = ";

            if (value != null && value != string.Empty)
            {
                Check_ddRev = value;
                DEEHEBuf += Check_ddRev;
            }
            else
            {
                Check_ddRev = null;
                DEEHEBuf += "no check!";
            }

            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_NameMappingFile);
            DEEHEBuf = key_NameMappingFile + " = ";

            if ((value != null) && value != string.Empty)
            {
                NameMappingFile = value;
                DEEHEBuf += value;
            }
            else
            {
                // An empty string, not null, marks "no mapping file". The SaveOldNames check below
                // relies on exactly that value.
                NameMappingFile = string.Empty;
                DEEHEBuf += "no NameMappingFile!";
            }

            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_AllowFDTDownloadWithNonStandardDataset);
            DEEHEBuf = key_AllowFDTDownloadWithNonStandardDataset + " = ";

            if (value != null)
            {
                // The same Convert.ToBoolean rules apply: only a true or false text is accepted.
                AllowFDTDownloadWithNonStandardDataset = Convert.ToBoolean(value);
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_AllowFDTDownloadWithNonStandardDataset);
            }

            DEEHEBuf += AllowFDTDownloadWithNonStandardDataset;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_SwitchOffInputDialogs);
            DEEHEBuf = key_SwitchOffInputDialogs + " = ";

            if (value != null)
            {
                // This field is not readonly, so it can be changed after construction, for example
                // to suppress dialogs.
                SwitchOffInputDialogs = Convert.ToBoolean(value);
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_SwitchOffInputDialogs);
            }

            DEEHEBuf += SwitchOffInputDialogs;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_FileFormat);
            DEEHEBuf = key_FileFormat + " = ";

            if (value != null)
            {
                // The match is exact and case-sensitive: only "standard" (via the default
                // constant) and "reduced" are accepted. "Standard" or " reduced" reach the failure
                // branch.
                switch (value)
                {
                    case default_FileFormat:
                        FileFormat = FileType.StandardFile;
                        break;
                    case "reduced":
                        FileFormat = FileType.ReducedFile;
                        break;
                    default:
                        DbC.Fail(this, "File format of deh file unknown: " + value);
                        break;
                }
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_FileFormat);
            }

            // The enum member name is logged, for example StandardFile, not the configured text.
            DEEHEBuf += FileFormat;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_Protocol);
            DEEHEBuf = key_Protocol + " = ";

            if (value != null)
            {
                try {
                    // Enum.Parse is case-sensitive here. It also accepts a numeric string such as
                    // "7" even when no Protocol member has that value. Every parse exception is
                    // turned into a contract failure.
                    Protocol = (Protocol)Enum.Parse(typeof(Protocol), value);
                }
                catch 
                {
                    DbC.Fail(this, "Protocol unknown: " + value);
                }
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_Protocol);
            }

            DEEHEBuf += Protocol;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_SaveOldNames);
            DEEHEBuf = key_SaveOldNames + " = ";

            if (value != null)
            {
                // The value is parsed first, and the mapping file requirement applies only when it
                // is true.
                SaveOldNames = Convert.ToBoolean(value);
                if (SaveOldNames)
                {
                    // This check depends on NameMappingFile being read earlier in this
                    // constructor. It compares against string.Empty, which is the value the
                    // NameMappingFile step assigns when none is configured. Keep that step before
                    // this one, and keep its empty-string fallback.
                    DbC.Ensure(this, NameMappingFile != string.Empty, "SaveOldNames can only be true if NameMappingFile is defined!");
                }
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_SaveOldNames);
            }

            DEEHEBuf += SaveOldNames;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_DeviceVersion);
            DEEHEBuf = key_DeviceVersion + " = ";

            if (value != null)
            {
                // A value starting with "Parameters." or "$.Parameters." is taken as a device
                // parameter reference. Any other value is parsed as a literal version. Exactly one
                // of DeviceVersionParameter and DeviceVersion ends up non-null, so consumers must
                // test which one is set.
                if (value.StartsWith("Parameters.") || value.StartsWith("$.Parameters."))
                {
                    DeviceVersionParameter = value;
                    // Null here signals that the version must be read from the device through
                    // DeviceVersionParameter.
                    DeviceVersion = null;
                }
                else
                {
                    DeviceVersionParameter = null;
                    DeviceVersion = new DeviceVersion(value);
                }
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_DeviceVersion);
            }

            // The raw configured text is logged, not the parsed DeviceVersion, so a parameter
            // reference and a literal version appear alike in the log.
            DEEHEBuf += value;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_DeviceRevision);
            DEEHEBuf = key_DeviceRevision + " = ";

            if (value != null)
            {
                // The same prefix rule as for DeviceVersion decides between a parameter reference
                // and a literal number.
                if (value.StartsWith("Parameters.") || value.StartsWith("$.Parameters."))
                {
                    DeviceRevisionParameter = value;
                    // Zero marks the revision as unknown until it is read from the device through
                    // DeviceRevisionParameter. Consumers should check DeviceRevisionParameter
                    // rather than rely on the zero alone.
                    DeviceRevision = 0; // just for initialization - the real revision will be taken from the device
                }
                else
                {
                    DeviceRevisionParameter = null;
                    try
                    {
                        // Convert.ToUInt32 throws for non-numeric text and for values outside
                        // 0..4294967295, for example "-1" or "abc". Both cases are reported
                        // through the catch below.
                        DeviceRevision = Convert.ToUInt32(value);
                    }
                    catch (Exception ex)
                    {
                        DbC.Fail(this, key_DeviceRevision + " in UploadDownloadManagerBO configuration must be a number a a parameter reference", ex);
                    }
                }
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_DeviceRevision);
            }

            DEEHEBuf += value;
            // As with the version, the raw configured text is logged rather than the parsed
            // number.
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_HeaderOptions);
            DEEHEBuf = key_HeaderOptions + " = ";

            // HeaderOptions is optional; a missing key gives an empty string, which means no
            // header options.
            if (value != null)
            {
                HeaderOptions = value;
            }
            else
            {
                HeaderOptions = string.Empty;
            }

            DEEHEBuf += value;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_ArgumentsUpload);
            DEEHEBuf = key_ArgumentsUpload + " = ";

            // This is assigned up front so the readonly field has a defined null value on every
            // path, including when no debug suffix is given.
            DEHUploadDebugFile = null;

            if (value != null)
            {
                // "None" must match exactly; any other text that does not start with
                // "DEHUploadDownload" is reported as unknown.
                if (value == "None")
                {
                    ArgumentsUpload = UploadDownloadArguments.None;
                }
                else if (value.StartsWith("DEHUploadDownload"))
                {
                    ArgumentsUpload = UploadDownloadArguments.DEHUploadDownload;
                    if (value.StartsWith("DEHUploadDownload:"))
                    {
                        // Text after the colon is kept as the debug file name. For example,
                        // "DEHUploadDownload:dump.txt" gives "dump.txt". "DEHUploadDownload" with
                        // no colon leaves the debug file null.
                        DEHUploadDebugFile = value.Substring("DEHUploadDownload:".Length);
                    }
                }
                else
                {
                    DbC.Fail(this, "Type of upload argument unknown: " + value);
                }
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_ArgumentsUpload);
            }

            // The full configured text is logged, including any debug file suffix.
            DEEHEBuf += value;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_ArgumentsDownload);
            DEEHEBuf = key_ArgumentsDownload + " = ";

            if (value != null)
            {
                // Unlike the upload setting, this match is exact and case-sensitive: a ":file"
                // suffix or a different casing falls into the failure branch.
                switch (value)
                {
                    case "None":
                        ArgumentsDownload = UploadDownloadArguments.None;
                        break;
                    case "DEHUploadDownload":
                        ArgumentsDownload = UploadDownloadArguments.DEHUploadDownload;
                        break;
                    default:
                        DbC.Fail(this, "Type of download argument unknown: " + value);
                        break;
                }
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_ArgumentsDownload);
            }

            DEEHEBuf += value;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_DEHDescriptionFile);
            // This is logged before the DEH test, so the path appears in the log even when the
            // file is never read.
            Log.Debug(this, key_DEHDescriptionFile + " = " + value);

            // The description file is read only when the upload or the download uses
            // DEHUploadDownload. This check must stay after both argument settings have been
            // parsed. Otherwise DEHDescription stays empty.
            if ((ArgumentsUpload == UploadDownloadArguments.DEHUploadDownload) || (ArgumentsDownload == UploadDownloadArguments.DEHUploadDownload))
            {
                try
                {
                    // The configured text is passed to StreamReader as a path with no expansion in
                    // this method. A null value (key not configured) makes the constructor throw,
                    // and that exception ends up in the catch below as well.
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(value))
                    {
                        DEHDescription = reader.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    // A missing or unreadable description file is reported with the path and the
                    // underlying exception attached.
                    DbC.Fail(this, "Cannot read file " + value, ex);
                }
            }
            else
            {
                // This is an empty string rather than null, so readers of DEHDescription need no
                // null check when DEH mode is off.
                DEHDescription = "";
            }


            // The unit display strings are required; the default constants hold "ft-in-8" and
            // "ft-in-16".
            value = MainPort.GetConfigAttribute(key_UnitForDisplay_ft_in_8);
            DEEHEBuf = key_UnitForDisplay_ft_in_8 + " = ";

            if (value != null)
            {
                UnitForDisplay_ft_in_8 = value;
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_UnitForDisplay_ft_in_8);
            }

            DEEHEBuf += value;
            Log.Debug(this, DEEHEBuf);

            value = MainPort.GetConfigAttribute(key_UnitForDisplay_ft_in_16);
            DEEHEBuf = key_UnitForDisplay_ft_in_16 + " = ";

            if (value != null)
            {
                UnitForDisplay_ft_in_16 = value;
            }
            else
            {
                DbC.Fail(this, "Attribute not defined: " + key_UnitForDisplay_ft_in_16);
            }

            DEEHEBuf += value;
            Log.Debug(this, DEEHEBuf);

            Log.Debug(this, "Reading the module configuration finished.");
        }
        #endregion Constructor
    }
}
