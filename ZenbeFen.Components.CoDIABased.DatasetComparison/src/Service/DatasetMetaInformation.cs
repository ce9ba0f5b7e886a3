/*
 * Describes one compared dataset: its source type, which is fixed at construction, and device
 * identity strings, which start null and are filled in through setters afterwards. The file
 * variant also takes the file's name, full path and last write time once, from a FileInfo, at
 * construction. Both types are serializable, so they can travel with comparison parameters and
 * results.
 */
#region using

using System;
using System.IO;

using CoDIA.Infrastructure.DesignByContract;

#endregion

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.Service
{
	/// <summary>
    /// Represents meta information about dataset
	/// </summary>
    [Serializable]
    public class DatasetMetaInformation
	{
        #region Private

        /// <summary>
        /// The constructor never sets this, so it stays default(DateTime) until the setter is used.
        /// </summary>
        private DateTime _TimeRead;

        /// <summary>
        /// Each alias has the same value as its original, so values compare equal and switch cases
        /// must not list both names.
        /// </summary>
        public enum EDatasetType
        {
            DeviceOnlineDataset = 0,
            DeviceOfflineDataset = 1,
            SaveRestoreFileDataset = 2,
            // The same types under the names the comparison screen (004) uses.
            Online = DeviceOnlineDataset,
            Offline = DeviceOfflineDataset,
            File = SaveRestoreFileDataset
        }

        /// <summary>
        /// Dataset type
        /// </summary>
        private EDatasetType _DatasetType;

        private string _DeviceTag;

        private string _DeviceName;

        private string _DeviceType;

        private string _DeviceRev;

        private string _ENP_FwVers;
        #endregion

        #region Properties

        public string DeviceTag
        {
            get { return _DeviceTag; }
            set { _DeviceTag = value; }
        }

        public string DeviceName
        {
            get { return _DeviceName; }
            set { _DeviceName = value; }
        }

        public string DeviceType
        {
            get { return _DeviceType; }
            set { _DeviceType = value; }
        }

        public string DeviceRev
        {
            get { return _DeviceRev; }
            set { _DeviceRev = value; }
        }

        public string ENP_FwVers
        {
            get { return _ENP_FwVers; }
            set { _ENP_FwVers = value; }
        }
        /// <summary>
        /// Read-only, so the type can only be chosen through the constructor.
        /// </summary>
        public EDatasetType DatasetType
        {
            get {return _DatasetType;}

        }

        public DateTime TimeRead
        {
            get { return _TimeRead; }
            set { _TimeRead = value; }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="datasetType">Device, SRV or file</param>
        public DatasetMetaInformation(EDatasetType datasetType)
        {
            DbC.RequireParameterNotNull(this, datasetType);

            // SaveRestore file can be read by the same way as device
            _DatasetType = datasetType;

            // Online device do not have Tag
            _DeviceTag = null;

            _DeviceRev = null;

            _DeviceName = null;

            _DeviceType = null;

            // All identity strings start null. Callers must check for null before displaying them.
            _ENP_FwVers = null;
        }
        #endregion

    }

    /// <summary>
    /// Extended class, contain datetime info for files
    /// </summary>
    [Serializable]
    public class FileDatasetMetaInformation : DatasetMetaInformation
    {        
        public readonly string LastWriteTime;
        public readonly string Name;
        public readonly string FullName;
        public FileDatasetMetaInformation(EDatasetType datasetType, FileInfo fileInfo)
            :base(datasetType)
        {
            // The file info must not be null; it is read only here, and later changes to the file
            // are not reflected.
            DbC.RequireParameterNotNull(fileInfo);
            // Converted to text once, using the current culture's default format, so the stored
            // string cannot be compared as a date.
            LastWriteTime = fileInfo.LastWriteTime.ToString();
            // Name is the file name with its extension, and FullName is the absolute path.
            Name = fileInfo.Name;
            FullName = fileInfo.FullName;
        }
    }
}
