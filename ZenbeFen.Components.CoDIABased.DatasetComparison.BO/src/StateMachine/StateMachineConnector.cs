/*
 * Owns one initialization state machine and one print state machine and routes work to them. The
 * constructor creates both, passing each a back-reference to this connector and the shared print
 * catalog manager; only the print machine also gets the resource manager. SetPrintData tells the
 * initialization machine only whether data exists and hands the data itself to the print machine.
 * SendSignalToStateMachine wraps a signal in a SignalContainer and dispatches it to the machine
 * chosen by StateMachineType.
 */
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Managers;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.StateMachineSignals;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.InitializationStateMachine;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.PrintStateMachine;
using CoDIA.Infrastructure.Localization;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine
{
  internal enum StateMachineType
  {
    InitializationStateMachine,
    PrintStateMachine
  }

  public class StateMachineConnector
  {
    private InitializationStateMachine.InitializationStateMachine _InitializationStateMachine;
    private PrintStateMachine.PrintStateMachine _PrintStateMachine;

    internal StateMachineConnector(PrintCatalogManager printCatalogManager, IResourceManager resourceManager)
    {
      _InitializationStateMachine = new InitializationStateMachine.InitializationStateMachine(this, printCatalogManager);
      _PrintStateMachine = new PrintStateMachine.PrintStateMachine(this, printCatalogManager, resourceManager);
    }

    internal void SetPrintData(ComparisonTreeContainer printData, bool showOnlyDifferences)
    {
      // A null container still reaches the print machine, so both machines are updated on every
      // call, with or without data.
      bool printDataAvailable = printData != null;
      _InitializationStateMachine.SetPrintAvailability(printDataAvailable);
      _PrintStateMachine.SetPrintData(printData, showOnlyDifferences);
    }

    internal void SendSignalToStateMachine(StateMachineType stateMachine, int signalIdentifier, object sender, SignalBase signal, params object[] args)
    {
      // Unlike the SignalContainer constructor, this path also rejects a null sender.
      DbC.RequireParameterNotNull(this, sender);
      DbC.RequireParameterNotNull(this, signal);

      SignalContainer signalContainer = new SignalContainer(signalIdentifier, sender, signal, args);

      switch (stateMachine)
      {
        case StateMachineType.InitializationStateMachine:
          {
            _InitializationStateMachine.SendAndExecuteSignal(signalContainer);
            break;
          }
        case StateMachineType.PrintStateMachine:
          {
            _PrintStateMachine.SendAndExecuteSignal(signalContainer);
            break;
          }
        default:
          {
            // Reached only for a value outside the two declared members, for example
            // (StateMachineType)2.
            DbC.Fail(this, "Unknown state machine type found.");
            break;
          }
      }
    }

  }
}
