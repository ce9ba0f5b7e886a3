// Stand-in for the CoDIA module builder's interfaces (CoDIA.Frameworks.DeviceApplicationModules.
// DeviceApplicationModuleBuilder.Interfaces): a module's configuration attributes and its part in the
// application server's state machine (activate, deactivate, release ports: a request the module
// answers, at once or later, with the matching response).
using System;
using CoDIA.Infrastructure.Exceptions;

namespace CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces
{
    public delegate void StateChangeRequestDelegate(int requestId);

    public interface IModuleConfigAccess
    {
        string GetConfigAttribute(string key);

        int GetInt32ConfigAttribute(string key);

        bool GetBooleanConfigAttribute(string key);
    }

    public class StatemachineContribution
    {
        public event StateChangeRequestDelegate ModuleActivateRequest;

        public event StateChangeRequestDelegate ModuleDeactivateRequest;

        public event StateChangeRequestDelegate ModuleReleasePortsRequest;

        /// <summary>Raised by the responses; the application server listens.</summary>
        internal event Action<string, int, CoDIAException> Responded;

        public void ModuleActivateResponse(int requestId, CoDIAException result) { Respond("Activate", requestId, result); }

        public void ModuleDeactivateResponse(int requestId, CoDIAException result) { Respond("Deactivate", requestId, result); }

        public void ModuleReleasePortsResponse(int requestId, CoDIAException result) { Respond("ReleasePorts", requestId, result); }

        private void Respond(string step, int requestId, CoDIAException result)
        {
            if (Responded != null) Responded(step, requestId, result);
        }

        /// <summary>Sends the request; false when the module takes no part in this step.</summary>
        internal bool Request(string step, int requestId)
        {
            StateChangeRequestDelegate handler = step == "Activate" ? ModuleActivateRequest
                : step == "Deactivate" ? ModuleDeactivateRequest : ModuleReleasePortsRequest;
            if (handler == null) return false;
            handler(requestId);
            return true;
        }
    }
}
