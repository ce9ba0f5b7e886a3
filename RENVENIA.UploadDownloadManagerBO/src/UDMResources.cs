/*
 * Holds the upload/download manager's localized texts as 42 internal static readonly
 * LocalizedString fields, each built from fixed arguments that include a key string and an English
 * text. The fields form groups: device status messages for the upload and download contexts,
 * numbered by LAST_UDL_STATUS value; progress and result messages for saving, restoring and
 * verifying files; a default info prompt; and Text/Help pairs for menu entries. Nothing is
 * computed here; the values are read by other code in the assembly.
 */
using System.Resources;

using CoDIA.Infrastructure.Localization;
using RENVENIA.UploadDownloadManagerBO;

namespace RENVENIA.UploadDownloadManagerBO
{
    /// <summary>
    /// Sealed with a private constructor, so the class can be neither instantiated nor derived from
    /// and serves only as a holder for its static fields.
    /// </summary>
    public sealed class UDMResources
    {
        /// <summary>
        /// Blocks instances; every member is static.
        /// </summary>
        private UDMResources() { }

		/// <summary>
		/// Upload-context group for LAST_UDL_STATUS. The field suffix, the key suffix and the value
		/// named in the description all carry the same number, here 0. The group has entries only
		/// for values 0, 3, 4, 5, 7, 8 and 9; a new value takes a new field, key and text in the
		/// same pattern.
		/// </summary>
		internal static readonly LocalizedString res_DTMUploadLastUDLStatus_0 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "DTM_UPLOAD_LAST_UDL_STATUS_0", "C22EE394-38F9-4245-9963-5B02904264BC", "Upload not possible due to a compatibility problem - please contact your local support centre.", "String describing LAST_UDL_STATUS == 0 in DTM Upload Context.");
		/// <summary>
		/// Values 3 and 4 report an upload or download already running. The wording matches the
		/// download-context entries exactly, yet each context has its own key.
		/// </summary>
		internal static readonly LocalizedString res_DTMUploadLastUDLStatus_3 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "DTM_UPLOAD_LAST_UDL_STATUS_3", "CDD6E463-59E7-49b6-847D-5E542F7CC59E", "Upload currently active - please wait until the upload has been finished and retry.", "String describing LAST_UDL_STATUS == 3 in DTM Upload Context.");
		internal static readonly LocalizedString res_DTMUploadLastUDLStatus_4 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "DTM_UPLOAD_LAST_UDL_STATUS_4", "257E9A3B-0384-4435-8D0D-288840EEB79E", "Download currently active - please wait until the download has been finished and retry.", "String describing LAST_UDL_STATUS == 4 in DTM Upload Context.");
		/// <summary>
		/// Value 5 covers the device verifying download data; the download context holds the same
		/// text under its own key.
		/// </summary>
		internal static readonly LocalizedString res_DTMUploadLastUDLStatus_5 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "DTM_UPLOAD_LAST_UDL_STATUS_5", "3A30AAB6-8630-4ebc-BB70-1938D4D23B55", "The device is verifying the download data - please wait until the verification has been finished and retry.", "String describing LAST_UDL_STATUS == 5 in DTM Upload Context.");
		/// <summary>
		/// Values 7 and 8 concern the last download. Here they ask for the configuration and device
		/// status to be checked now, while the download-context versions ask for the check after
		/// the download has finished.
		/// </summary>
		internal static readonly LocalizedString res_DTMUploadLastUDLStatus_7 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "DTM_UPLOAD_LAST_UDL_STATUS_7", "CC3EFEC4-55D3-4b1d-93C3-843CDF4DFF6E", "The last download contained warnings - please check your configuration and the status of the device.", "String describing LAST_UDL_STATUS == 7 in DTM Upload Context.");
		internal static readonly LocalizedString res_DTMUploadLastUDLStatus_8 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "DTM_UPLOAD_LAST_UDL_STATUS_8", "CDA219CB-9B81-4bf5-97F9-60CB6A5BCB25", "The last download was not successful – the parameterization of the device could be inconsistent – please check your configuration and the status of the device!", "String describing LAST_UDL_STATUS == 8 in DTM Upload Context.");
		/// <summary>
		/// Unknown-status text for the upload context; its download counterpart reads "The device
		/// status" instead of "The status".
		/// </summary>
		internal static readonly LocalizedString res_DTMUploadLastUDLStatus_9 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "DTM_UPLOAD_LAST_UDL_STATUS_9", "17C80E91-C46F-48c3-8DE1-CB2A343C08C9", "The status is unknown – your device is probably newer than the device driver.", "String describing LAST_UDL_STATUS == 9 in DTM Upload Context.");
		/// <summary>
		/// Download-context group, keyed DTM_DOWNLOAD_LAST_UDL_STATUS_n with n matching the field
		/// suffix. It covers 0, 2, 3, 4, 5, 7, 8 and 9, one value more than the upload group.
		/// </summary>
		internal static readonly LocalizedString res_DTMDownloadLastUDLStatus_0 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "DTM_DOWNLOAD_LAST_UDL_STATUS_0", "EA80D9F0-F59D-4bfe-96E6-952A0D0AB0CF", "Download not possible due to a compatibility problem - please contact your local support centre.", "String describing LAST_UDL_STATUS == 0 in DTM Download Context.");
		/// <summary>
		/// Value 2 is the only status with text in the download context alone; it asks the user to
		/// check the device status and retry later.
		/// </summary>
		internal static readonly LocalizedString res_DTMDownloadLastUDLStatus_2 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "DTM_DOWNLOAD_LAST_UDL_STATUS_2", "69814BA3-7B6B-443c-8024-0EFA237E745F", "Download currently not possible - please check the device status and retry later.", "String describing LAST_UDL_STATUS == 2 in DTM Download Context.");
		internal static readonly LocalizedString res_DTMDownloadLastUDLStatus_3 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "DTM_DOWNLOAD_LAST_UDL_STATUS_3", "0430B8F4-FE41-4c6d-B190-67E68E597E4A", "Upload currently active - please wait until the upload has been finished and retry.", "String describing LAST_UDL_STATUS == 3 in DTM Download Context.");
		internal static readonly LocalizedString res_DTMDownloadLastUDLStatus_4 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "DTM_DOWNLOAD_LAST_UDL_STATUS_4", "A951E3FE-8985-414a-A344-3F4DF1D0AA3B", "Download currently active - please wait until the download has been finished and retry.", "String describing LAST_UDL_STATUS == 4 in DTM Download Context.");
		internal static readonly LocalizedString res_DTMDownloadLastUDLStatus_5 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "DTM_DOWNLOAD_LAST_UDL_STATUS_5", "FF45617C-0308-42ef-84BE-519F0E8B16CD", "The device is verifying the download data - please wait until the verification has been finished and retry.", "String describing LAST_UDL_STATUS == 5 in DTM Download Context.");
		/// <summary>
		/// Unlike the upload version, this text tells the user to check after the download has been
		/// finished.
		/// </summary>
		internal static readonly LocalizedString res_DTMDownloadLastUDLStatus_7 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "DTM_DOWNLOAD_LAST_UDL_STATUS_7", "CB10C8E8-8559-4495-AEA4-24ED284DBAC8", "The last download contained warnings - please check the device status and configuration after the download has been finished.", "String describing LAST_UDL_STATUS == 7 in DTM Download Context.");
		internal static readonly LocalizedString res_DTMDownloadLastUDLStatus_8 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "DTM_DOWNLOAD_LAST_UDL_STATUS_8", "90398447-3826-4b88-9978-1F3C9FFB2579", "The last download was not successful – the parameterization of the device could currently be inconsistent – please check the device status and configuration after the download has been finished!", "String describing LAST_UDL_STATUS == 8 in DTM Download Context.");
		/// <summary>
		/// Closes the download group at value 9, the highest status value with text in either
		/// group.
		/// </summary>
		internal static readonly LocalizedString res_DTMDownloadLastUDLStatus_9 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "DTM_DOWNLOAD_LAST_UDL_STATUS_9", "4EFAEDE1-649C-4c4f-9CCD-6A3C950A4279", "The device status is unknown – your device is probably newer than the device driver.", "String describing LAST_UDL_STATUS == 9 in DTM Download Context.");
		/// <summary>
		/// Save-file status texts are numbered from 1, not 0: 1 while saving, 2 for success, 3 for
		/// a finish without the success wording. Keys follow SAVE_FILE_UDMGRSTATUS_n.
		/// </summary>
		internal static readonly LocalizedString res_SaveFileUDMgrStatus_1 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "SAVE_FILE_UDMGRSTATUS_1", "309462AC-1AF1-48cb-9BEC-43D3BE572BFC", "Saving file", "Status message string of Save File Context.");
		internal static readonly LocalizedString res_SaveFileUDMgrStatus_2 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "SAVE_FILE_UDMGRSTATUS_2", "CA8BCB49-E33B-4c13-A93B-D16284E5123F", "Saving finished successfully", "Status message string of Save File Context.");
		internal static readonly LocalizedString res_SaveFileUDMgrStatus_3 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "SAVE_FILE_UDMGRSTATUS_3", "0BBE01A1-B2E0-47d8-92D7-125E8AF80158", "Saving finished", "Status message string of Save File Context.");
		/// <summary>
		/// Restore-file status texts, numbered 1 to 5 in the order loading, restoring parameters,
		/// success, partial success and plain finish, with keys RESTORE_FILE_UDMGRSTATUS_n.
		/// </summary>
		internal static readonly LocalizedString res_RestoreFileUDMgrStatus_1 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "RESTORE_FILE_UDMGRSTATUS_1", "B253300A-E952-4840-9298-0222BED016DF", "Loading file", "Status message string of Restore File Context.");
		internal static readonly LocalizedString res_RestoreFileUDMgrStatus_2 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "RESTORE_FILE_UDMGRSTATUS_2", "1BE2E4DA-B9E6-4c74-ABF7-8DC996C86355", "Restoring parameters", "Status message string of Restore File Context.");
		internal static readonly LocalizedString res_RestoreFileUDMgrStatus_3 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "RESTORE_FILE_UDMGRSTATUS_3", "5768BC0A-709A-4d39-9C7E-CFECFAAA10D2", "Restoring finished successfully", "Status message string of Restore File Context.");
		/// <summary>
		/// Value 4 separates a partial restore from the full success of value 3.
		/// </summary>
		internal static readonly LocalizedString res_RestoreFileUDMgrStatus_4 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "RESTORE_FILE_UDMGRSTATUS_4", "8A37A3E6-1A77-409f-984D-22202E7619C7", "Partial restoring finished successfully", "Status message string of Restore File Context.");
		internal static readonly LocalizedString res_RestoreFileUDMgrStatus_5 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "RESTORE_FILE_UDMGRSTATUS_5", "9F1D3206-896D-473c-9F0A-5F21B2553FD1", "Restoring finished", "Status message string of Restore File Context.");
		/// <summary>
		/// These field names use FileVerification, but the keys start with VERIFY_FILE_, so search
		/// by the key string when tracing a lookup. Values 1 to 3 each end by asking for another
		/// file.
		/// </summary>
		internal static readonly LocalizedString res_FileVerificationUDMgrStatus_1 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "VERIFY_FILE_UDMGRSTATUS_1", "FFBD4821-1309-422a-AD60-D31EB5F99092", "The selected File is corrupt and could not be extracted – please select another file.", "Status message string of File Verification Context.");
		internal static readonly LocalizedString res_FileVerificationUDMgrStatus_2 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "VERIFY_FILE_UDMGRSTATUS_2", "B5712FC7-435C-47bd-8CF4-A582BE917EC5", "The selected File is corrupt – the checksum was not valid – please select another file.", "Status message string of File Verification Context.");
		internal static readonly LocalizedString res_FileVerificationUDMgrStatus_3 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "VERIFY_FILE_UDMGRSTATUS_3", "7627AE6F-E2B1-4a80-A072-4A2199DFFE5B", "The selected file could not be interpreted – please select another file.", "Status message string of File Verification Context.");
		/// <summary>
		/// The text holds a {0} placeholder, so a caller has to supply one value to complete the
		/// message; no other text in this class has a placeholder.
		/// </summary>
		internal static readonly LocalizedString res_FileVerificationUDMgrStatus_4 = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "VERIFY_FILE_UDMGRSTATUS_4", "8D3760A3-21F7-4ab6-AC32-85FF8D7CD945", "File content not compatible - {0}", "Status message string of File Verification Context.");
		/// <summary>
		/// A single entry outside the numbered series, keyed UDMGRINFO_DEFAULT.
		/// </summary>
		internal static readonly LocalizedString res_UDMgrInfoDefaultString = new LocalizedString("UploadDownloadManagerBO.Resources.Strings", "UDMGRINFO_DEFAULT", "6BB6B813-EBD1-4ff0-B8C0-E886A1C94B74", "Press start to continue", "UDMgrInfo string");
		/// <summary>
		/// Menu entries come in pairs keyed Name.Text and Name.Help. Their first argument carries a
		/// Resource. prefix that the status texts above lack. All 14 menu entries share one
		/// description string, the Help entries included.
		/// </summary>
		internal static readonly LocalizedString res_UDM_Dialog_Text = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "UDM_Dialog.Text", "14FA3BC4-E3EF-4EC7-B668-50D9EF14C3CA", "Save / Restore", "Text, displayed in context menu of DTM under Additional functions and in progress");
		internal static readonly LocalizedString res_UDM_Dialog_Help = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "UDM_Dialog.Help", "6B7663D3-A474-47EF-8D10-D3EAE4585B04", "Save the dataset from the device or DTM into a file. Or restore a dataset from a file into the device or DTM.", "Text, displayed in context menu of DTM under Additional functions and in progress");
		/// <summary>
		/// DTM-specific download and upload pair, kept apart from the FDT pair below by its
		/// UDM_DTM_ keys.
		/// </summary>
		internal static readonly LocalizedString res_UDM_DTM_Download_Text = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "UDM_DTM_Download.Text", "309056D3-0703-4253-9BD6-718D748E2936", "DTM-specific Download", "Text, displayed in context menu of DTM under Additional functions and in progress");
		internal static readonly LocalizedString res_UDM_DTM_Download_Help = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "UDM_DTM_Download.Help", "FD15E9B8-FD7C-40D1-8AB0-AB4EE76AEACA", "Download of the selected dataset to the device", "Text, displayed in context menu of DTM under Additional functions and in progress");
		internal static readonly LocalizedString res_UDM_DTM_Upload_Text = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "UDM_DTM_Upload.Text", "EA4E1D77-DD78-4086-8196-AF7412BDFB5A", "DTM-specific Upload", "Text, displayed in context menu of DTM under Additional functions and in progress");
		internal static readonly LocalizedString res_UDM_DTM_Upload_Help = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "UDM_DTM_Upload.Help", "3A8F02BF-948D-4E74-95BB-1D23584D405E", "Upload of the selected dataset from the device", "Text, displayed in context menu of DTM under Additional functions and in progress");
		/// <summary>
		/// The field names carry UDM_, but these keys start with FDT_ and lack it, so the key, not
		/// the field name, is what to search for in the resource data.
		/// </summary>
		internal static readonly LocalizedString res_UDM_FDT_Download_Text = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "FDT_Download.Text", "2EF2B27C-FF2A-4115-96AF-265DE89B0D46", "Download", "Text, displayed in context menu of DTM under Additional functions and in progress");
		internal static readonly LocalizedString res_UDM_FDT_Download_Help = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "FDT_Download.Help", "B6CAE599-0983-4BA9-8558-CEF7896334D2", "FDT download of the complete DTM dataset to the device", "Text, displayed in context menu of DTM under Additional functions and in progress");
		internal static readonly LocalizedString res_UDM_FDT_Upload_Text = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "FDT_Upload.Text", "756722A9-41C0-4ACB-B1D9-5403934D679A", "Upload", "Text, displayed in context menu of DTM under Additional functions and in progress");
		internal static readonly LocalizedString res_UDM_FDT_Upload_Help = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "FDT_Upload.Help", "838FF355-9A46-4126-84E5-A5360FAF0AD1", "FDT upload of the complete DTM dataset from the device", "Text, displayed in context menu of DTM under Additional functions and in progress");
		/// <summary>
		/// Save and restore pairs; both Help texts speak of the selected dataset and the DTM.
		/// </summary>
		internal static readonly LocalizedString res_UDM_SaveFile_Text = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "UDM_SaveFile.Text", "657B2C2A-9858-45B1-A978-70417B6B8C3D", "Save data to file", "Text, displayed in context menu of DTM under Additional functions and in progress");
		internal static readonly LocalizedString res_UDM_SaveFile_Help = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "UDM_SaveFile.Help", "D586C942-033E-47E5-B606-29BD2BF816B4", "Save the selected dataset from the DTM into a file.", "Text, displayed in context menu of DTM under Additional functions and in progress");
		internal static readonly LocalizedString res_UDM_RestoreFile_Text = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "UDM_RestoreFile.Text", "DED392BF-D6AC-4661-8067-7C6378B31EAF", "Restore data from file", "Text, displayed in context menu of DTM under Additional functions and in progress");
		/// <summary>
		/// Help text of the restore pair and the last of the 42 fields.
		/// </summary>
		internal static readonly LocalizedString res_UDM_RestoreFile_Help = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "UDM_RestoreFile.Help", "36DFC189-073D-4038-A2BB-B3CBD1E4BCE3", "Restore the selected dataset from a file into the DTM.", "Text, displayed in context menu of DTM under Additional functions and in progress");
		
    }
}
