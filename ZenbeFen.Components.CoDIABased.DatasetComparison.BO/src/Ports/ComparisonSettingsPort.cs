/*
 * Declares the comparison settings port, which offers the data access and base subscription
 * service pairs under the port name given in its attribute. Its data access behavior comes from
 * DirectDataAccessProviderPortBase. This class adds only trace logging on initialization and
 * answers the service request within the same call.
 */
using System.Xml.XPath;

using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Frameworks;
using CoDIA.Frameworks.DataObjects;
using CoDIA.Frameworks.DeviceApplicationModules;
using CoDIA.Frameworks.DeviceApplicationModules.DataObjects;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.DataTypes;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;

using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessCategoryService;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Ports
{
	/// <summary>
	/// Each ProvidedServiceAttribute pairs a server interface with its client interface. The port
	/// definition name matches the ComparisonSettingsPort string in the module's port alias names,
	/// so a change to one needs the same change to the other.
	/// </summary>
	[CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes.ProvidedServiceAttribute(typeof(CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessServer), typeof(CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessClient))]
	[CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes.ProvidedServiceAttribute(typeof(CoDIA.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer), typeof(CoDIA.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionClient))]
	[CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes.PortDefinitionAttribute("ComparisonSettingsPort")]
	public class ComparisonSettingsPort : DirectDataAccessProviderPortBase
	{
		#region Construction

		/// <summary>
		/// Constructor
		/// </summary>
		public ComparisonSettingsPort() : base(false)
		{
		}

		#endregion // Construction

		#region Implementation

		/// <summary>
		/// initializes the port to be ready for work
		/// </summary>
		protected override void Initialize()
		{
			Log.Trace(this, "Entering method: Initialize()");
		}

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
            Log.Trace(this, "Entering method: InitializeServicesRequest( )");

            // Sending the response before returning finishes service initialization in this one
            // call, with no required service awaited.
            InitializeServicesResponse();
		}

		#endregion // Implementation
	}
}
