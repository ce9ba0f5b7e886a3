using CoDIA.Infrastructure.Exceptions;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService
{
  /// <summary>
  /// The documentation walk stops: the device no longer answers (disconnected).
  /// </summary>
  public class AbortProcessingException : CoDIAException
  {
    public AbortProcessingException() : base("Processing aborted") { }
  }
}
