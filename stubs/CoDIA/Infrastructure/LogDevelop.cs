// Stand-in for CoDIA's developer log (CoDIA.Infrastructure.Logging.LogDevelop): reports a code path that is
// not implemented; "Fail" logs an error, "Pass" a notice, and the caller goes on.
namespace CoDIA.Infrastructure.Logging
{
    public static class LogDevelop
    {
        public static void NotImplementedFail(string message)
        {
            NotImplementedFail(null, message);
        }

        public static void NotImplementedFail(object source, string message)
        {
            Log.Error(source, "Not implemented: " + message);
        }

        public static void NotImplementedPass(object source, string message)
        {
            Log.Notice(source, "Not implemented: " + message);
        }
    }
}
