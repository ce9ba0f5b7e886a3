namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.ModuleInformation {
    using System;
    using CoDIA.Infrastructure.Localization;
    using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
    using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
    using CoDIA.Frameworks.DeviceApplicationModules.DataObjects;
    using CoDIA.Services.Application.DataAccess.DataAccessService;
    using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;

    /// <summary>
    /// This module configuration class defines the configuration of the module
    /// </summary>
    internal sealed class ModuleConfiguration
    {
        private readonly int _ParametersCount;
        private readonly string _ParametersCountName;

        private readonly string _Device_Manufacturer;
        private readonly string _Device_DeviceID;
        private readonly string _Device_DeviceRev;
        private readonly string _Device_DDRev;

        private readonly string _OfflineParametersMenu;
        private readonly bool _UseMultipleProgressInfo;
        private readonly string _OnlineParametersMenu;
        private readonly string _AdditionalFunctionEntryMenuNameOnline;
        private readonly string _AdditionalFunctionEntryMenuNameOffline;

        private readonly string _ParameterBlockDataTransfer;

        private readonly string _NameMappingFile;

        private readonly string _UnitForDisplay_ft_in_8;
        private readonly string _UnitForDisplay_ft_in_16;

        private readonly string _Header_DeviceTag_Param;
        private bool _Header_DeviceTag_IsEnum;

        private string _Header_DeviceName_Param;
        private bool _Header_DeviceName_IsEnum;

        private string _Header_DeviceType_Param;
        private bool _Header_DeviceType_IsEnum;

        private string _Header_DeviceRevision_Param;
        private bool _Header_DeviceRevision_IsEnum;

        private string _Header_DeviceFwVersion_Param;
        private bool _Header_DeviceFwVersion_IsEnum;


        /// <summary>
        /// Creates a module configuration object.
        /// </summary>
        public ModuleConfiguration(CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules.IModuleConfigAccess config)
        {
            _ParametersCount = config.GetInt32ConfigAttribute("ParametersCount");
            _ParametersCountName = config.GetConfigAttribute("ParametersCountName");
            _Device_Manufacturer = config.GetConfigAttribute("Manufacturer");
            _Device_DeviceID = config.GetConfigAttribute("DeviceID");
            _Device_DeviceRev = config.GetConfigAttribute("DeviceRev");
            _OfflineParametersMenu = config.GetConfigAttribute("Offline");
            _OnlineParametersMenu = config.GetConfigAttribute("Online");
            _UseMultipleProgressInfo = config.GetBooleanConfigAttribute("UseMultipleProgressInfo");
            _Device_DDRev = config.GetConfigAttribute("DDRev");
            _NameMappingFile = config.GetConfigAttribute("NameMappingFile");

            _Header_DeviceTag_Param = config.GetConfigAttribute("HeaderDeviceTag");
            _Header_DeviceTag_IsEnum = config.GetBooleanConfigAttribute("HeaderDeviceTagIsEnum");

            _Header_DeviceName_Param = config.GetConfigAttribute("HeaderDeviceName");
            _Header_DeviceName_IsEnum = config.GetBooleanConfigAttribute("HeaderDeviceNameIsEnum");

            _Header_DeviceType_Param = config.GetConfigAttribute("HeaderDeviceType");
            _Header_DeviceType_IsEnum = config.GetBooleanConfigAttribute("HeaderDeviceTypeIsEnum");

            _Header_DeviceRevision_Param = config.GetConfigAttribute("HeaderDeviceRevision");
            _Header_DeviceRevision_IsEnum = config.GetBooleanConfigAttribute("HeaderDeviceRevisionIsEnum");

            _Header_DeviceFwVersion_Param = config.GetConfigAttribute("HeaderENPFirmwareVersion");
            _Header_DeviceFwVersion_IsEnum = config.GetBooleanConfigAttribute("HeaderENPFirmwareVersionIsEnum");

            _ParameterBlockDataTransfer = config.GetConfigAttribute(ModuleProperties.ConfigurationAttributes.ParameterBlockDataTransfer);

            _AdditionalFunctionEntryMenuNameOnline = config.GetConfigAttribute("AdditionalFunctionEntryMenuNameOnline");
            _AdditionalFunctionEntryMenuNameOffline = config.GetConfigAttribute("AdditionalFunctionEntryMenuNameOffline");
            _UnitForDisplay_ft_in_8 = config.GetConfigAttribute("UnitForDisplay_ft_in_8");
            _UnitForDisplay_ft_in_16 = config.GetConfigAttribute("UnitForDisplay_ft_in_16");
        }

        /// <summary>
        /// Gets ParametersCount
        /// </summary>
        public int ParametersCount
        {
            get
            {
                return _ParametersCount;
            }
        }

        /// <summary>
        /// Gets ParametersCountName
        /// </summary>
        public string ParametersCountName
        {
            get
            {
                return _ParametersCountName;
            }
        }

        /// <summary>
        /// Gets Device_Manufacturer
        /// </summary>
        public string Device_Manufacturer
        {
            get
            {
                return _Device_Manufacturer;
            }
        }

        /// <summary>
        /// Gets Device_DeviceID
        /// </summary>
        public string Device_DeviceID
        {
            get
            {
                return _Device_DeviceID;
            }
        }

        /// <summary>
        /// Gets Device_DeviceRev
        /// </summary>
        public string Device_DeviceRev
        {
            get
            {
                return _Device_DeviceRev;
            }
        }

        /// <summary>
        /// Gets UseMultipleProgressInfo
        /// </summary>
        public bool UseMultipleProgressInfo
        {
            get
            {
                return _UseMultipleProgressInfo;
            }
        }

        /// <summary>
        /// Gets OfflineParametersMenu
        /// </summary>
        public string OfflineParametersMenu
        {
            get
            {
                return _OfflineParametersMenu;
            }
        }

        /// <summary>
        /// Gets OnlineParametersMenu
        /// </summary>
        public string OnlineParametersMenu
        {
            get
            {
                return _OnlineParametersMenu;
            }
        }

        /// <summary>
        /// Gets Device_DDRev
        /// </summary>
        public string Device_DDRev
        {
            get
            {
                return _Device_DDRev;
            }
        }


        /// <summary>
        /// PBDT = Parameter block data transfer
        /// Gets ParameterBlockDataTransfer is used check whether the device supports PBDT or not.
        /// </summary>
        public string ParameterBlockDataTransfer
        {
            get
            {
                return _ParameterBlockDataTransfer;
            }
        }

        /// <summary>
        /// Gets AdditionalFunctionEntryMenuNameOnline
        /// </summary>
        public string AdditionalFunctionEntryMenuNameOnline
        {
            get
            {
                return _AdditionalFunctionEntryMenuNameOnline;
            }
        }

        /// <summary>
        /// Gets AdditionalFunctionEntryMenuNameOffline
        /// </summary>
        public string AdditionalFunctionEntryMenuNameOffline
        {
            get
            {
                return _AdditionalFunctionEntryMenuNameOffline;
            }
        }
                
        /// <summary>
        /// Gets NameMappingFile
        /// </summary>
        public string NameMappingFile
        {
            get
            {
                return _NameMappingFile;
            }
        }

        /// <summary>
        /// Gets Header_DeviceTag_Param
        /// </summary>
        public string Header_DeviceTag_Param
        {
            get
            {
                return _Header_DeviceTag_Param;
            }
        }

        /// <summary>
        /// Gets Header_DeviceTag_IsEnum
        /// </summary>
        public bool Header_DeviceTag_IsEnum
        {
            get
            {
                return _Header_DeviceTag_IsEnum;
            }
        }

        /// <summary>
        /// Gets Header_DeviceName_Param
        /// </summary>
        public string Header_DeviceName_Param
        {
            get
            {
                return _Header_DeviceName_Param;
            }
        }

        /// <summary>
        /// Gets Header_DeviceName_IsEnum
        /// </summary>
        public bool Header_DeviceName_IsEnum
        {
            get
            {
                return _Header_DeviceName_IsEnum;
            }
        }

        /// <summary>
        /// Gets Header_DeviceType_Param
        /// </summary>
        public string Header_DeviceType_Param
        {
            get
            {
                return _Header_DeviceType_Param;
            }
        }

        /// <summary>
        /// Gets Header_DeviceType_IsEnum
        /// </summary>
        public bool Header_DeviceType_IsEnum
        {
            get
            {
                return _Header_DeviceType_IsEnum;
            }
        }

        /// <summary>
        /// Gets Header_DeviceRevision_Param
        /// </summary>
        public string Header_DeviceRevision_Param
        {
            get
            {
                return _Header_DeviceRevision_Param;
            }
        }

        /// <summary>
        /// Gets Header_DeviceRevision_IsEnum
        /// </summary>
        public bool Header_DeviceRevision_IsEnum
        {
            get
            {
                return _Header_DeviceRevision_IsEnum;
            }
        }

        /// <summary>
        /// Gets Header_DeviceFwVersion_Param
        /// </summary>
        public string Header_DeviceFwVersion_Param
        {
            get
            {
                return _Header_DeviceFwVersion_Param;
            }
        }

        /// <summary>
        /// Gets Header_DeviceFwVersion_IsEnum
        /// </summary>
        public bool Header_DeviceFwVersion_IsEnum
        {
            get
            {
                return _Header_DeviceFwVersion_IsEnum;
            }
        }

        /// <summary>
        /// Gets UnitForDisplay_ft_in_8
        /// </summary>
        public string UnitForDisplay_ft_in_8
        {
            get
            {
                return _UnitForDisplay_ft_in_8;
            }
        }

        /// <summary>
        /// Gets UnitForDisplay_ft_in_16
        /// </summary>
        public string UnitForDisplay_ft_in_16
        {
            get
            {
                return _UnitForDisplay_ft_in_16;
            }
        }
    }
    /// <summary>
    /// Defines all configuration attribute names of module DatasetComparison.BO 
    /// </summary>
    internal sealed class ModuleProperties
    {
        /// <summary>
        /// Name of this module
        /// </summary>
        internal const string ModuleName = "DatasetComparison.BO";

        public const string ParametersCountDefault = "0";
        public static readonly int ParametersCountDefaultInt = Convert.ToInt32(ParametersCountDefault);
        public const string ParametersCountNameDefault = "Parameters.MaxCountPrintableMenuParameter";

        public const string UnitForDisplay_ft_in_8Default = "ft-in-8";
        public const string UnitForDisplay_ft_in_16Default = "ft-in-16";

        private ModuleProperties()
        {
        }

        /// <summary>
        /// Defines all configuration attribute names for this module
        /// </summary>
        internal sealed class ConfigurationAttributes
        {
            // General configuration attributes this module requires

            /// <summary>
            /// Defines the maximum Parameters for the device
            /// </summary>
            internal const string ParametersCount = "ParametersCount";

            /// <summary>
            /// Defines the mapped name of the maximum Parameters for the device
            /// </summary>
            internal const string ParametersCountName = "ParametersCountName";

            /// <summary>
            /// Defines the manufacturer name of the device
            /// </summary>
            internal const string Manufacturer = "Manufacturer";

            /// <summary>
            /// Defines the DeviceID of the device
            /// </summary>
            internal const string DeviceID = "DeviceID";

            /// <summary>
            /// Defines the DeviceRev of the device
            /// </summary>
            internal const string DeviceRev = "DeviceRev";

            /// <summary>
            /// Defines the DDRev of the device
            /// </summary>
            internal const string DDRev = "DDRev";

            /// <summary>
            /// Defines the Parameter containing the Tag of the device
            /// </summary>
            internal const string HeaderDeviceTag = "HeaderDeviceTag";

            /// <summary>
            /// Defines the Parameter containing the Name of the device
            /// </summary>
            internal const string HeaderDeviceName = "HeaderDeviceName";

            /// <summary>
            /// Defines the Parameter containing the Type of the device
            /// </summary>
            internal const string HeaderDeviceType = "HeaderDeviceType";

            /// <summary>
            /// Defines the Parameter containing the Revision of the device
            /// </summary>
            internal const string HeaderDeviceRevision = "HeaderDeviceRevision";

            /// <summary>
            /// Defines the Parameter containing the Firmware Version of the device
            /// </summary>
            internal const string HeaderENPFwVersion = "HeaderENPFirmwareVersion";

            /// <summary>
            /// Defines if the Parameter is an Enum Parameter or not
            /// </summary>
            internal const string HeaderDeviceTagIsEnum = "HeaderDeviceTagIsEnum";

            /// <summary>
            /// Defines if the Parameter is an Enum Parameter or not
            /// </summary>
            internal const string HeaderDeviceNameIsEnum = "HeaderDeviceNameIsEnum";

            /// <summary>
            /// Defines if the Parameter is an Enum Parameter or not
            /// </summary>
            internal const string HeaderDeviceTypeIsEnum = "HeaderDeviceTypeIsEnum";

            /// <summary>
            /// Defines if the Parameter is an Enum Parameter or not
            /// </summary>
            internal const string HeaderDeviceRevisionIsEnum = "HeaderDeviceRevisionIsEnum";

            /// <summary>
            /// Defines if the Parameter is an Enum Parameter or not
            /// </summary>
            internal const string HeaderENPFwVersionIsEnum = "HeaderENPFirmwareVersionIsEnum";

            /// <summary>
            /// Determines if the container should be shown in Compare manager dialog
            /// </summary>
            internal const string ShowDatasetEmulator = "ShowDatasetEmulator";

            /// <summary>
            /// Determines if multiple progress infos should be displayed.
            /// </summary>
            internal const string UseMultipleProgressInfo = "UseMultipleProgressInfo";

            /// <summary>
            /// Defines a list of offline menues
            /// </summary>
            internal const string OfflineMenu = "Offline";

            /// <summary>
            /// Defines a list of online menues
            /// </summary>
            internal const string OnlineMenu = "Online";
            
            /// <summary>
            /// PBDT = Parameter block data transfer
            /// defines if the device has got the PBDT feature.
            /// </summary>
            internal const string ParameterBlockDataTransfer = "UploadWithBlockDataTransfer";

            /// <summary>
            /// (Online) Defines the name of the menu to which the more actions entry will be added
            /// </summary>
            internal const string AdditionalFunctionEntryMenuNameOnline = "AdditionalFunctionEntryMenuNameOnline";

            /// <summary>
            /// (Offline) Defines the name of the menu to which the more actions entry will be added
            /// </summary>
            internal const string AdditionalFunctionEntryMenuNameOffline = "AdditionalFunctionEntryMenuNameOffline";
                        
            /// <summary>
            /// Defines the 'NameMappingFile'attribute. It contains the filename of the 
            /// mapping file on the device.
            /// </summary>
            internal const string NameMappingFile = "NameMappingFile";

            /// <summary>
            /// Defines attribute 'UnitForDisplay_ft_in_8'
            /// </summary>
            internal const string UnitForDisplay_ft_in_8 = "UnitForDisplay_ft_in_8";

            /// <summary>
            /// Defines attribute 'UnitForDisplay_ft_in_16'
            /// </summary>
            internal const string UnitForDisplay_ft_in_16 = "UnitForDisplay_ft_in_16";


        }
        internal sealed class PortAliasNames
        {
            internal const string DM_OnlineDataAccessPort = "DM_OnlineDataAccessPort";
            internal const string DM_OfflineDataAccessPort = "DM_OfflineDataAccessPort";
            internal const string FileAccessPort = "FileAccessPort";
            internal const string MessagingPort = "MessagingPort";
            internal const string ParameterBlockDataTransferPort = "ParameterBlockDataTransferPort";
            internal const string FunctionExecutionPort = "FunctionExecutionPort";
            internal const string ComparisonSettingsPort = "ComparisonSettingsPort";
            internal const string OneClickPrintPort = "OneClickPrintPort";
        }
    }
}
