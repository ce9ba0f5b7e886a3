// Stand-in for CoDIA's sequence dispatcher (CoDIA.Infrastructure.AsynchronousExecution.CoRoutine) and
// the sequence attributes. Sequences run on the caller's thread; a sequence that waits is re-entered
// through its saved position when its answer arrives (CoRoutine.ContinueSequence, or its child
// finishing). Resumptions that arrive while a sequence runs are queued and run once it returns, so
// they never nest.
using System;
using System.Collections.Generic;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;

namespace CoDIA.Infrastructure.AsynchronousExecution
{
    public enum SequenceSynchronizationType { SynchronousExecution, RequestInBackground, BySuspension, RequestResponse, Detached, Unspecified }

    [AttributeUsage(AttributeTargets.Method)]
    public class SynchronousExecutionAllowedAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class SequenceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class SequenceImplementationAttribute : Attribute { }


    public static class CoRoutine
    {
        public const int UndefinedRequestIdentifier = -1;

        /// <summary>What the dispatcher holds: the request identifiers of the waiting sequences.</summary>
        public static class Diagnostic
        {
            public static string GetSequenceStacks(out int count)
            {
                lock (_Lock)
                {
                    count = _Contexts.Count;
                    return "Waiting sequences (request identifiers): " + string.Join(", ", _Contexts.Keys);
                }
            }
        }

        private static readonly object _Lock = new object();
        private static readonly Dictionary<int, SequenceContext> _Contexts = new Dictionary<int, SequenceContext>();
        private static readonly Queue<SequenceContext> _Resumptions = new Queue<SequenceContext>();
        private static int _Depth;

        /// <summary>Runs the context's sequence function from position 0 with the given parameters.</summary>
        public static void ExecuteSequence(SequenceContext context, params object[] sequenceParameters)
        {
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext");
            context.SequenceParameters = sequenceParameters ?? new object[0];
            context.ExecutionPosition = 0;
            context._Started = true;
            Run(context, true);
        }

        /// <summary>
        /// A server's (or a port's) answer to the request <paramref name="requestIdentifier"/>: nothing
        /// (success), a response object, or a response code followed by its parameters.
        /// </summary>
        public static void ContinueSequence(int requestIdentifier, params object[] response)
        {
            SequenceContext context;
            lock (_Lock)
            {
                _Contexts.TryGetValue(requestIdentifier, out context);
            }
            if (context == null)
            {
                Log.Debug(typeof(CoRoutine), "No sequence waits for request " + requestIdentifier);
                return;
            }
            context.Deliver(ToResult(response));
        }

        internal static AsyncResult ToResult(object[] response)
        {
            if (response == null || response.Length == 0) return new AsyncResult();
            if (response.Length == 1 && response[0] is AsyncResult) return (AsyncResult)response[0];
            object[] rest = new object[response.Length - 1];
            Array.Copy(response, 1, rest, 0, rest.Length);
            if (response[0] is CoDIAException) return new AsyncResult((CoDIAException)response[0], rest);
            if (response[0] is Exception) return new AsyncResult(new CoDIAException(((Exception)response[0]).Message, (Exception)response[0]), rest);
            if (response[0] == null && response.Length > 1) return new AsyncResult(CoDIAException.Success, rest);
            return new AsyncResult(CoDIAException.Success, response);
        }

        /// <summary>
        /// Runs the work after the sequences now running have yielded (at once when none runs):
        /// how a stand-in server sends a notification that must come after its response.
        /// </summary>
        internal static void Post(SequenceFunction work)
        {
            SequenceContext context = new SequenceContext();
            context.ContextInformation.SequenceFunction = work;
            context._Started = true;
            Resume(context);
        }

        internal static void Register(SequenceContext context)
        {
            lock (_Lock)
            {
                _Contexts[context.RequestIdentifier] = context;
            }
        }

        /// <summary>A context that will not run again (its result was taken over).</summary>
        internal static void Forget(SequenceContext context)
        {
            context._Disposed = true;
            lock (_Lock)
            {
                _Contexts.Remove(context.RequestIdentifier);
            }
        }

        internal static void Resume(SequenceContext context)
        {
            lock (_Lock)
            {
                _Resumptions.Enqueue(context);
                if (_Depth > 0) return;
            }
            Drain();
        }

        private static void Run(SequenceContext context, bool throwErrors)
        {
            lock (_Lock) { _Depth++; }
            try
            {
                context.ContextInformation.SequenceFunction(context);
            }
            catch (Exception e)
            {
                if (throwErrors)
                {
                    context._Suspended = false;
                    Finish(context, new AsyncResult(new CoDIAException(e.Message, e)));
                    throw;
                }
                Log.Error(typeof(CoRoutine), "Sequence failed: " + e);
                context._Suspended = false;
                context.SetSequenceResult(new CoDIAException(e.Message, e));
            }
            finally
            {
                lock (_Lock) { _Depth--; }
            }
            if (!context._Suspended && !context.IsDisposed())
            {
                Finish(context, context.FinalResult);
            }
            if (throwErrors) Drain();
        }

        private static void Finish(SequenceContext context, AsyncResult result)
        {
            context.ExecutionResult = new ExecutionResult(result);
            context._Disposed = true;
            lock (_Lock)
            {
                _Contexts.Remove(context.RequestIdentifier);
            }
            if (context.Parent != null && !context.Parent.IsDisposed())
            {
                context.Parent.Deliver(result);
            }
        }

        private static void Drain()
        {
            while (true)
            {
                SequenceContext next;
                lock (_Lock)
                {
                    if (_Depth > 0 || _Resumptions.Count == 0) return;
                    next = _Resumptions.Dequeue();
                }
                if (next.ContextInformation.SequenceFunction == null)
                {
                    Finish(next, next.ExecutionResult.Result);
                    continue;
                }
                Run(next, false);
            }
        }
    }
}

namespace CoDIA.Infrastructure.AsynchronousExecution.Implementation
{
    [AttributeUsage(AttributeTargets.Method)]
    public class SequenceImplementationFoundAttribute : Attribute
    {
        public SequenceImplementationFoundAttribute() { }
        public SequenceImplementationFoundAttribute(SequenceSynchronizationType synchronizationType) { }
    }
}
