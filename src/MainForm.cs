/*
 * Builds the channel and base screens, both filling the window with only one visible at a time.
 * OnLoad connects and sends the opening requests. Records arrive on the Portal's reading thread
 * and are passed to the UI thread with BeginInvoke, where WiMax processes them before the screens
 * get LTE data. A 5 s timer removes stale channel rows and asks for the battery level. Closing the
 * window turns GPS power off and closes the port.
 */
using System;
using System.Drawing;
using System.Net.Sockets;
using System.Windows.Forms;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// The main window: connects to the unit, sends the handshake and routes the unit's records.
    /// It shows the channel screen, or the base screen for the base chosen there.
    /// </summary>
    public class MainForm : Form
    {
        private LteChannel channel;
        private LteBase lteBase;
        private Portal portal = null;
        private Timer poll = new Timer();
        /// <summary>
        /// -1 matches no LTE ID, so the base screen gets no data until a base is chosen.
        /// </summary>
        private int chosenID = -1;

        public MainForm()
        {
            Text = "RemoteManager";
            ClientSize = new Size(900, 560);

            channel = new LteChannel(this);
            channel.Dock = DockStyle.Fill;
            channel.Action += new LteChannel.ActionEventHandler(channel_Action);

            lteBase = new LteBase(this);
            lteBase.Dock = DockStyle.Fill;
            // Only the Visible flags decide which screen shows.
            lteBase.Visible = false;
            lteBase.Action += new LteBase.ActionEventHandler(lteBase_Action);

            poll.Interval = 5000;
            poll.Tick += new EventHandler(poll_Tick);
            poll.Start();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Portal p = new Portal();
            p.Record += new Portal.RecordEventHandler(portal_Record);
            try
            {
                p.Connect(WiMax.IP_Address, WiMax.TcpPort);
            }
            catch (SocketException ex)
            {
                MessageBox.Show("The unit at " + WiMax.IP_Address + ":" + WiMax.TcpPort + " can't be reached (" +
                    ex.Message + "). The program runs unconnected.");
                // Returning here leaves portal null, which poll_Tick and OnFormClosing check
                // before using the connection.
                return;
            }
            // portal is set only after Connect succeeds, so a failed connection sends nothing.
            portal = p;
            WiMax.SetPortalReference(ref portal);
            WiMax.GetFirmwareVersion();
            WiMax.GetSerialNumber(ref portal);
            WiMax.GetBandData(ref portal);
            WiMax.SetGPSPower(1, ref portal);
            // The first send of a session loads the saved scan list.
            WiMax.SendFrequencyList();
        }

        private void portal_Record(int id, byte[] data, uint bytes)
        {
            // Record is raised on a background thread, and controls may only be touched on the UI
            // thread. BeginInvoke queues the work there without blocking the reader.
            BeginInvoke(new Portal.RecordEventHandler(ProcessRecord), id, data, bytes);
        }

        private void ProcessRecord(int id, byte[] data, uint bytes)
        {
            WiMax.ProcessRecord(id, data, bytes);
            if (id == WiMax.rspLteData)
            {
                channel.NewData(WiMax.LtData);
                // The base screen only receives records for the chosen ID, and only while it is
                // shown.
                if (lteBase.Visible && WiMax.LtData.ID == chosenID)
                    lteBase.NewData(WiMax.LtData);
            }
            Text = "RemoteManager - firmware " + WiMax.FirmwareVersion + ", serial " + WiMax.SerialNumber;
        }

        private void channel_Action(object sender, LteChannel.ActionEventArgs e)
        {
            // Action 2 chooses a base, with Value as its ID. Action 1 opens the scan list editor.
            // Other values are ignored.
            if (e.Action == 2)
            {
                chosenID = e.Value;
                WiMax.QueueIndex(e.Value);
                WiMax.SendSingleParameters();
                channel.Visible = false;
                lteBase.Visible = true;
                lteBase.Engage();
            }
            else if (e.Action == 1)
                EditScanList();
        }

        private void lteBase_Action(object sender, LteBase.ActionEventArgs e)
        {
            // Every base-screen action returns to the channel screen. The base screen is
            // disengaged before it is hidden.
            lteBase.Disengage();
            lteBase.Visible = false;
            channel.Visible = true;
            if (e.Action == 1)
                EditScanList();
        }

        private void EditScanList()
        {
            using (FrequencyList editor = new FrequencyList())
                editor.ShowDialog(this);
        }

        private void poll_Tick(object sender, EventArgs e)
        {
            // Runs every 5 s with a 10 s limit, so a silent row can stay on screen for up to about
            // 15 s.
            channel.WatchDog(10);
            if (portal != null && !WiMax.Closing)
                WiMax.GetBatteryLevel();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The timer is stopped first so that no battery request fires while the connection
            // shuts down.
            poll.Stop();
            if (portal != null)
            {
                WiMax.SetGPSPower(0, ref portal);
                WiMax.Port.Close();
            }
            base.OnFormClosing(e);
        }
    }
}
