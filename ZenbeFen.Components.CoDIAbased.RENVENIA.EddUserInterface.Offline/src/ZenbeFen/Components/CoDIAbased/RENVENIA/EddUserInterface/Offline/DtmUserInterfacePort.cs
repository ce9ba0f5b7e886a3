/*
 * Declares an offline control port for the CoDIA-based user interface and binds the CoDIA services
 * it requires to named port aliases. The attributes list each service the port needs per alias,
 * the constructor hands those same aliases to the base class's default services mapping, and the
 * overriding property marks data access as offline. All aliases come from one constant struct, so
 * the attributes and the mapping stay in step.
 */
using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA.CodiaLayer;
using ZenbeFen.Frameworks.GenericUI.DeviceConnection;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.HmiInterfaces;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.UserInteraction.MessagingService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
namespace ZenbeFen.Components.CoDIAbased.RENVENIA.EddUserInterface.Offline
{
    [RequiredService(PortAlias.DataAccessPort ,typeof(IDataAccessServer))]
    [RequiredService(PortAlias.FunctionExecutionPort, typeof(IFunctionExecutionServer))]
    [RequiredService(PortAlias.FunctionExecutionPort, typeof(IBaseSubscriptionServer))]
    [RequiredService(PortAlias.MessagingPort, typeof(IMessagingServer))]
    [ControlPort]
    [RequiredService(PortAlias.DataAccessPort ,typeof(IBaseSubscriptionServer))]

    public sealed class DtmUserInterfacePort : CodiaControlPort
    {
        /// <summary>
        /// Passes the aliases to the mapping in a fixed order, and the last two arguments both use
        /// the function execution alias.
        /// </summary>
        public DtmUserInterfacePort()
            : base(new CodiaDefaultServicesMapping(PortAlias.DataAccessPort,
                                                   PortAlias.MessagingPort,
                                                   PortAlias.FunctionExecutionPort,
                                                   PortAlias.FunctionExecutionPort))
        {
        }

        /// <summary>
        /// Reports Offline to the base class as this port's access type.
        /// </summary>
        override protected EddAccessType DtmDataAccessType { get { return EddAccessType.Offline; } }
    }

    struct PortAlias
    { 
        public const string DataAccessPort = "OfflineDataPort";
        public const string MessagingPort = "MessagingPort";
        public const string FunctionExecutionPort = "FunctionExecutionPort";
    }
}
