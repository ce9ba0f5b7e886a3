using CoDIA.Extension.DataTypes.Data.DeviceModeling.Datasets;
using CoDIA.Extension.Frameworks.DataObjects.Framework.Idataset;
using CoDIA.Extension.Frameworks.DataObjects.Idataset;
using CoDIA.Extension.Frameworks.DeviceApplicationModules.BaseModules;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    /// <summary>
    /// Dataset implementation for the device application module<br />
    /// [<br />
    ///     Stellt die Datenzugriffsfassade zum Datenmodell der Gerätefunktionsbausteine<br />
    ///     zur Verfügung (Zugriff auf Variablen)<br />
    /// ]
    /// </summary>
    [Dataset]
    public class Dataset : DataObjectContainerDatasetBase
    {
        /// <summary>
        /// Create an instance of the dataset module with the dataobject container object
        /// </summary>
        public Dataset()
			: base(new OfflineDeviceModelDataset(), 0) 
        {
            //Leave this function empty to have the default behaviour of the Framework.
        }
    }
}
