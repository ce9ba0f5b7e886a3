// Stand-in for CoDIA's interop channel transport (CoDIA.Infrastructure.Remoting.Channels.InteropChannel):
// the server end of a named pipe. The constructor waits until a client connects.
using System.IO.Pipes;

namespace CoDIA.Infrastructure.Remoting.Channels.InteropChannel
{
    public class TransportServiceProvider
    {
        private readonly NamedPipeServerStream _Pipe;

        public TransportServiceProvider(string pipeName)
        {
            _Pipe = new NamedPipeServerStream(pipeName, PipeDirection.Out, 1);
            _Pipe.WaitForConnection();
        }

        public void send(byte[] buffer, int offset, int count)
        {
            _Pipe.Write(buffer, offset, count);
            _Pipe.Flush();
        }

        public void close()
        {
            _Pipe.Dispose();
        }
    }
}
