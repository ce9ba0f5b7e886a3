// Part of the CoDIA service clients' stand-in: how a notification (a function's progress and end, a
// subscription's publication nobody listens to yet) reaches a client. On a user interface's thread it arrives through the
// thread's message loop, after the call that caused it has returned (as the answer to the request that
// caused it has by then); elsewhere at once.
using System;
using System.Threading;
using System.Windows.Forms;

namespace CoDIA.Services
{
    internal static class ClientNotification
    {
        internal static void Deliver(Action notification)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            if (context is WindowsFormsSynchronizationContext) context.Post(delegate { notification(); }, null);
            else notification();
        }
    }
}
