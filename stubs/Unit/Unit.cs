// Stand-in for the analyzer unit (a device is not rebuilt). Unit.exe PORT listens on 127.0.0.1
// for the program, prints each command frame it receives as a line of hex bytes, and sends each
// line typed on its standard input (hex bytes, the first the record id) as one record. It answers
// nothing by itself. Every frame is a UInt16 length N (little-endian), then N bytes.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Unit
{
    static class Program
    {
        static void Main(string[] args)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + args[0]);
            NetworkStream stream = listener.AcceptTcpClient().GetStream();
            Console.WriteLine("connected");
            Thread reader = new Thread(() => PrintCommands(stream));
            reader.IsBackground = true;
            reader.Start();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    byte[] record = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(b => Convert.ToByte(b, 16)).ToArray();
                    if (record.Length == 0)
                        continue;
                    stream.Write(BitConverter.GetBytes((ushort)record.Length), 0, 2);
                    stream.Write(record, 0, record.Length);
                }
                catch (FormatException)
                {
                    Console.WriteLine("not a line of hex bytes");
                }
            }
        }

        static void PrintCommands(NetworkStream stream)
        {
            try
            {
                while (true)
                {
                    byte[] frame = ReadExactly(stream, BitConverter.ToUInt16(ReadExactly(stream, 2), 0));
                    Console.WriteLine("> " + BitConverter.ToString(frame).Replace('-', ' '));
                }
            }
            catch (IOException)
            {
                Console.WriteLine("disconnected");
            }
        }

        static byte[] ReadExactly(NetworkStream stream, int n)
        {
            byte[] buffer = new byte[n];
            for (int done = 0; done < n; )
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
