/*
 * A details-view list with one row per ID, found by its key (the ID's text). NewData finds or
 * creates the row, overwrites its four value columns and stamps the row's Tag with the current
 * time. WatchDog reads that stamp to remove stale rows. A double-click or Enter parses the
 * selected row's key back into a number and raises Return with it.
 */
using System;
using System.Windows.Forms;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// The channel screen's list, on the panel handed to its constructor: one row per base ID
    /// (ID, RSSI, RSRP, RSRQ, CINR). A double-click or Enter on a row raises Return with that
    /// row's ID; WatchDog drops the rows not updated for fall_off_time seconds.
    /// </summary>
    public class GUIList : ListView
    {
        public class ReturnEventArgs : EventArgs
        {
            private UInt16 index;

            public ReturnEventArgs(UInt16 index)
            {
                this.index = index;
            }

            public UInt16 Index
            {
                get { return index; }
            }
        }

        public delegate void ReturnEventHandler(object sender, ReturnEventArgs e);
        public event ReturnEventHandler Return;

        public GUIList(Control parent)
        {
            Parent = parent;
            View = View.Details;
            FullRowSelect = true;
            MultiSelect = false;
            HideSelection = false;
            foreach (string title in new string[] { "ID", "RSSI (dBm)", "RSRP (dBm)", "RSRQ (dB)", "CINR (dB)" })
                Columns.Add(title, 80);
        }

        public void NewData(LteData data)
        {
            string id = data.ID.ToString();
            // The string indexer looks a row up by its Name and returns null when none matches.
            // Because Items.Add below sets Name to the ID, repeated data for one ID always updates
            // the same row.
            ListViewItem row = Items[id];
            if (row == null)
            {
                row = Items.Add(id, id, -1);
                // Creates the four value sub-items up front so that indices 1 to 4 exist before
                // they are written.
                row.SubItems.AddRange(new string[] { "", "", "", "" });
            }
            double[] values = { data.RSSI, data.RSRP, data.RSRQ, data.CINR };
            for (int i = 0; i < values.Length; i++)
                row.SubItems[i + 1].Text = values[i].ToString("F02");
            // WatchDog casts Tag to DateTime, so every row must have this stamp.
            row.Tag = DateTime.Now;
        }

        public void WatchDog(int fall_off_time)
        {
            // Walking backwards means RemoveAt never shifts a row that has not been checked yet.
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                if ((DateTime.Now - (DateTime)Items[i].Tag).TotalSeconds > fall_off_time)
                    Items.RemoveAt(i);
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            Choose();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.KeyCode == Keys.Return)
                Choose();
        }

        private void Choose()
        {
            // Name holds the ID text set in NewData, so the parse returns the same ID. Nothing is
            // raised when no row is selected or nobody subscribes.
            if (SelectedItems.Count > 0 && Return != null)
                Return(this, new ReturnEventArgs(UInt16.Parse(SelectedItems[0].Name)));
        }
    }
}
