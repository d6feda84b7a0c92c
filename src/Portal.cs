using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// The program's TCP link to the unit. Every message is a frame: UInt16 length N
    /// (little-endian), then N bytes. To the unit the N bytes are a packet as WiMax writes it
    /// (byte 0 is the command); from the unit byte 0 is the record id and the other N - 1 bytes
    /// its data, raised as Record from the reading thread.
    /// </summary>
    public class Portal
    {
        public delegate void RecordEventHandler(int id, byte[] data, uint bytes);
        public event RecordEventHandler Record;

        private TcpClient client;
        private NetworkStream stream;
        private bool closed = false;

        /// <summary>
        /// Connects to the unit and starts reading its records; throws SocketException when the
        /// unit can't be reached.
        /// </summary>
        public void Connect(string host, int port)
        {
            client = new TcpClient(host, port);
            stream = client.GetStream();
            Thread reader = new Thread(Read);
            reader.IsBackground = true;
            reader.Start();
        }

        /// <summary>
        /// Sends the first n bytes of packet as one frame. A write after Close does nothing.
        /// </summary>
        public void Write(byte[] packet, long n)
        {
            lock (this)
            {
                if (closed || stream == null)
                    return;
                byte[] frame = new byte[n + 2];
                Toolbox.ToBytes((ushort)n, ref frame, 0);
                Array.Copy(packet, 0, frame, 2, n);
                stream.Write(frame, 0, frame.Length);
            }
        }

        public void Close()
        {
            lock (this)
            {
                closed = true;
                if (client != null)
                    client.Close();
            }
        }

        private void Read()
        {
            try
            {
                while (true)
                {
                    byte[] frame = ReadExactly(stream, BitConverter.ToUInt16(ReadExactly(stream, 2), 0));
                    if (frame.Length == 0)
                        continue;
                    byte[] data = new byte[frame.Length - 1];
                    Array.Copy(frame, 1, data, 0, data.Length);
                    if (Record != null)
                        Record(frame[0], data, (uint)data.Length);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Reads n bytes; throws EndOfStreamException when the other end has closed.
        /// </summary>
        internal static byte[] ReadExactly(Stream stream, int n)
        {
            byte[] buffer = new byte[n];
            int done = 0;
            while (done < n)
            {
                int got = stream.Read(buffer, done, n - done);
                if (got == 0)
                    throw new EndOfStreamException();
                done += got;
            }
            return buffer;
        }
    }
}
