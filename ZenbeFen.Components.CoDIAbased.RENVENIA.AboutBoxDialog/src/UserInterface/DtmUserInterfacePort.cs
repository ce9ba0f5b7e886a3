/*
 * A sealed control port that declares its required data access and subscription services on the
 * GuiBODataPort alias and maps the default services to port aliases. It requests fast data access.
 * On deactivation it either hands the request identifier to a DeactivatePort subscriber or
 * continues the deactivation sequence itself.
 */
using System;

using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.AsynchronousExecution;

using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;

using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.AbstractService;

using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA.CodiaLayer;

namespace ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.UserInterface
{
    [ControlPort()]
    [RequiredService("GuiBODataPort", typeof(IDataAccessServer))]
    [RequiredService("GuiBODataPort", typeof(IBaseSubscriptionServer))]
    public sealed class DtmUserInterfacePort : CodiaControlPort
    {
        #region ctor
        /// <summary>
        /// Four aliases are passed; the last two name the same function execution port.
        /// </summary>
        public DtmUserInterfacePort()
            : base(new CodiaDefaultServicesMapping("GuiBODataPort", "MessagingPort", "FunctionExecutionPort", "FunctionExecutionPort"))
        {
        }

        #endregion ctor

        #region events

        /// <summary>
        /// When a handler is attached, this port does not continue the deactivation sequence; the
        /// handler receives the request identifier instead.
        /// </summary>
        public event DeactivatePortDelegate DeactivatePort;

        #endregion events

        #region overrides

        protected override EddAccessType DtmDataAccessType
        {
            get
            {
                return EddAccessType.FastAccess;
            }
        }

        protected override void OnPortActivate(SequenceContext activationSequenceContext)
        {
            Log.Debug(this, "Port will be activated");

            // Activation only adds a log entry before the base behavior.
            base.OnPortActivate(activationSequenceContext);
        }

        protected override void OnPortDeactivate(SequenceContext deactivationSequenceContext)
        {
            Log.Debug(this, "Port shall be deactivated");
            // The context is checked after the first log entry, so a null context still logs "Port
            // shall be deactivated" before the contract fails.
            DbC.RequireParameterNotNull(this, deactivationSequenceContext);

            // Exactly one path runs: either the subscriber gets the request identifier, or the
            // sequence is continued here with the same identifier.
            if (DeactivatePort != null)
            {
                Log.Debug(this, "DeactivatePort != null");
                this.DeactivatePort(deactivationSequenceContext.RequestIdentifier);
            }
            else
            {
                CoRoutine.ContinueSequence(deactivationSequenceContext.RequestIdentifier);
            }
        }

        public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
        {
            // Passes the request to the base unchanged.
            return base.GetServiceClient(portAliasName, requestedService);
        }

        #endregion overrides

        #region internal types

        /// <summary>
        /// The only data a deactivation handler receives is the request identifier it must
        /// continue.
        /// </summary>
        public delegate void DeactivatePortDelegate(int requestId);

        #endregion internal types
    }
}
