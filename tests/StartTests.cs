/*
 * Starts the main window against a Loopback unit and follows one session: the handshake commands
 * it sends, a firmware reply and an LTE record it handles, a base chosen on the channel list, and
 * the command and disconnect that follow when the window closes.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace YellowFinRemoteManager.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowSendsTheHandshakeAndRoutesAnLteRecord()
        {
            Loopback.ClearSettings();
            using (Loopback unit = new Loopback())
            {
                // Pointing WiMax at the listener lets the window connect when it is shown, and
                // Accept then takes that connection.
                WiMax.IP_Address = "127.0.0.1";
                WiMax.TcpPort = (ushort)unit.Port;
                WiMax.FrequencyListUpdated = false;
                WiMax.Closing = false;
                SingleParms.Flags = 0;
                MainForm window = new MainForm();
                window.Show();
                unit.Accept();
                Assert.Equal(new byte[] { WiMax.cmdGetFirmwareVersion }, unit.ReadFrame());
                Assert.Equal(new byte[] { WiMax.cmdGetSerialNumber }, unit.ReadFrame());
                Assert.Equal(new byte[] { WiMax.cmdGetBandData }, unit.ReadFrame());
                Assert.Equal(new byte[] { WiMax.cmdSetGPSPower, 1 }, unit.ReadFrame());
                // The last handshake frame is a one-entry list, step 0xC288 = 49800, which is 2490
                // MHz.
                Assert.Equal(new byte[] { WiMax.cmdSetWiFrequency, 1, 0x88, 0xC2, 0, 0 }, unit.ReadFrame());

                // The first byte of each record is its id; the window title is expected to show
                // this version text.
                unit.SendRecord(Encoding.ASCII.GetBytes("\u0001V3.01\0"));
                unit.SendRecord(new byte[] { WiMax.rspLteData }.Concat(Screens.LteRecord(201, -70, 0)).ToArray());
                GUIList list = Screens.Find<GUIList>(window);
                // Waits up to 500 × 10 ms, pumping window messages with DoEvents, until the LTE
                // record reaches the channel list.
                for (int wait = 0; wait < 500 && list.Items.Count == 0; wait++)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.Equal("201", list.Items[0].Text);
                Assert.Contains("V3.01", window.Text);

                // Choosing base 201 sends its id in a single-parameter command and shows the base
                // screen.
                Screens.Choose(list, 0);
                Assert.Equal(new byte[] { WiMax.cmdSetSingleParms, 201, 0 }, unit.ReadFrame());
                Assert.True(Screens.Find<LteBase>(window).Visible);

                // Closing turns GPS power off, the reverse of the handshake's turning it on, and
                // then closes the connection.
                window.Close();
                Assert.Equal(new byte[] { WiMax.cmdSetGPSPower, 0 }, unit.ReadFrame());
                Assert.True(unit.Closed());
            }
        }
    }
}
