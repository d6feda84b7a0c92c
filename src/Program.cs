/*
 * Reads the unit's host and port from the command line into WiMax's static fields, then runs the
 * main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace YellowFinRemoteManager
{
    static class Program
    {
        /// <summary>
        /// RemoteManager.exe HOST PORT: the unit's address, then the main window.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // With any other argument count, only the usage line is printed and no window opens.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: RemoteManager.exe HOST PORT");
                return;
            }
            WiMax.IP_Address = args[0];
            // UInt16.Parse throws on a port outside 0 to 65535 or one that isn't a number.
            WiMax.TcpPort = UInt16.Parse(args[1]);
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
