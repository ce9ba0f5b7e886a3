/*
 * Serves function invocation for documentation. A request naming the documentation function with
 * FDTDocumentationParameters is accepted at once with a new handle, and the base class's
 * documentation sequence then starts for the named menu. Data access and subscriptions come from
 * the documentation port. The base class reports back through DocumentNotification and
 * ProgressNotification, which forward to the client under that handle. Cancellation is always
 * refused.
 */
using CoDIA.BasicDataTypes;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Text.xml.TemplateBasedXmlBuilder;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.Documentation.FDTDocumentationService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
  /// <summary>
  /// The function "Print" of a documentation port: writes the FDT documentation of a menu, read
  /// through the port's data access (online or offline), and hands it to the client when done.
  /// </summary>
  public class FDTDocumentationExecution : FDTDocumentation, IFunctionExecutionServer
  {
    private readonly IFunctionExecutionClient _Client;
    private readonly FDTDocumentationPort _DocumentationPort;

    public FDTDocumentationExecution(IFunctionExecutionClient client, FDTDocumentationPort port) : base(port)
    {
      _Client = client;
      _DocumentationPort = port;
    }

    protected override IDataAccessServer DataAccess { get { return _DocumentationPort.DataAccess; } }

    protected override IBaseSubscriptionServer BaseSubscription { get { return _DocumentationPort.BaseSubscription; } }

    protected override bool Check(MenuListItem item) { return item.Validity; }

    public void InvokeFunctionRequest(int requestID, FunctionIdentifier function, FunctionParameters parameters)
    {
      FDTDocumentationParameters documentation = parameters as FDTDocumentationParameters;
      // A different function name, or parameters of any other type, gets an error answer with no
      // handle, and no documentation is started.
      if (function.FunctionName != ModuleInformation.Function || documentation == null)
      {
        _Client.InvokeFunctionResponse(requestID, new CannotExecuteFunctionException("Unknown function " + function.FunctionName), null);
        return;
      }
      FunctionInstanceHandle handle = new FunctionInstanceHandle();
      // The client receives the success answer and the handle before the sequence starts, so any
      // notification sent under this handle refers to one it already holds.
      _Client.InvokeFunctionResponse(requestID, CoDIAException.Success, handle);
      Sequence_GetDocumentation(null, handle, ModuleInformation.Template, new DataObjectReferenceValue(documentation.Menu));
    }

    public void CancelRequest(int requestID, FunctionInstanceHandle handle)
    {
      _Client.CancelResponse(requestID, new CannotExecuteFunctionException("The documentation cannot be cancelled"), handle);
    }

    protected override void DocumentNotification(CoDIAException success, FunctionInstanceHandle handle, XMLDocument document)
    {
      // A null document is passed on as a null text rather than dereferenced, so the client still
      // learns the outcome through the success code.
      _Client.FunctionFinishedNotification(success, handle, new FDTDocumentationResult(document == null ? null : document.ToString()));
    }

    protected override void ProgressNotification(FunctionInstanceHandle handle, uint mul, uint div)
    {
      // Progress is mul/div as a whole percentage with integer division: mul 3 of div 8 gives 300
      // / 8 = 37. A div of 0 reports 0 instead of dividing by zero.
      _Client.ProgressNotification(handle, new LocalizedStringValue(), div == 0 ? 0 : 100 * mul / div);
    }
  }
}
