// Stand-in for CoDIA's base of a service implementation (CoDIA.Services.Implementation.ServiceBase).
using System;

namespace CoDIA.Services.Implementation
{
    [Serializable]
    public abstract class ServiceBase { }
}
