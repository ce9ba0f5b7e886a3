// Stand-in for CoDIA's FDT documentation service contract (CoDIA.Services.Application.Documentation.
// FDTDocumentationService): the parameters of the documentation function (the menu to document) and
// its result (the FDT documentation, an XML string), handed through the function-execution service.
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

namespace CoDIA.Services.Application.Documentation.FDTDocumentationService
{
    public class FDTDocumentationParameters : FunctionParameters
    {
        public FDTDocumentationParameters(string menu) { Menu = menu; }

        public string Menu { get; private set; }
    }

    public class FDTDocumentationResult : FunctionResult
    {
        public FDTDocumentationResult(string document) { Document = document; }

        public string Document { get; private set; }
    }
}
