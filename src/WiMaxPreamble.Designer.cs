using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace YellowFinRemoteManager
{
    partial class WiMaxPreamble
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Generated Component Designer code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlWPTop = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbSpectrum = new System.Windows.Forms.RadioButton();
            this.rbMultipath = new System.Windows.Forms.RadioButton();
            this.rbCinr = new System.Windows.Forms.RadioButton();
            this.rbRssi = new System.Windows.Forms.RadioButton();
            this.lRssi = new System.Windows.Forms.Label();
            this.tbRssi = new System.Windows.Forms.TextBox();
            this.btnReturnToChannel = new System.Windows.Forms.Button();
            this.tbCinr = new System.Windows.Forms.TextBox();
            this.lCinr = new System.Windows.Forms.Label();
            this.tbSegment = new System.Windows.Forms.TextBox();
            this.lSegment = new System.Windows.Forms.Label();
            this.tbCellID = new System.Windows.Forms.TextBox();
            this.lFrequency = new System.Windows.Forms.Label();
            this.lCellID = new System.Windows.Forms.Label();
            this.tbFrequency = new System.Windows.Forms.TextBox();
            this.tbPreamble = new System.Windows.Forms.TextBox();
            this.lPreamble = new System.Windows.Forms.Label();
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
            this.pnlWPTop.Controls.Add(this.lRssi);
            this.pnlWPTop.Controls.Add(this.tbRssi);
            this.pnlWPTop.Controls.Add(this.btnReturnToChannel);
            this.pnlWPTop.Controls.Add(this.tbCinr);
            this.pnlWPTop.Controls.Add(this.lCinr);
            this.pnlWPTop.Controls.Add(this.tbSegment);
            this.pnlWPTop.Controls.Add(this.lSegment);
            this.pnlWPTop.Controls.Add(this.tbCellID);
            this.pnlWPTop.Controls.Add(this.lFrequency);
            this.pnlWPTop.Controls.Add(this.lCellID);
            this.pnlWPTop.Controls.Add(this.tbFrequency);
            this.pnlWPTop.Controls.Add(this.tbPreamble);
            this.pnlWPTop.Controls.Add(this.lPreamble);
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
            this.rbSpectrum.Size = new System.Drawing.Size(145, 20);
            this.rbSpectrum.TabIndex = 3;
            this.rbSpectrum.Text = "Preamble Spectrum";
            this.rbSpectrum.UseVisualStyleBackColor = true;
            this.rbSpectrum.CheckedChanged += new System.EventHandler(this.rbSpectrum_CheckedChanged);
            // 
            // rbMultipath
            // 
            this.rbMultipath.AutoSize = true;
            this.rbMultipath.Location = new System.Drawing.Point(16, 88);
            this.rbMultipath.Name = "rbMultipath";
            this.rbMultipath.Size = new System.Drawing.Size(141, 20);
            this.rbMultipath.TabIndex = 2;
            this.rbMultipath.Text = "Preamble Multipath";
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
            // lRssi
            // 
            this.lRssi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lRssi.Location = new System.Drawing.Point(10, 197);
            this.lRssi.Name = "lRssi";
            this.lRssi.Size = new System.Drawing.Size(72, 16);
            this.lRssi.TabIndex = 12;
            this.lRssi.Text = "Rssi";
            // 
            // tbRssi
            // 
            this.tbRssi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbRssi.Location = new System.Drawing.Point(98, 194);
            this.tbRssi.Name = "tbRssi";
            this.tbRssi.ReadOnly = true;
            this.tbRssi.Size = new System.Drawing.Size(121, 22);
            this.tbRssi.TabIndex = 13;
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
            // tbCinr
            // 
            this.tbCinr.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbCinr.Location = new System.Drawing.Point(98, 155);
            this.tbCinr.Name = "tbCinr";
            this.tbCinr.ReadOnly = true;
            this.tbCinr.Size = new System.Drawing.Size(121, 22);
            this.tbCinr.TabIndex = 11;
            // 
            // lCinr
            // 
            this.lCinr.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lCinr.Location = new System.Drawing.Point(10, 161);
            this.lCinr.Name = "lCinr";
            this.lCinr.Size = new System.Drawing.Size(72, 16);
            this.lCinr.TabIndex = 10;
            this.lCinr.Text = "CINR";
            // 
            // tbSegment
            // 
            this.tbSegment.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbSegment.Location = new System.Drawing.Point(98, 116);
            this.tbSegment.Name = "tbSegment";
            this.tbSegment.ReadOnly = true;
            this.tbSegment.Size = new System.Drawing.Size(121, 22);
            this.tbSegment.TabIndex = 9;
            // 
            // lSegment
            // 
            this.lSegment.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lSegment.Location = new System.Drawing.Point(10, 122);
            this.lSegment.Name = "lSegment";
            this.lSegment.Size = new System.Drawing.Size(72, 16);
            this.lSegment.TabIndex = 8;
            this.lSegment.Text = "Segment";
            // 
            // tbCellID
            // 
            this.tbCellID.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbCellID.Location = new System.Drawing.Point(98, 74);
            this.tbCellID.Name = "tbCellID";
            this.tbCellID.ReadOnly = true;
            this.tbCellID.Size = new System.Drawing.Size(121, 22);
            this.tbCellID.TabIndex = 7;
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
            // lCellID
            // 
            this.lCellID.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lCellID.Location = new System.Drawing.Point(10, 80);
            this.lCellID.Name = "lCellID";
            this.lCellID.Size = new System.Drawing.Size(72, 16);
            this.lCellID.TabIndex = 6;
            this.lCellID.Text = "Cell ID";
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
            // tbPreamble
            // 
            this.tbPreamble.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbPreamble.Location = new System.Drawing.Point(98, 9);
            this.tbPreamble.Name = "tbPreamble";
            this.tbPreamble.ReadOnly = true;
            this.tbPreamble.Size = new System.Drawing.Size(121, 22);
            this.tbPreamble.TabIndex = 1;
            // 
            // lPreamble
            // 
            this.lPreamble.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lPreamble.Location = new System.Drawing.Point(10, 11);
            this.lPreamble.Name = "lPreamble";
            this.lPreamble.Size = new System.Drawing.Size(72, 16);
            this.lPreamble.TabIndex = 0;
            this.lPreamble.Text = "Preamble";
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
            // WiMaxPreamble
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
            this.Name = "WiMaxPreamble";
            this.Size = new System.Drawing.Size(900, 511);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.WiMaxPreamble_MouseDown);
            this.Resize += new System.EventHandler(this.WiMaxPreamble_Resize);
            this.pnlWPTop.ResumeLayout(false);
            this.pnlWPTop.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Panel pnlWPTop;
        private Panel pnlWPSpectrum;
        private Panel pnlWPMultipath;
        private Panel pnlWPCinr;
        private Panel pnlWPRssi;

        private TextBox tbPreamble;
        private Label lPreamble;
        private Label lFrequency;
        private TextBox tbFrequency;
        private TextBox tbSegment;
        private Label lSegment;
        private TextBox tbCellID;
        private Label lCellID;
        private Button btnReturnToScan;
        private Button btnReturnToChannel;
        private Label lRssi;
        private TextBox tbRssi;
        private TextBox tbCinr;
        private Label lCinr;
        private GroupBox groupBox1;
        private RadioButton rbSpectrum;
        private RadioButton rbMultipath;
        private RadioButton rbCinr;
        private RadioButton rbRssi;

        private double[] mp = new double[1024];
        private double[] sp = new double[1024];        
    }
}
