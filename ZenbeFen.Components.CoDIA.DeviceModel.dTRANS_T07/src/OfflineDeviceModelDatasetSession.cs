/*
 * Defines an offline dataset session type that takes its behavior from
 * DatasetSessionOfflineMenuContainer and adds one parameter container.
 */
using System.Diagnostics.CodeAnalysis;

using CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework;
using CoDIA.Extension.Frameworks.EDDDataObjects.EDDDataObjects.EDD;
using CoDIA.Extension.Frameworks.DeviceApplicationModules.BaseModules.DeviceApplicationModules.Framework;
using CoDIA.Extension.Interfaces.DeviceApplicationModules.Framework;

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    public class OfflineDeviceModelDatasetSession : DatasetSessionOfflineMenuContainer
    {
        /// <summary>
        /// Created once per session with the NoAttribute provider; because the field is readonly,
        /// the reference cannot be replaced after construction.
        /// </summary>
        public readonly DatasetParameterContainer Parameters = new DatasetParameterContainer(CommonContainerAttrProviders.NoAttribute);
    }
}
