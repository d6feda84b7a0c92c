using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

// WiMax's state is static, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace YellowFinRemoteManager.Tests
{
    /// <summary>
    /// The unit's end of a Portal: a listener on 127.0.0.1 that reads the program's frames and
    /// sends records, per the wire in Portal.
    /// </summary>
    class Loopback : IDisposable
    {
        private TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private TcpClient unit;
        private NetworkStream stream;

        public Loopback()
        {
            listener.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        /// <summary>
        /// Connects a Portal to this listener and hands it to WiMax.
        /// </summary>
        public Portal Connect()
        {
            Portal portal = new Portal();
            portal.Connect("127.0.0.1", Port);
            WiMax.SetPortalReference(ref portal);
            Accept();
            return portal;
        }

        public void Accept()
        {
            unit = listener.AcceptTcpClient();
            unit.ReceiveTimeout = 10000;
            stream = unit.GetStream();
        }

        public byte[] ReadFrame()
        {
            return Portal.ReadExactly(stream, BitConverter.ToUInt16(Portal.ReadExactly(stream, 2), 0));
        }

        public void SendRecord(params byte[] record)
        {
            stream.Write(BitConverter.GetBytes((ushort)record.Length), 0, 2);
            stream.Write(record, 0, record.Length);
        }

        /// <summary>
        /// True when the program has closed its end.
        /// </summary>
        public bool Closed()
        {
            return stream.Read(new byte[1], 0, 1) == 0;
        }

        public void Dispose()
        {
            if (unit != null)
                unit.Close();
            listener.Stop();
            WiMax.Port = null;
        }

        /// <summary>
        /// Deletes the saved settings, so Restore.Open fails as on a first start.
        /// </summary>
        public static void ClearSettings()
        {
            Registry.CurrentUser.DeleteSubKeyTree(Save.KEY, false);
        }

        /// <summary>
        /// Runs action, closing each message box it opens.
        /// </summary>
        public static void DismissingMessages(Action action)
        {
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    if (form.Modal)
                        form.Close();
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
        }
    }

    /// <summary>
    /// Finds the screens' controls, by name or as the first of a type.
    /// </summary>
    static class Screens
    {
        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// An LTE data record's data: base id, RSSI in dBm, RSRP, RSRQ and CINR, flags, then the
        /// multipath and spectrum words the flags announce.
        /// </summary>
        public static byte[] LteRecord(byte id, short rssi, byte flags, params short[] words)
        {
            short[] values = { rssi, (short)(rssi - 20), -10, 12 };
            return new byte[] { id }.Concat(values.SelectMany(v => BitConverter.GetBytes((short)(16 * v))))
                .Concat(new byte[] { flags }).Concat(words.SelectMany(w => BitConverter.GetBytes(w))).ToArray();
        }

        public static LteData Base(byte id, short rssi, byte flags, params short[] words)
        {
            byte[] record = LteRecord(id, rssi, flags, words);
            LteData data = new LteData();
            data.Load(record, (uint)record.Length);
            return data;
        }

        /// <summary>
        /// Chooses a row of the channel screen's list as a double-click on it does.
        /// </summary>
        public static void Choose(GUIList list, int row)
        {
            list.Items[row].Selected = true;
            typeof(GUIList).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(list, new object[] { EventArgs.Empty });
        }

        public static T Find<T>(Control root) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
