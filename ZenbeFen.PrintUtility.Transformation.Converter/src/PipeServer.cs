/*
 * Sends a text over a named pipe on a background thread and lets the caller stop that transfer
 * later by pipe name. WriteToPipe starts a thread that runs a Packet's Send and records both in a
 * shared list. Close stops and closes every entry whose thread has that name.
 */
using System;
using System.Threading;
using System.Collections;
using CoDIA.Infrastructure.Remoting.Channels.InteropChannel;
using System.Text;

    namespace ZenbeFen.PrintUtility.Transformation.Converter
    {
        public class PipeServer
        {
            /// <summary>
            /// Thread and packet sit in adjacent slots, thread first, which Close relies on when
            /// stepping by two; the thread's name is the pipe name.
            /// </summary>
            static ArrayList              _Threads_Packets = new ArrayList();

            public static void WriteToPipe(string pipeName, string text)
            {
                Packet  p = new Packet(pipeName, text);
                Thread  t = new Thread(p.Send);
                t.Name    = pipeName;
                // Both are added under one lock so no caller sees a thread without its packet.
                lock (_Threads_Packets)
                {
                    _Threads_Packets.Add(t);
                    _Threads_Packets.Add(p);
                }

                t.Start();
            }

            public static void Close(string  pipeName)
            {
                ArrayList     removePackets = new ArrayList();
                lock (_Threads_Packets)
                {
                for (int   i=0;i<_Threads_Packets.Count;i+=2)
                {
                    Thread  currentThread = _Threads_Packets[i] as Thread;
                    Packet  currentPacket = _Threads_Packets[i + 1] as Packet;
                    if (currentThread.Name == pipeName)
                    {
                        removePackets.Add(currentThread);
                        removePackets.Add(currentPacket);

                        if (currentThread.IsAlive) { currentThread.Abort(); }
                        currentPacket.Close();
                    }
                }
                // Removal waits until after the loop, since removing inside it would shift the
                // pairs being indexed.
                foreach (object  o in removePackets)
                {
                    _Threads_Packets.Remove(o);
                }
                }

            }


            private class Packet
            {
                private readonly string _PipeName;
                private readonly string _Text;

                /// <summary>
                /// Set by Send on the worker thread; stays null if Close runs before Send creates
                /// it.
                /// </summary>
                TransportServiceProvider  _Pipe = null;

                public Packet(string pipeName, string text)
                {
                    _PipeName = pipeName;
                    _Text = text;
                }

                public void Send()
                {
                    _Pipe = new TransportServiceProvider(_PipeName);
                    byte[] utf8EncodedArray = Encoding.UTF8.GetBytes(_Text);
                    // The 4-byte length prefix uses the machine's byte order; "héllo" is 6 UTF-8
                    // bytes, so 4 length bytes then 6 text bytes are sent.
                    byte[] lengthArray = BitConverter.GetBytes(utf8EncodedArray.Length);
                    _Pipe.send(lengthArray, 0, lengthArray.Length);
                    _Pipe.send(utf8EncodedArray, 0, utf8EncodedArray.Length);
                }

                public void Close()
                {
                    if (_Pipe != null) _Pipe.close();
                }
            }

        }
    }
