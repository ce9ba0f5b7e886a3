using System;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Localizing;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;

namespace RENVENIA.UploadDownloadManagerGui.Port
{
    /// <summary>
    /// Upload download GUI client port for all readings and writings on a CoDIA device.
    /// Via the port all CoDIA data options are available on the device.
    /// </summary>
    public class UDMGUIDataAccessClientPort : DynamicPortBase
    {
        #region class data
        /// <summary>
        /// Null until InitializeServicesRequest runs, so DataAccessServer returns null before the
        /// port is wired up.
        /// </summary>
        private IDataAccessServer _DataAccessServer = null;
        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="UDMGUIDataAccessClientPort"/> class.
        /// </summary>
        /// <param name="boSupportLockDataset">if set to <c>true</c> [bo support lock dataset].</param>
        public UDMGUIDataAccessClientPort(bool boSupportLockDataset)
            : base(boSupportLockDataset)
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            // No configuration data defined for this port
        }


        /// <summary>
        /// Gets the CODIA DataAccessServer.
        /// </summary>
        /// <value>The CODIA DataAccessServer.</value>
        internal IDataAccessServer DataAccessServer
        {
            get
            {
                return _DataAccessServer;
            }
        }


        /// <summary>
        /// Initializes the services request.
        /// </summary>
        /// <param name="services">The services.</param>
        protected override void InitializeServicesRequest(RequiredServices services)
        {
            // The "as" cast yields null instead of throwing when the service found under
            // "DeviceModelPort" is not an IDataAccessServer.
            _DataAccessServer =
                services.GetService("DeviceModelPort",
                                    typeof (IDataAccessServer)) as IDataAccessServer;

            // The response is signalled only after the server reference is stored, so anything
            // reacting to it already sees the server.
            InitializeServicesResponse();
        }


        /// <summary>
        /// Gets the service client.
        /// </summary>
        /// <param name="PortAliasName">Name of the port alias.</param>
        /// <param name="RequestedService">The requested service.</param>
        /// <returns></returns>
        public override IAbstractClient GetServiceClient(string PortAliasName, Type RequestedService)
        {
            IAbstractClient retClient = null;
            // Only IDataAccessServer requests get a new DataAccessClient here; every other type
            // falls through to the base port.
            if (RequestedService == typeof (IDataAccessServer))
            {
                retClient = new DataAccessClient();
            }

            if (retClient == null)
            {
                retClient = base.GetServiceClient(PortAliasName, RequestedService);
            }

            return retClient;
        }

        /// <summary>
        /// Gets the service.
        /// </summary>
        /// <returns></returns>
        public IDataAccessServer GetService()
        {
            // This always returns null; the server obtained at initialization is exposed through
            // DataAccessServer instead.
            return null;
        }

        #endregion

    }
}
