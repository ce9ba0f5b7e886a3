/*
 * Adds to a HART online session class a shared parameter path string and a builder for the
 * attribute set that decorates an upload, save and restore menu, declaring it an unconstrained,
 * dialog-style menu that can be displayed and edited.
 */
using CoDIA.Extension.BasicDataTypes;
using CoDIA.Extension.Core.Framework.DataObjectContainers;
using CoDIA.Extension.EDDDataTypes;
using CoDIA.Extension.Frameworks.DataObjects.Framework;
using CoDIA.Extension.Services;
using CoDIA.Infrastructure;
using CoDIA.Services.DeviceApplicationModules;
using CoDIA.Services.DeviceManagementFramework;
using CoDIA.Services.DeviceManagementFramework.DeviceCommunication.Protocol;
using CoDIA.Services.DeviceManagementFramework.DeviceInformation;
using CoDIA.Services.DeviceManagementFramework.Device.DataObjects;
using CoDIA.Extension.Frameworks.DataObjects.ProtocolSpecific.HART;
using CoDIA.Extension.Frameworks.DataObjects.ProtocolSpecific.HART.Attributes;
using CoDIA.Extension.Frameworks.DataObjects.ProtocolSpecific.HART.Metadata;
using CoDIA.Extension.Frameworks.EDDDataObjects.Attributes;
using CoDIA.Extension.Frameworks.DataObjects.Attributes;
using System.Runtime.CompilerServices;
using CoDIA.Services.EDDEngine.HART.DataObjects;

using CoDIA.Extension.Frameworks.DataObjects.ProtocolSpecific.HART.SubClasses;

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    public partial class DatasetOnlineMenuContainer : HARTOnlineSessionBase
    {
        /// <summary>
        /// Held as a static readonly field, so one string instance is shared by all instances of
        /// the class.
        /// </summary>
        private readonly static string _String_Parameters_LocalUserLevel = "Parameters.LocalUserLevel";

        /// <summary>
        /// Builds and returns a new four-element array on each call, so a caller that changes the
        /// array it receives does not affect later callers.
        /// </summary>
        private static DataObjectDecoratorAttributeBase[] Upload_SaveRestore_Attrs()
        {
           // The menu entries are passed as a type rather than as item instances.
           return new DataObjectDecoratorAttributeBase[]
           {
                new NoConstraintsAttribute(),
                new ConstantEDDMenuStyleAttribute(EnumMenuStyle.MenuStyle_dialog),
                new ConstantEDDMenuAccessAttribute(EnumMenuMethodAccess.MenuAccess_Display_Edit),
                new ConstantEDDMenuValueListAttribute(typeof(Upload_SaveRestore_MenuItemsList))
            };
        }
    }  
}
