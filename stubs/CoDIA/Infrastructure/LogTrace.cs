// Stand-in for CoDIA's method trace (CoDIA.Infrastructure.Logging.LogTrace): logs entering a method at trace level.
using System.Diagnostics;

namespace CoDIA.Infrastructure.Logging
{
    public static class LogTrace
    {
        public static class Method
        {
            public static void Enter(object source)
            {
                Log.Trace(source, "Entering " + new StackFrame(1).GetMethod().Name);
            }
        }
    }
}
