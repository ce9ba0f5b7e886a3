using CoDIA.Services.Application.DataAccess.DataSynchronizationService;

namespace CoDIA.Services.Application.DataAccess.DataAccessService.Proxy
{
  /// <summary>
  /// Provides the data synchronization service used by the synchronization proxy.
  /// </summary>
  public interface IDataSynchronizationProvider
  {
    /// <summary>
    /// Read by DataAccessSynchronizationProxy; FDTParameterPort returns null until its required
    /// service is resolved.
    /// </summary>
    IDataSynchronizationServer Synchronization { get; }
  }
}
