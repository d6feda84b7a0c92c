/*
 * A WinForms control that shows readings for one LTE base. A left panel holds read-only text
 * boxes, two return buttons and radio buttons that choose one of four chart panels (RSSI over
 * time, CINR over time, multipath, spectrum), and the chosen panel fills the rest of the width.
 * The constructor puts each chart inside its panel and subscribes to the charts' slide events.
 * NewData writes each sample to the text boxes and both time charts. When flagged, it also turns
 * multipath samples into an interpolated power profile by FFT, and turns spectrum bins into dB.
 * Resize handlers keep every chart filling its panel and re-apply the layout of the checked radio
 * button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace YellowFinRemoteManager
{
    public class LteBase : System.Windows.Forms.UserControl
    {

        private const int STATE_MIN = 0;
        private const int STATE_NORMAL = 1;
        private const int STATE_MAX = 2;

        /// <summary>
        /// nFD is the size of the forward FFT over the incoming multipath samples. nTD is the
        /// length those 64 frequency points are padded to before the inverse transform, so the
        /// profile comes out at 32 points per input sample (2048 / 64).
        /// </summary>
        private const int nFD = 64;
        private const int nTD = 2048;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel pnlWPTop;
        private System.Windows.Forms.Panel pnlWPSpectrum;
        private System.Windows.Forms.Panel pnlWPMultipath;
        private System.Windows.Forms.TextBox tbID;
        private System.Windows.Forms.Label lID;
        private System.Windows.Forms.Label lFrequency;
        private System.Windows.Forms.TextBox tbFrequency;
        private System.Windows.Forms.TextBox tbRsrp;
        private System.Windows.Forms.Label lRsrp;
        private System.Windows.Forms.TextBox tbRssi;
        private System.Windows.Forms.Label lRssi;
        private System.Windows.Forms.Button btnReturnToScan;
        private System.Windows.Forms.Button btnReturnToChannel;

        /// <summary>
        /// Spectrum chart, drawn inside pnlWPSpectrum.
        /// </summary>
        private Grid spec;
        /// <summary>
        /// Multipath chart, drawn inside pnlWPMultipath.
        /// </summary>
        private MultipathGrid mpath;

        private System.Windows.Forms.Label lCinr;
        private System.Windows.Forms.TextBox tbCinr;
        private System.Windows.Forms.TextBox tbRsrq;
        private System.Windows.Forms.Label lRsrq;
        /// <summary>
        /// Time charts, drawn inside pnlWPRssi and pnlWPCinr; each takes one point per NewData
        /// call.
        /// </summary>
        private TemporalWBar rssi;
        private TemporalWBar cinr;
        private System.Windows.Forms.Panel pnlWPCinr;
        private System.Windows.Forms.Panel pnlWPRssi;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbSpectrum;
        private System.Windows.Forms.RadioButton rbMultipath;
        private System.Windows.Forms.RadioButton rbCinr;
        private System.Windows.Forms.RadioButton rbRssi;
        private BarChart rbc;

        private bool HeaderLoaded;

        /// <summary>
        /// Disposes the designer component container before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the design-time layout: pnlWPTop is docked left at 232 pixels wide, and the four
        /// chart panels start at fixed positions until the Max methods move them. rbRssi.Checked is
        /// set before its CheckedChanged handler is attached, so no parameters are sent during
        /// construction.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlWPTop = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbSpectrum = new System.Windows.Forms.RadioButton();
            this.rbMultipath = new System.Windows.Forms.RadioButton();
            this.rbCinr = new System.Windows.Forms.RadioButton();
            this.rbRssi = new System.Windows.Forms.RadioButton();
            this.lCinr = new System.Windows.Forms.Label();
            this.tbCinr = new System.Windows.Forms.TextBox();
            this.btnReturnToChannel = new System.Windows.Forms.Button();
            this.tbRsrq = new System.Windows.Forms.TextBox();
            this.lRsrq = new System.Windows.Forms.Label();
            this.tbRsrp = new System.Windows.Forms.TextBox();
            this.lRsrp = new System.Windows.Forms.Label();
            this.tbRssi = new System.Windows.Forms.TextBox();
            this.lFrequency = new System.Windows.Forms.Label();
            this.lRssi = new System.Windows.Forms.Label();
            this.tbFrequency = new System.Windows.Forms.TextBox();
            this.tbID = new System.Windows.Forms.TextBox();
            this.lID = new System.Windows.Forms.Label();
            this.pnlWPSpectrum = new System.Windows.Forms.Panel();
            this.pnlWPMultipath = new System.Windows.Forms.Panel();
            this.btnReturnToScan = new System.Windows.Forms.Button();
            this.pnlWPCinr = new System.Windows.Forms.Panel();
            this.pnlWPRssi = new System.Windows.Forms.Panel();
            this.pnlWPTop.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlWPTop
            // 
            this.pnlWPTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.pnlWPTop.Controls.Add(this.groupBox1);
            this.pnlWPTop.Controls.Add(this.lCinr);
            this.pnlWPTop.Controls.Add(this.tbCinr);
            this.pnlWPTop.Controls.Add(this.btnReturnToChannel);
            this.pnlWPTop.Controls.Add(this.tbRsrq);
            this.pnlWPTop.Controls.Add(this.lRsrq);
            this.pnlWPTop.Controls.Add(this.tbRsrp);
            this.pnlWPTop.Controls.Add(this.lRsrp);
            this.pnlWPTop.Controls.Add(this.tbRssi);
            this.pnlWPTop.Controls.Add(this.lFrequency);
            this.pnlWPTop.Controls.Add(this.lRssi);
            this.pnlWPTop.Controls.Add(this.tbFrequency);
            this.pnlWPTop.Controls.Add(this.tbID);
            this.pnlWPTop.Controls.Add(this.lID);
            this.pnlWPTop.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlWPTop.Location = new System.Drawing.Point(0, 0);
            this.pnlWPTop.Name = "pnlWPTop";
            this.pnlWPTop.Size = new System.Drawing.Size(232, 511);
            this.pnlWPTop.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbSpectrum);
            this.groupBox1.Controls.Add(this.rbMultipath);
            this.groupBox1.Controls.Add(this.rbCinr);
            this.groupBox1.Controls.Add(this.rbRssi);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(13, 315);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(206, 171);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Current Screen";
            // 
            // rbSpectrum
            // 
            this.rbSpectrum.AutoSize = true;
            this.rbSpectrum.Location = new System.Drawing.Point(16, 114);
            this.rbSpectrum.Name = "rbSpectrum";
            this.rbSpectrum.Size = new System.Drawing.Size(118, 20);
            this.rbSpectrum.TabIndex = 3;
            this.rbSpectrum.Text = "Base Spectrum";
            this.rbSpectrum.UseVisualStyleBackColor = true;
            this.rbSpectrum.CheckedChanged += new System.EventHandler(this.rbSpectrum_CheckedChanged);
            // 
            // rbMultipath
            // 
            this.rbMultipath.AutoSize = true;
            this.rbMultipath.Location = new System.Drawing.Point(16, 88);
            this.rbMultipath.Name = "rbMultipath";
            this.rbMultipath.Size = new System.Drawing.Size(114, 20);
            this.rbMultipath.TabIndex = 2;
            this.rbMultipath.Text = "Base Multipath";
            this.rbMultipath.UseVisualStyleBackColor = true;
            this.rbMultipath.CheckedChanged += new System.EventHandler(this.rbMultipath_CheckedChanged);
            // 
            // rbCinr
            // 
            this.rbCinr.AutoSize = true;
            this.rbCinr.Location = new System.Drawing.Point(16, 62);
            this.rbCinr.Name = "rbCinr";
            this.rbCinr.Size = new System.Drawing.Size(122, 20);
            this.rbCinr.TabIndex = 1;
            this.rbCinr.Text = "CINR over Time";
            this.rbCinr.UseVisualStyleBackColor = true;
            this.rbCinr.CheckedChanged += new System.EventHandler(this.rbCinr_CheckedChanged);
            // 
            // rbRssi
            // 
            this.rbRssi.AutoSize = true;
            this.rbRssi.Checked = true;
            this.rbRssi.Location = new System.Drawing.Point(16, 36);
            this.rbRssi.Name = "rbRssi";
            this.rbRssi.Size = new System.Drawing.Size(121, 20);
            this.rbRssi.TabIndex = 0;
            this.rbRssi.TabStop = true;
            this.rbRssi.Text = "RSSI over Time";
            this.rbRssi.UseVisualStyleBackColor = true;
            this.rbRssi.CheckedChanged += new System.EventHandler(this.rbRssi_CheckedChanged);
            // 
            // lCinr
            // 
            this.lCinr.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lCinr.Location = new System.Drawing.Point(10, 197);
            this.lCinr.Name = "lCinr";
            this.lCinr.Size = new System.Drawing.Size(98, 19);
            this.lCinr.TabIndex = 12;
            this.lCinr.Text = "PCINR (dB)";
            // 
            // tbCinr
            // 
            this.tbCinr.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbCinr.Location = new System.Drawing.Point(132, 194);
            this.tbCinr.Name = "tbCinr";
            this.tbCinr.ReadOnly = true;
            this.tbCinr.Size = new System.Drawing.Size(87, 22);
            this.tbCinr.TabIndex = 13;
            // 
            // btnReturnToChannel
            // 
            this.btnReturnToChannel.BackColor = System.Drawing.Color.White;
            this.btnReturnToChannel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnReturnToChannel.Location = new System.Drawing.Point(13, 266);
            this.btnReturnToChannel.Name = "btnReturnToChannel";
            this.btnReturnToChannel.Size = new System.Drawing.Size(206, 34);
            this.btnReturnToChannel.TabIndex = 4;
            this.btnReturnToChannel.Text = "RETURN TO CHANNEL";
            this.btnReturnToChannel.UseVisualStyleBackColor = false;
            this.btnReturnToChannel.Click += new System.EventHandler(this.btnReturnToChannel_Click);
            // 
            // tbRsrq
            // 
            this.tbRsrq.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbRsrq.Location = new System.Drawing.Point(132, 155);
            this.tbRsrq.Name = "tbRsrq";
            this.tbRsrq.ReadOnly = true;
            this.tbRsrq.Size = new System.Drawing.Size(87, 22);
            this.tbRsrq.TabIndex = 11;
            // 
            // lRsrq
            // 
            this.lRsrq.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lRsrq.Location = new System.Drawing.Point(10, 161);
            this.lRsrq.Name = "lRsrq";
            this.lRsrq.Size = new System.Drawing.Size(98, 16);
            this.lRsrq.TabIndex = 10;
            this.lRsrq.Text = "RSRQ (dBm)";
            // 
            // tbRsrp
            // 
            this.tbRsrp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbRsrp.Location = new System.Drawing.Point(132, 116);
            this.tbRsrp.Name = "tbRsrp";
            this.tbRsrp.ReadOnly = true;
            this.tbRsrp.Size = new System.Drawing.Size(87, 22);
            this.tbRsrp.TabIndex = 9;
            // 
            // lRsrp
            // 
            this.lRsrp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lRsrp.Location = new System.Drawing.Point(10, 122);
            this.lRsrp.Name = "lRsrp";
            this.lRsrp.Size = new System.Drawing.Size(98, 16);
            this.lRsrp.TabIndex = 8;
            this.lRsrp.Text = "RSRP (dBm)";
            // 
            // tbRssi
            // 
            this.tbRssi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbRssi.Location = new System.Drawing.Point(132, 74);
            this.tbRssi.Name = "tbRssi";
            this.tbRssi.ReadOnly = true;
            this.tbRssi.Size = new System.Drawing.Size(87, 22);
            this.tbRssi.TabIndex = 7;
            // 
            // lFrequency
            // 
            this.lFrequency.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lFrequency.Location = new System.Drawing.Point(10, 43);
            this.lFrequency.Name = "lFrequency";
            this.lFrequency.Size = new System.Drawing.Size(72, 16);
            this.lFrequency.TabIndex = 4;
            this.lFrequency.Text = "Frequency";
            // 
            // lRssi
            // 
            this.lRssi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lRssi.Location = new System.Drawing.Point(10, 80);
            this.lRssi.Name = "lRssi";
            this.lRssi.Size = new System.Drawing.Size(82, 16);
            this.lRssi.TabIndex = 6;
            this.lRssi.Text = "RSSI (dBm)";
            // 
            // tbFrequency
            // 
            this.tbFrequency.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbFrequency.Location = new System.Drawing.Point(98, 40);
            this.tbFrequency.Name = "tbFrequency";
            this.tbFrequency.ReadOnly = true;
            this.tbFrequency.Size = new System.Drawing.Size(121, 22);
            this.tbFrequency.TabIndex = 5;
            // 
            // tbID
            // 
            this.tbID.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbID.Location = new System.Drawing.Point(98, 9);
            this.tbID.Name = "tbID";
            this.tbID.ReadOnly = true;
            this.tbID.Size = new System.Drawing.Size(121, 22);
            this.tbID.TabIndex = 1;
            // 
            // lID
            // 
            this.lID.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lID.Location = new System.Drawing.Point(10, 11);
            this.lID.Name = "lID";
            this.lID.Size = new System.Drawing.Size(72, 16);
            this.lID.TabIndex = 0;
            this.lID.Text = "Base ID";
            // 
            // pnlWPSpectrum
            // 
            this.pnlWPSpectrum.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(128)))));
            this.pnlWPSpectrum.Location = new System.Drawing.Point(708, 11);
            this.pnlWPSpectrum.Name = "pnlWPSpectrum";
            this.pnlWPSpectrum.Size = new System.Drawing.Size(126, 475);
            this.pnlWPSpectrum.TabIndex = 1;
            this.pnlWPSpectrum.Resize += new System.EventHandler(this.pnlWPSpectrum_Resize);
            // 
            // pnlWPMultipath
            // 
            this.pnlWPMultipath.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.pnlWPMultipath.Location = new System.Drawing.Point(559, 11);
            this.pnlWPMultipath.Name = "pnlWPMultipath";
            this.pnlWPMultipath.Size = new System.Drawing.Size(126, 475);
            this.pnlWPMultipath.TabIndex = 2;
            this.pnlWPMultipath.Resize += new System.EventHandler(this.pnlWPMultipath_Resize);
            // 
            // btnReturnToScan
            // 
            this.btnReturnToScan.BackColor = System.Drawing.Color.White;
            this.btnReturnToScan.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnReturnToScan.Location = new System.Drawing.Point(13, 222);
            this.btnReturnToScan.Name = "btnReturnToScan";
            this.btnReturnToScan.Size = new System.Drawing.Size(206, 38);
            this.btnReturnToScan.TabIndex = 3;
            this.btnReturnToScan.Text = "RETURN TO SCAN LIST";
            this.btnReturnToScan.UseVisualStyleBackColor = false;
            this.btnReturnToScan.Click += new System.EventHandler(this.btnReturnToScan_Click);
            // 
            // pnlWPCinr
            // 
            this.pnlWPCinr.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.pnlWPCinr.Location = new System.Drawing.Point(410, 11);
            this.pnlWPCinr.Name = "pnlWPCinr";
            this.pnlWPCinr.Size = new System.Drawing.Size(126, 475);
            this.pnlWPCinr.TabIndex = 5;
            this.pnlWPCinr.Resize += new System.EventHandler(this.pnlWPCinr_Resize);
            // 
            // pnlWPRssi
            // 
            this.pnlWPRssi.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.pnlWPRssi.Location = new System.Drawing.Point(261, 11);
            this.pnlWPRssi.Name = "pnlWPRssi";
            this.pnlWPRssi.Size = new System.Drawing.Size(126, 475);
            this.pnlWPRssi.TabIndex = 6;
            this.pnlWPRssi.Resize += new System.EventHandler(this.pnlWPRssi_Resize);
            // 
            // LteBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.pnlWPRssi);
            this.Controls.Add(this.pnlWPCinr);
            this.Controls.Add(this.btnReturnToScan);
            this.Controls.Add(this.pnlWPMultipath);
            this.Controls.Add(this.pnlWPSpectrum);
            this.Controls.Add(this.pnlWPTop);
            this.Name = "LteBase";
            this.Size = new System.Drawing.Size(900, 511);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LteBase_MouseDown);
            this.Resize += new System.EventHandler(this.LteBase_Resize);
            this.pnlWPTop.ResumeLayout(false);
            this.pnlWPTop.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// FFT work buffers shared by every NewData call. f receives the forward transform and
        /// later the inverse result, F holds the padded spectrum, and w holds the twiddle table for
        /// whichever size is being transformed.
        /// </summary>
        private Evrafen.Complex[] f = new Evrafen.Complex[nTD];
        private Evrafen.Complex[] F = new Evrafen.Complex[nTD];
        private Evrafen.Complex[] w = new Evrafen.Complex[nTD];
        /// <summary>
        /// mp holds the normalised multipath profile. sp holds spectrum values in dB, so
        /// LteData.POINTS must not exceed nTD.
        /// </summary>
        private double[] mp = new double[nTD];
        private double[] sp = new double[nTD];

        /// <summary>
        /// The control is parented to c. Every chart is created with its panel as parent and sized
        /// to fill it. The initial layout is the RSSI view, which matches the radio button checked
        /// by default.
        /// </summary>
        public LteBase(Control c)
        {
            InitializeComponent();

            this.Parent = c;

            // Gives every buffer slot a zero value before the first transform reads or writes it.
            for (int i = 0; i < nTD; i++)
            {
                f[i] = new Evrafen.Complex(0);
                F[i] = new Evrafen.Complex(0);
                w[i] = new Evrafen.Complex(0);
            }

            rssi = new TemporalWBar(this.pnlWPRssi);

            rssi.Left = 0;
            rssi.Top = 0;
            rssi.Width = this.pnlWPRssi.Width;
            rssi.Height = this.pnlWPRssi.Height;
            rssi.Visible = true;
            rssi.Enabled = true;

            cinr = new TemporalWBar(this.pnlWPCinr);

            cinr.Left = 0;
            cinr.Top = 0;
            cinr.Width = this.pnlWPCinr.Width;
            cinr.Height = this.pnlWPCinr.Height;
            cinr.Visible = true;
            cinr.Enabled = true;
            // The CINR chart's vertical scale runs from -15 to 30 dB.
            cinr.SetYMax(30);
            cinr.SetYMin(-15);
            cinr.SetTopLegend("Preamble CINR over Time");
            cinr.SetLeftLegend("CINR (dB)");
            
            spec = new Grid(this.pnlWPSpectrum);

            spec.Left = 0; 
            spec.Top = 0;
            spec.Width = this.pnlWPSpectrum.Width;
            spec.Height = this.pnlWPSpectrum.Height;
            spec.Visible = true;
            spec.Enabled = true;
            spec.DrawTracker = false;
            spec.TopLegendStr = "Spectrum";
            spec.BottomLegendStr = "Frequency (MHz)";
            spec.LeftLegendStr = "dB";
            // The X range is reset to LteData.POINTS on every spectrum update.
            spec.SetDataRangeX(0, 1023);
            spec.SetLegendRangeX(-0.56, 0.56);
            spec.DrawXLegend = true;
            // The Y range is 0 down to -60 dB; -60 is also the floor NewData assigns to empty
            // bins.
            spec.SetDataRangeY(0, -60);

            mpath = new MultipathGrid(this.pnlWPMultipath, 1);

            mpath.Left = 0;
            mpath.Top = 0;
            mpath.Width = this.pnlWPMultipath.Width;
            mpath.Height = this.pnlWPMultipath.Height;
            mpath.Visible = true;
            mpath.Enabled = true;
            mpath.DrawTracker = false;
            mpath.TopLegendStr = "Multipath Components";
            mpath.LeftLegendStr = "% of Correlated Power (x 100)";
            mpath.BottomLegendStr = "Time (us)";
            // The X range is 0..63 only until the first multipath data arrives, when NewData
            // widens it to nTD.
            mpath.SetDataRangeX(0, 63);
            mpath.SetDataRangeY(200, 0);

            rssi.Slide += new TemporalWBar.SlideEventHandler(rssi_Slide);
            cinr.Slide += new TemporalWBar.SlideEventHandler(cinr_Slide);
            mpath.Slide += new MultipathGrid.SlideEventHandler(mpath_Slide);
            spec.Slide += new Grid.SlideEventHandler(spec_Slide);

            ShowcaseRssi();
        }

        /// <summary>
        /// Direction -1 slides the CINR panel out to the left and brings in multipath; +1 slides it
        /// right and brings in RSSI. Each case sets WiMax processing mode flags first. The radio
        /// buttons are not changed, so a later Resize restores the checked view.
        /// </summary>
        private void cinr_Slide(object sender, TemporalWBar.SlideEventArgs e)
        {
            switch (e.Direction)
            {
                case -1:
                    WiMax.SetProcessingMode(true, false, false);
                    SlideLeft(pnlWPCinr, pnlWPMultipath);
                    break;
                case 1:
                    WiMax.SetProcessingMode(false, true, false);
                    SlideRight(pnlWPCinr, pnlWPRssi);
                    break;
            }
        }

        /// <summary>
        /// Left brings in CINR and right brings in spectrum, each after setting the processing
        /// mode.
        /// </summary>
        private void rssi_Slide(object sender, TemporalWBar.SlideEventArgs e)
        {
            switch (e.Direction)
            {
                case -1:
                    WiMax.SetProcessingMode(true, false, false);
                    SlideLeft(pnlWPRssi, pnlWPCinr);
                    break;
                case 1:
                    WiMax.SetProcessingMode(false, true, false);
                    SlideRight(pnlWPRssi, pnlWPSpectrum);
                    break;
            }
        }

        /// <summary>
        /// Left brings in spectrum and right brings in RSSI.
        /// </summary>
        private void mpath_Slide(object sender, MultipathGrid.SlideEventArgs e)
        {
            switch (e.Direction)
            {
                case -1:
                    WiMax.SetProcessingMode(false, true, false);
                    SlideLeft(pnlWPMultipath, pnlWPSpectrum);
                    break;
                case 1:
                    WiMax.SetProcessingMode(false, false, false);
                    SlideRight(pnlWPMultipath, pnlWPRssi);
                    break;
            }
        }

        /// <summary>
        /// Left brings in RSSI and right brings in multipath.
        /// </summary>
        private void spec_Slide(object sender, Grid.SlideEventArgs e)
        {
            switch (e.Direction)
            {
                case -1:
                    WiMax.SetProcessingMode(false, false, false);
                    SlideLeft(pnlWPSpectrum, pnlWPRssi);
                    break;
                case 1:
                    WiMax.SetProcessingMode(true, false, false);
                    SlideRight(pnlWPSpectrum, pnlWPMultipath);
                    break;
            }
        }

        /// <summary>
        /// Animates p1 out to the left while p2 enters from the right edge, in 100 steps of
        /// Width/100 pixels. Invalidate only marks the control for repaint. The final assignments
        /// set exact end positions even when Width is not a multiple of 100: for example, with
        /// Width 950, dx is 9 and the loop moves the panels only 900 pixels.
        /// </summary>
        private void SlideLeft(Panel p1, Panel p2)
        {
            int n = 100;

            p2.Visible = true;
            p2.Enabled = true;

            // p2 is placed just below btnReturnToScan, which is a direct child of this control.
            // With the designer sizes, Bottom is 260, so Top is 261 and, at height 511, p2 is 250
            // high.
            p2.Top = btnReturnToScan.Bottom + 1;
            p2.Left = this.Width;
            p2.Height = this.Height - p2.Top;
            p2.Width = this.Width;

            int dx = this.Width / n;

            for (int i = 0; i < n; i++)
            {
                p1.Left -= dx;
                p2.Left -= dx;
                this.Invalidate();
            }

            p1.Left = -this.Width;
            p2.Left = 0;
        }

        /// <summary>
        /// Mirror of SlideLeft: p2 starts one width to the left, both panels move right, and p1
        /// ends one width off to the right.
        /// </summary>
        private void SlideRight(Panel p1, Panel p2)
        {
            int n = 100;

            p2.Visible = true;
            p2.Enabled = true;

            p2.Top = btnReturnToScan.Bottom + 1;
            p2.Left = -this.Width;
            p2.Height = this.Height - p2.Top;
            p2.Width = this.Width;

            int dx = this.Width / n;

            for (int i = 0; i < n; i++)
            {
                p1.Left += dx;
                p2.Left += dx;
                this.Invalidate();
            }

            p1.Left = this.Width;
            p2.Left = 0;
        }

        /// <summary>
        /// Engage and Disengage are forwarded only to the two time charts.
        /// </summary>
        public void Engage()
        {
            rssi.Engage();
            cinr.Engage();
        }

        public void Disengage()
        {
            rssi.Disengage();
            cinr.Disengage();
        }

        /// <summary>
        /// Text fields show two decimals. The time charts take the RSSI and CINR values cast to
        /// short, which truncates toward zero, so -72.6 is plotted as -72.
        /// </summary>
        public void NewData(LteData data)
        {
            tbID.Text = data.ID.ToString();
            tbRssi.Text = data.RSSI.ToString("F02");
            tbRsrp.Text = data.RSRP.ToString("F02");
            // The frequency comes from WiMax.SingleFrequency, not from the incoming data.
            tbFrequency.Text = WiMax.Rf.MHz(WiMax.SingleFrequency).ToString("F02") + " MHz";
            tbRsrq.Text = data.RSRQ.ToString("F02");
            tbCinr.Text = data.CINR.ToString("F02");

            rssi.SetPoint((short)data.RSSI);
            cinr.SetPoint((short)data.CINR);

            double s;
            uint nt;

            if (data.MultipathLoaded)
            {

                // w is rebuilt before each transform because the forward pass uses 64 points and
                // the inverse pass uses 2048, and both share the one buffer.
                Evrafen.FFT.GenerateW(ref w, nFD);
                Evrafen.FFT.Transform(ref f, data.Mp, w, nFD);
                Evrafen.FFT.GenerateW(ref w, nTD);
                Evrafen.FFT.AddZeroes(ref F, f, nTD, nFD);
                Evrafen.FFT.InverseTransform(ref f, F, w, nTD);
                // s accumulates the total power of the 2048-point profile so each point can be
                // expressed as a share of it.
                s = 0;
                nt = nTD;

                // AllocateArrays must run before the SetPoint calls below.
                mpath.SetDataRangeX(0, nt);
                mpath.AllocateArrays(nt);

                for (int i = 0; i < nt; i++)
                {
                    s += f[i].MagSq;
                }

                for (uint i = 0; i < nt; i++)
                {
                    // Each point's share of total power is scaled by 10000; a point holding 1.5%
                    // becomes 150, inside the chart's 0..200 scale.
                    mp[i] = f[i].MagSq / s;
                    mp[i] *= 10000.0;
                    // The profile is rotated by 409 places: sample 0 is drawn at x 409, and sample
                    // 1639 wraps to x 0.
                    mpath.SetPoint((i + 409) % nTD, 0, (int)mp[i]);
                }
                
                mpath.Display();

            }

            if (data.SpectrumLoaded)
            {

                // n is the bin count for both the loop and the X range.
                uint n = LteData.POINTS;
                spec.SetDataRangeX(0, n);

                // With a zero total nothing is drawn, which also avoids dividing by zero below.
                if (data.SpecTotal > 0)
                {
                    for (uint i = 0; i < n; i++)
                    {
                        if (data.Spec[i] == 0)
                        {
                            // Empty bins get the -60 floor, since the log of zero has no finite
                            // value.
                            sp[i] = -60;
                        }
                        else
                        {
                            // Power relative to the total, in dB; a bin holding a quarter of the
                            // total gives 10·log10(0.25) ≈ -6.02, plotted as -6.
                            sp[i] = 10 * Math.Log10((double)data.Spec[i] / data.SpecTotal);
                        }
                        // The two halves are swapped: with n of 1024, bin 0 is drawn at 512 and
                        // bin 512 at 0.
                        spec.SetPoint(0, (i + n / 2) % n, 0, (int)(sp[i]));
                    }
                    spec.Display();
                }

            }

        }

        /// <summary>
        /// Re-applies the checked view so the visible chart panel tracks the new size.
        /// </summary>
        private void LteBase_Resize(object sender, EventArgs e)
        {
            ResizeGraphs();
        }

        /// <summary>
        /// Indices below 96 repeat the cell ID every 32 (70 gives 6); from 96 upward the ID is
        /// index - 96 (100 gives 4).
        /// </summary>
        private int GetCellID(int index)
        {
            if (index < 96)
            {
                return (index % 32);
            }
            return (index - 96);
        }

        /// <summary>
        /// Below 96 the segment is index / 32, giving 0 to 2 (70 gives 2); above, it is the cell ID
        /// mod 3 (100 gives 4 mod 3 = 1).
        /// </summary>
        private int GetSegment(int index)
        {
            if (index < 96)
            {
                return (index / 32);
            }
            return (GetCellID(index) % 3);
        }

        /// <summary>
        /// Tests the radio buttons in a fixed order and applies the first checked view; if none is
        /// checked, the layout is left as it is.
        /// </summary>
        private void ResizeGraphs()
        {
            if (this.rbRssi.Checked)
            {
                ShowcaseRssi();
                return;
            }
            if (this.rbCinr.Checked)
            {
                ShowcaseCinr();
                return;
            }
            if (this.rbMultipath.Checked)
            {
                ShowcaseMultipath();
                return;
            }
            if (this.rbSpectrum.Checked)
            {
                ShowcaseSpectrum();
                return;
            }
        }

        /// <summary>
        /// Each Showcase method hides three chart panels and maximises the fourth, so exactly one
        /// is visible.
        /// </summary>
        public void ShowcaseRssi()
        {
            MinMultipath();
            MinSpectrum();
            MaxRssi();
            MinCinr();
        }

        public void ShowcaseCinr()
        {
            MinMultipath();
            MinSpectrum();
            MinRssi();
            MaxCinr();
        }

        public void ShowcaseMultipath()
        {
            MaxMultipath();
            MinSpectrum();
            MinRssi();
            MinCinr();
        }

        public void ShowcaseSpectrum()
        {
            MinMultipath();
            MaxSpectrum();
            MinRssi();
            MinCinr();
        }

        /// <summary>
        /// Fills everything to the right of pnlWPTop: with the designer width of 900, Left is 232
        /// and Width is 668. The null check makes this a no-op before the constructor has created
        /// the chart.
        /// </summary>
        private void MaxRssi()
        {
            if (rssi != null)
            {
                pnlWPRssi.Visible = true;
                pnlWPRssi.Enabled = true;
                pnlWPRssi.Top = 0;
                pnlWPRssi.Left = pnlWPTop.Right;
                pnlWPRssi.Height = this.Height;
                pnlWPRssi.Width = this.Width - pnlWPTop.Right;
            }
        }

        /// <summary>
        /// Only hides and disables the panel; its position is left for the next Max call or slide
        /// to set.
        /// </summary>
        private void MinRssi()
        {
            if (rssi != null)
            {
                pnlWPRssi.Visible = false;
                pnlWPRssi.Enabled = false;
            }
        }

        private void MaxCinr()
        {
            if (cinr != null)
            {
                pnlWPCinr.Visible = true;
                pnlWPCinr.Enabled = true;
                pnlWPCinr.Top = 0;
                pnlWPCinr.Left = pnlWPTop.Right;
                pnlWPCinr.Height = this.Height;
                pnlWPCinr.Width = this.Width - pnlWPTop.Right;
            }
        }

        private void MinCinr()
        {
            if (cinr != null)
            {
                pnlWPCinr.Visible = false;
                pnlWPCinr.Enabled = false;
            }
        }

        private void MaxMultipath()
        {
            if (mpath != null)
            {
                pnlWPMultipath.Visible = true;
                pnlWPMultipath.Enabled = true;
                pnlWPMultipath.Top = 0;
                pnlWPMultipath.Left = pnlWPTop.Right;
                pnlWPMultipath.Height = this.Height;
                pnlWPMultipath.Width = this.Width - pnlWPTop.Right;
            }
        }

        private void MinMultipath()
        {
            if (mpath != null)
            {
                pnlWPMultipath.Visible = false;
                pnlWPMultipath.Enabled = false;
            }
        }

        private void MaxSpectrum()
        {
            if (spec != null)
            {
                pnlWPSpectrum.Visible = true;
                pnlWPSpectrum.Enabled = true;
                pnlWPSpectrum.Top = 0;
                pnlWPSpectrum.Left = pnlWPTop.Right;
                pnlWPSpectrum.Height = this.Height;
                pnlWPSpectrum.Width = this.Width - pnlWPTop.Right;
            }
        }

        private void MinSpectrum()
        {
            if (spec != null)
            {
                pnlWPSpectrum.Visible = false;
                pnlWPSpectrum.Enabled = false;
            }
        }

        public delegate void ActionEventHandler(object sender, ActionEventArgs e);
        public event ActionEventHandler Action;

        /// <summary>
        /// Carries an action code and a value; the shown buttons send code 1 (scan list) or 2
        /// (channel), each with value 0.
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

            public int Action
            {
                get { return (action); }
            }

            public int Value
            {
                get { return (value); }
            }
        }

        /// <summary>
        /// The event is invoked without a null check, so a handler must be attached to Action
        /// before either return button is clicked.
        /// </summary>
        protected virtual void OnAction(ActionEventArgs e)
        {
            Action(this, e);
        }

        private void btnReturnToScan_Click(object sender, EventArgs e)
        {
            this.OnAction(new ActionEventArgs(1, 0));
        }

        private void btnReturnToChannel_Click(object sender, EventArgs e)
        {
            this.OnAction(new ActionEventArgs(2, 0));
        }

        private void LteBase_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void btnSpectrum_Click(object sender, EventArgs e)
        {
            this.ShowcaseSpectrum();
        }

        /// <summary>
        /// CheckedChanged fires for the button being cleared as well as the one being set, so only
        /// the newly checked one acts. SingleParms.Flags is set to 0 for this view, then sent.
        /// </summary>
        private void rbRssi_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbRssi.Checked)
            {
                ShowcaseRssi();
                SingleParms.Flags = 0;
                WiMax.SendSingleParameters();
            }
        }

        private void rbCinr_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbCinr.Checked)
            {
                ShowcaseCinr();
                SingleParms.Flags = 0;
                WiMax.SendSingleParameters();
            }
        }

        /// <summary>
        /// Flags 1 is sent for the multipath view.
        /// </summary>
        private void rbMultipath_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbMultipath.Checked)
            {
                ShowcaseMultipath();
                SingleParms.Flags = 1; //Multipath
                WiMax.SendSingleParameters();
            }
        }

        /// <summary>
        /// Flags 2 is sent for the spectrum view.
        /// </summary>
        private void rbSpectrum_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbSpectrum.Checked)
            {
                ShowcaseSpectrum();
                SingleParms.Flags = 2;//Spectrum
                WiMax.SendSingleParameters();
            }
        }

        /// <summary>
        /// Keeps the chart filling its panel whenever the panel is resized by a Max call or a
        /// slide; before the chart exists, this does nothing.
        /// </summary>
        private void pnlWPRssi_Resize(object sender, EventArgs e)
        {
            if (rssi != null)
            {
                rssi.Left = 0;
                rssi.Top = 0;
                rssi.Width = this.pnlWPRssi.Width;
                rssi.Height = this.pnlWPRssi.Height;
            }
        }

        private void pnlWPCinr_Resize(object sender, EventArgs e)
        {
            if (cinr != null)
            {
                cinr.Left = 0;
                cinr.Top = 0;
                cinr.Width = this.pnlWPCinr.Width;
                cinr.Height = this.pnlWPCinr.Height;
            }
        }

        private void pnlWPMultipath_Resize(object sender, EventArgs e)
        {
            if (mpath != null)
            {
                mpath.Left = 0;
                mpath.Top = 0;
                mpath.Width = this.pnlWPMultipath.Width;
                mpath.Height = this.pnlWPMultipath.Height;
            }
        }

        private void pnlWPSpectrum_Resize(object sender, EventArgs e)
        {
            if (spec != null)
            {
                spec.Left = 0;
                spec.Top = 0;
                spec.Width = this.pnlWPSpectrum.Width;
                spec.Height = this.pnlWPSpectrum.Height;
            }
        }

    }
}
