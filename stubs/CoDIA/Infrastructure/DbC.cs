// Stand-in for CoDIA's design-by-contract helpers (CoDIA.Infrastructure.DesignByContract): a failed
// precondition, postcondition or assertion throws, as the callers' doc comments say.
using System;
using CoDIA.Infrastructure.DesignByContractExceptions;

namespace CoDIA.Infrastructure.DesignByContractExceptions
{
    public class DesignByContractException : Exception
    {
        public DesignByContractException(string message, Exception inner) : base(message, inner) { }
    }

    public class PreconditionException : DesignByContractException
    {
        public PreconditionException(string message) : base(message, null) { }
    }
}

namespace CoDIA.Infrastructure.DesignByContract
{
    public static class DbC
    {
        public static void Require(object source, bool condition) { Require(source, condition, "Precondition failed."); }

        public static void Require(object source, bool condition, string message, params object[] details)
        {
            if (!condition) throw new PreconditionException(Describe(source, message, details));
        }

        public static void RequireParameterNotNull(object parameter) { RequireParameterNotNull(null, parameter); }

        public static void RequireParameterNotNull(object source, object parameter, params object[] details)
        {
            Require(source, parameter != null, "A parameter must not be null.", details);
        }

        public static void RequireMemberNotNull(object source, object member, params object[] details)
        {
            Require(source, member != null, "A member must not be null.", details);
        }

        public static void RequireNotDisposed(object source, bool isDisposed)
        {
            Require(source, !isDisposed, "The object is disposed.");
        }

        public static void Ensure(object source, bool condition, string message, params object[] details)
        {
            if (!condition) Fail(source, "Postcondition failed: " + message, details);
        }

        public static void Assert(object source, bool condition) { Assert(source, condition, "Assertion failed."); }

        public static void Assert(object source, bool condition, string message, params object[] details)
        {
            if (!condition) Fail(source, message, details);
        }

        public static void Fail(object source, string message, params object[] details)
        {
            Exception inner = details != null && details.Length > 0 ? details[0] as Exception : null;
            throw new DesignByContractException(Describe(source, message, details), inner);
        }

        private static string Describe(object source, string message, object[] details)
        {
            string text = (source is string || source == null ? (string)source : source.GetType().FullName) + ": " + message;
            if (details != null)
            {
                foreach (object detail in details) text += " [" + detail + "]";
            }
            return text;
        }
    }
}
