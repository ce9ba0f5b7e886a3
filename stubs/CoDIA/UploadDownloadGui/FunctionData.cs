// Stand-in for CoDIA: the data of the function instance a port runs for (a user interface opened by the frame).
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

namespace CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules
{
    public class FunctionData
    {
        public FunctionData(FunctionInstanceHandle functionInstanceHandle)
        {
            FunctionInstanceHandle = functionInstanceHandle;
        }

        public FunctionInstanceHandle FunctionInstanceHandle { get; private set; }
    }
}
