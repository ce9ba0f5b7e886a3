/*
 * Defines a dataset type that keeps everything its online menu container base provides and adds
 * one parameter container, created per instance and exposed as a public field.
 */
namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    using global::CoDIA.Extension.DataTypes.BasicDataTypes;
    using global::CoDIA.Extension.EDDDataTypes;
    using global::CoDIA.Extension.Frameworks.DataObjects;
    using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.ChannelDescription;
    using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.EnumDescription.EnumValueDescription;
    using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework;
    using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.InputVariable;
    using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.InputVariable.Description;
    using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.MasterOnlineMenuContainer;
    using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.OfflineMenuContainer;
    using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.OnlineMenuContainer.MenuTree;
    using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.OnlineMenuContainer.ResponseCodeDescription;
    using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.OnlineMenuContainer.ResponseCodeDescription.ResponseCode;
    using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.OnlineMenuContainer.VariableAccess;
    using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.RequestTemplate;
    using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.ResponseFramework;
    using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.ResponseFramework.FramePart.BasicFramePart;
    using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.ResponseFramework.FramePart.LinkFramePart;
    using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.Variables;
    using global::CoDIA.Extension.Frameworks.DataObjects.Enums.KindOfAccess;
    using global::CoDIA.Extension.Frameworks.DataObjects.Utils;
    using global::CoDIA.Extension.Frameworks.EDDDataObjects.EDDDataObjects.EDDVariables;

    /// <summary>
    /// Instances get all state and behaviour of DatasetMasterOnlineMenuContainer, and the only
    /// member added here is Parameters, so any other difference in behaviour has to come from the
    /// base type.
    /// </summary>
    public class OnlineDeviceModelDataset : DatasetMasterOnlineMenuContainer
    {
        /// <summary>
        /// Readonly fixes the reference once the object is constructed, so callers cannot swap in
        /// another container or set it to null. The initializer runs for each new dataset, so every
        /// instance gets its own container, built with CommonContainerAttrProviders.NoAttribute as
        /// its attribute provider.
        /// </summary>
        public readonly DatasetParameterContainer Parameters = new DatasetParameterContainer(CommonContainerAttrProviders.NoAttribute);
    }
}
