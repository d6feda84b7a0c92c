/*
 * A view of one channel, built from a GUIList in the top panel, a return button, and a BarChart in
 * the lower panel, which together show incoming LteData. NewData passes each record to both
 * children and repaints them, and WatchDog forwards the fall-off time to both. User actions leave
 * through the Action event as a pair of numbers: code 1 with value 0 for the return button, and
 * code 2 with the list index when the GUIList raises Return. Resizing the control re-stacks the
 * three parts, and each panel's resize handler stretches its child to fill it.
 */
using System;
using System.Windows.Forms;

namespace YellowFinRemoteManager
{
    public class LteChannel : UserControl
    {
        private System.ComponentModel.IContainer components;
        private Panel pnlWCTop;
        private Panel pnlWC;
        private Button btnReturnToScan;

        private GUIList gl;
        private BarChart bc;
        private Grid mpath, spec;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlWCTop = new System.Windows.Forms.Panel();
            this.pnlWC = new System.Windows.Forms.Panel();
            this.btnReturnToScan = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pnlWCTop
            // 
            this.pnlWCTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.pnlWCTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlWCTop.Location = new System.Drawing.Point(0, 0);
            this.pnlWCTop.Name = "pnlWCTop";
            this.pnlWCTop.Size = new System.Drawing.Size(418, 100);
            this.pnlWCTop.TabIndex = 0;
            this.pnlWCTop.Resize += new System.EventHandler(this.pnlWCTop_Resize);
            // 
            // pnlWC
            // 
            this.pnlWC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.pnlWC.Location = new System.Drawing.Point(0, 129);
            this.pnlWC.Name = "pnlWC";
            this.pnlWC.Size = new System.Drawing.Size(418, 225);
            this.pnlWC.TabIndex = 1;
            this.pnlWC.Resize += new System.EventHandler(this.pnlWC_Resize);
            // 
            // btnReturnToScan
            // 
            this.btnReturnToScan.BackColor = System.Drawing.Color.White;
            this.btnReturnToScan.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnReturnToScan.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnReturnToScan.Location = new System.Drawing.Point(0, 100);
            this.btnReturnToScan.Name = "btnReturnToScan";
            this.btnReturnToScan.Size = new System.Drawing.Size(418, 23);
            this.btnReturnToScan.TabIndex = 2;
            this.btnReturnToScan.Text = "RETURN TO SCAN LIST";
            this.btnReturnToScan.UseVisualStyleBackColor = false;
            this.btnReturnToScan.Click += new System.EventHandler(this.btnReturnToScan_Click);
            // 
            // LteChannel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnReturnToScan);
            this.Controls.Add(this.pnlWC);
            this.Controls.Add(this.pnlWCTop);
            this.Name = "LteChannel";
            this.Size = new System.Drawing.Size(418, 354);
            this.Resize += new System.EventHandler(this.LteChannel_Resize);
            this.ResumeLayout(false);
        }

        #region Events

        /// <summary>
        /// Raises Action only when a handler is subscribed.
        /// </summary>
        public event ActionEventHandler Action; protected virtual void OnAction(ActionEventArgs e) { if (Action != null) Action(this, e); }
        public delegate void ActionEventHandler(object sender, ActionEventArgs e);

        /// <summary>
        /// Carries a numeric action code and its value, both fixed at construction and read-only.
        /// </summary>
        public class ActionEventArgs : EventArgs
        {
            private int action;
            private int value;

            public ActionEventArgs(int action, int value)
            {
                this.action = action;
                this.value = value;
            }

            public int Action { get { return action; } }
            public int Value { get { return value; } }
        }
        
        #endregion

        public LteChannel(Control c)
        {
            InitializeComponent();

            // Setting Parent adds this control to c's Controls before the children are created.
            this.Parent = c;

            // The list goes in the top panel and the chart in the lower panel. These first
            // positions and sizes last only until each panel's resize handler next runs and resets
            // its child to fill the panel.
            gl = new GUIList(pnlWCTop);

            gl.Left = 5;
            gl.Top = 5;
            gl.Width = pnlWCTop.Width;
            gl.Height = pnlWCTop.Height;
            gl.Visible = true;
            gl.Enabled = true;
            gl.Return += new GUIList.ReturnEventHandler(gl_Return);

            bc = new BarChart(pnlWC);
            bc.Left = 5;
            bc.Top = gl.Bottom + 10;
            bc.Width = this.Width - 10;
            bc.Height = (3 * this.Height) / 4;
            bc.Visible = true;
            bc.Enabled = true;
        }

        private void gl_Return(object sender, GUIList.ReturnEventArgs e)
        {
            // A Return from the list becomes action 2, passing on the index the list reported.
            OnAction(new ActionEventArgs(2, e.Index));
        }

        public void NewData(LteData data)
        {
            if (bc != null)
            {
                // The chart bar for data.ID takes the record's RSSI, while the list receives the
                // whole record. Both are invalidated so they repaint with the new data.
                bc.SetValue(data.ID, data.RSSI);
                bc.Invalidate();

                gl.NewData(data);
                gl.Invalidate();
            }
        }

        public void WatchDog(int fall_off_time)
        {
            gl.WatchDog(fall_off_time);

            if (bc != null) bc.WatchDog(fall_off_time);
        }

        private void LteChannel_Resize(object sender, EventArgs e)
        {
            // Stacks the parts vertically: the top panel gets 3/10 of the height, the button gets
            // 1/20 just below it, and the lower panel takes the rest. At a height of 400 they span
            // 0-120, 121-141 and 142-400.
            pnlWCTop.Top = 0;
            pnlWCTop.Left = 0;
            pnlWCTop.Height = 3 * this.Height / 10;
            pnlWCTop.Width = this.Width;

            btnReturnToScan.Top = pnlWCTop.Bottom + 1;
            btnReturnToScan.Left = 0;
            btnReturnToScan.Height = this.Height / 20;
            btnReturnToScan.Width = this.Width;

            pnlWC.Top = btnReturnToScan.Bottom + 1;
            pnlWC.Left = 0;
            pnlWC.Height = this.Height - pnlWC.Top;
            pnlWC.Width = this.Width;
        }

        private void pnlWCTop_Resize(object sender, EventArgs e)
        {
            // The null check skips layout while gl is still unassigned, which is the case for any
            // resize that happens before the constructor creates it.
            if (gl != null) 
            {
                gl.Left = 0;
                gl.Top = 0;
                gl.Width = pnlWCTop.Width;
                gl.Height = pnlWCTop.Height;
            }
        }

        private void pnlWC_Resize(object sender, EventArgs e)
        {
            // Same guard as for the top panel, for resizes before the constructor has created bc.
            if (bc != null)
            {
                bc.Left = 0;
                bc.Top = 0;
                bc.Size = pnlWC.Size;
            }
        }

        private void btnReturnToScan_Click(object sender, EventArgs e)
        {
            OnAction(new ActionEventArgs(1, 0));
        }
    }
}
