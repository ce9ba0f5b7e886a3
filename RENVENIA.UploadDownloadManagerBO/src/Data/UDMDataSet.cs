using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using CoDIA.Frameworks.BasicDataObjects;
using RENVENIA.UploadDownloadManagerBO.UDMDataObjects;

namespace RENVENIA.UploadDownloadManagerBO.Data
{
	#region Description

	/// <summary>
	/// UDMDataSet contains the data for the UDMgr. 
	/// </summary>

	#endregion
	[Dataset]
	public class UDMDataSet : SimpleDataObjectContainerDatasetBase
	{

		/// <summary>
		/// The base container is given a new root container and the integer 0.
		/// </summary>
		public UDMDataSet()
			:base(new UDMDataRoot(), 0)
		{
		}

		public UDMDataRoot Root
		{
			get
			{
				// The cast gives null if DataObjectContainer is not a UDMDataRoot; the contract
				// check below then rejects it, so callers never receive null.
				UDMDataRoot root = DataObjectContainer as UDMDataRoot;
				CoDIA.Infrastructure.DesignByContract.DbC.RequireParameterNotNull(this, root);
				return root;
			}
		}
	}

	#region Container classes

	/// <summary>
	/// UDMDataRoot represents the root container of the UDMgr's data
	/// </summary>
	public class UDMDataRoot : BasicDataObjectContainerBase
	{
		/// <summary>
		/// FileContainer that represents information of files proposed by default 
		/// </summary>
		public FileContainer ProposedFile = null;

		/// <summary>
		/// FileContainer that represents information of files to load configuration from 
		/// </summary>
		public FileContainer LoadFile = null;

		/// <summary>
		/// FileContainer that represents information of files to save the configuration to 
		/// </summary>
		public FileContainer SaveFile = null;
		
		/// <summary>
		/// The list of download options to choose from; DownloadOption holds the chosen one.
		/// </summary>
		public DataObjectReferenceListDataObject DownloadOptionList = null;
		public I32DataObject DownloadOption = null;
		/// <summary>
		/// Identifier of the currently chosen dataset to be uploaded
		/// </summary>
		public EnumItemListDataObject DatasetList = null;
		/// <summary>
		/// Used by DTM to get the uploaded or downloaded dataset
		/// </summary>
		public U16DataObject DatasetDTM = null;
		/// <summary>
		/// A flag used in custom UIs to tell the UD server that all parameters shall be saved independent of their online status
		/// </summary>
		public BooleanDataObject SaveAlwaysAllParameters = null;
		/// <summary>
		/// Used by DTM to get the file's dataset while checking it
		/// </summary>
		public U16DataObject DatasetFile = null;
		/// <summary>
		/// Only members marked DAWritable accept writes through data access; the unmarked members
		/// here are not marked for writes.
		/// </summary>
		[DAWritable]
		public BooleanDataObject Upload = null;
		[DAWritable]
		public BooleanDataObject Download = null;
		[DAWritable]
		public BooleanDataObject ConfirmDownload = null;
		/// <summary>
		/// Status and info texts are localized strings; UDMgrInfoClassification and UDMgrInfoHint
		/// go with UDMgrInfo.
		/// </summary>
		public LocalizedStringDataObject UDMgrStatus = null;
		public LocalizedStringDataObject UDMgrInfo = null;
		public U8DataObject UDMgrInfoClassification = null;
		public StringDataObject UDMgrInfoHint = null;
		public U16DataObject UDLStatus = null;
		/// <summary>
		/// Each ItemList below holds the enumeration entries that belong to the numeric value
		/// declared just before it.
		/// </summary>
		public EnumItemListDataObject UDLStatusItemList = null;
		[DAWritable]
		public U8DataObject DownloadMode = null;
		public EnumItemListDataObject DownloadModeItemList = null;
		[DAWritable]
		public U16DataObject DTMDatasetR = null;
		public EnumItemListDataObject DTMDatasetRList = null;
		public RENVENIA.UploadDownloadManagerBO.Common.ConnectionStateDataObject ConnectionState = null;
		/// <summary>
		/// The three arrays split FF block names into those in both file and device, those only in
		/// the file, and those only in the device.
		/// </summary>
		public StringArrayDataObject FFBlocksMatchingFileDevice = null;
		public StringArrayDataObject FFBlocksOnlyInFile = null;
		public StringArrayDataObject FFBlocksOnlyInDevice = null;
		public U8DataObject RunningFunctions = null;

		public EnvironmentInformationContainer EnvironmentInformation = null;
		public DeviceTypeInformationContainer DeviceTypeInformation = null;
	}

	public class EnvironmentInformationContainer : BasicDataObjectContainerBase
	{
		/// <summary>
		/// These fields have no null initializer, unlike the other containers, but C# fields still
		/// default to null.
		/// </summary>
		public StringDataObject ExecutionEnvironmentName;
		public StringDataObject ExecutionEnvironmentVersion;
		public StringDataObject ExecutionEnvironmentPath;
		public StringDataObject DeviceApplicationPath;
		public StringDataObject SharedDataPath;
		public BooleanDataObject ModalDialogsAllowed;
		public CultureInfoDataObject LanguageId;
	}

	public class DeviceTypeInformationContainer : BasicDataObjectContainerBase
	{
		public StringDataObject DeviceName = null;
		public StringDataObject Vendor = null;
		public StringDataObject Version = null;
		public StringDataObject DeviceApplicationsRoot;
		public StringDataObject DeviceApplicationRessourcePath;
	}


	/// <summary>
	/// FileContainer represents information of a file
	/// </summary>
	public class FileContainer : BasicDataObjectContainerBase
	{
		[DAWritable]
		public StringDataObject FileName = null;
		[DAWritable]
		public StringDataObject DirectoryName = null;
	}

	#endregion
}
