/*
 * Shows WiMax preamble measurements: a left panel of read-only text boxes, plus four chart panels
 * (RSSI over time, CINR over time, multipath, spectrum), one of which fills the rest of the
 * control. The constructor puts a chart inside each panel and subscribes to each chart's Slide
 * event. NewData fills the text boxes, adds a point to both time charts, and, when flagged,
 * redraws the multipath and spectrum grids from normalized data. Radio buttons, control resizes
 * and slide events choose the visible panel, and most of these paths also call
 * WiMax.SetProcessingMode. The two return buttons raise the Action event.
 */
using System;
using System.Windows.Forms;

namespace YellowFinRemoteManager
{
    public partial class WiMaxPreamble : UserControl
    {
        private const int STATE_MIN = 0;
        private const int STATE_NORMAL = 1;
        private const int STATE_MAX = 2;

        /// <summary>
        /// Event payload for Action. The button handlers send action 1 (return to scan list) or 2
        /// (return to channel), always with value 0.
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
                get { return (this.action); }
            }

            public int Value
            {
                get { return (this.value); }
            }
        }

        public delegate void ActionEventHandler(object sender, ActionEventArgs e);

        /// <summary>
        /// Raised through OnAction, with this control as sender.
        /// </summary>
        public event ActionEventHandler Action;

        /// <summary>
        /// Each chart is created inside its own panel. The panel Resize handlers below keep each
        /// chart filling its panel.
        /// </summary>
        private Grid spec;
        private MultipathGrid mpath;
        private TemporalWBar rssi;
        private TemporalWBar cinr;
        private BarChart rbc;
        
        /// <summary>
        /// The charts are built after InitializeComponent, so these fields are still null during
        /// any resize that InitializeComponent fires; the null checks in the Max/Min and panel
        /// Resize methods rely on this.
        /// </summary>
        public WiMaxPreamble(Control c)
        {            
            InitializeComponent();
            // Attaches the control to the container that was passed in.
            this.Parent = c;
            
            // RSSI
            rssi = new TemporalWBar(this.pnlWPRssi);
            rssi.Left = 0;
            rssi.Top = 0;
            rssi.Width = this.pnlWPRssi.Width;
            rssi.Height = this.pnlWPRssi.Height;
            rssi.Visible = true;
            rssi.Enabled = true;

            // CINR
            cinr = new TemporalWBar(this.pnlWPCinr);
            cinr.Left = 0;
            cinr.Top = 0;
            cinr.Width = this.pnlWPCinr.Width;
            cinr.Height = this.pnlWPCinr.Height;
            cinr.Visible = true;
            cinr.Enabled = true;
            // Fixes the CINR axis at -15 to 30 dB. The RSSI chart keeps TemporalWBar's own axis
            // settings and legends.
            cinr.SetYMax(30);
            cinr.SetYMin(-15);
            cinr.SetTopLegend("Preamble CINR over Time");
            cinr.SetLeftLegend("CINR (dB)");

            // SPECTRUM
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
            // The X data range 0..1023 matches the 1024-slot sp buffer. NewData resets both X
            // ranges to the current FFT size and tuned frequency.
            spec.SetDataRangeX(0, 1023);
            spec.SetLegendRangeX(-5.6, 5.6);
            spec.DrawXLegend = true;
            // Y runs from 0 down to -60 dB. -60 is also the value NewData plots for empty bins.
            spec.SetDataRangeY(0, -60);

            // PREAMBLE MULTIPATH
            mpath = new MultipathGrid(this.pnlWPMultipath, 1);            
            mpath.Left = 0;
            mpath.Top = 0;
            mpath.Width = this.pnlWPMultipath.Width;
            mpath.Height = this.pnlWPMultipath.Height;
            mpath.Visible = true;
            mpath.Enabled = true;
            mpath.DrawTracker = false;
            mpath.TopLegendStr = "Time (symbols)";
            mpath.LeftLegendStr = "% of Correlated Power";
            mpath.BottomLegendStr = "Time (us)";
            mpath.SetDataRangeX(0, 1023);
            // Y is a percentage of the total correlated power, shown from 100 at the top down to
            // 0.
            mpath.SetDataRangeY(100, 0);

            rssi.Slide += new TemporalWBar.SlideEventHandler(rssi_Slide);
            cinr.Slide += new TemporalWBar.SlideEventHandler(cinr_Slide);
            mpath.Slide += new MultipathGrid.SlideEventHandler(mpath_Slide);
            spec.Slide += new Grid.SlideEventHandler(spec_Slide);

            // Matches rbRssi, which the designer sets as the checked radio button.
            ShowcaseRssi();            
        }

        /// <summary>
        /// Direction -1 brings in the multipath panel, and +1 brings in the RSSI panel. The first
        /// SetProcessingMode flag is set only when moving to multipath and the second only when
        /// moving to spectrum; the radio handlers use the same pairing. Slides leave the radio
        /// buttons unchanged, so a later resize restores whichever panel is checked.
        /// </summary>
        private void cinr_Slide(object sender, TemporalWBar.SlideEventArgs e)
        {
            switch (e.Direction)
            {
                case -1:
                    WiMax.SetProcessingMode(true, false, false);
                    this.SlideLeft(this.pnlWPCinr, this.pnlWPMultipath);
                    break;
                case 1:
                    WiMax.SetProcessingMode(false, false, false);
                    this.SlideRight(this.pnlWPCinr, this.pnlWPRssi);
                    break;
            }
        }

        /// <summary>
        /// From RSSI, -1 goes to CINR and +1 goes to spectrum.
        /// </summary>
        private void rssi_Slide(object sender, TemporalWBar.SlideEventArgs e)
        {
            switch (e.Direction)
            {
                case -1:
                    WiMax.SetProcessingMode(false, false, false);
                    this.SlideLeft(this.pnlWPRssi, this.pnlWPCinr);
                    break;
                case 1:
                    WiMax.SetProcessingMode(false, true, false);
                    this.SlideRight(this.pnlWPRssi, this.pnlWPSpectrum);
                    break;
            }
        }

        /// <summary>
        /// From multipath, -1 goes to spectrum and +1 goes to RSSI.
        /// </summary>
        private void mpath_Slide(object sender, MultipathGrid.SlideEventArgs e)
        {
            switch (e.Direction)
            {
                case -1:
                    WiMax.SetProcessingMode(false, true, false);
                    this.SlideLeft(this.pnlWPMultipath, this.pnlWPSpectrum);
                    break;
                case 1:
                    WiMax.SetProcessingMode(false, false, false);
                    this.SlideRight(this.pnlWPMultipath, this.pnlWPRssi);
                    break;
            }
            
        }

        /// <summary>
        /// From spectrum, -1 goes to RSSI and +1 goes to multipath.
        /// </summary>
        private void spec_Slide(object sender, Grid.SlideEventArgs e)
        {
            switch (e.Direction)
            {
                case -1:
                    WiMax.SetProcessingMode(false, false, false);
                    this.SlideLeft(this.pnlWPSpectrum, this.pnlWPRssi);
                    break;
                case 1:
                    WiMax.SetProcessingMode(true, false, false);
                    this.SlideRight(this.pnlWPSpectrum, this.pnlWPMultipath);
                    break;
            }
        }

        /// <summary>
        /// Starts p2 just beyond the right edge, below the scan button, at full control width. It
        /// then moves both panels left in 100 equal steps. p1 stays visible but ends one width
        /// off-screen to the left.
        /// </summary>
        private void SlideLeft(Panel p1, Panel p2)
        {
            int steps = 100, i;

            p2.Visible = true;
            p2.Enabled = true;
            p2.Top = this.btnReturnToScan.Bottom + 1;
            p2.Left = this.Width;
            p2.Height = this.Height - p2.Top;
            p2.Width = this.Width;

            // Integer division can leave a remainder: a width of 950 gives a delta of 9, so the
            // loop moves only 900. A width under 100 gives a delta of 0. The final assignments
            // below snap both panels into place in every case.
            int delta = this.Width / steps;
            for (i = 0; i < steps; i++)
            {
                p1.Left -= delta;
                p2.Left -= delta;
                this.Invalidate();
            }
            p1.Left = -1 * this.Width;
            p2.Left = 0;
        }

        /// <summary>
        /// Mirror of SlideLeft. p2 starts one width to the left, and both panels move right.
        /// </summary>
        private void SlideRight(Panel p1, Panel p2)
        {
            int steps = 100, i;

            p2.Visible = true;
            p2.Enabled = true;
            p2.Top = this.btnReturnToScan.Bottom + 1;
            p2.Left = -1 * this.Width;
            p2.Height = this.Height - p2.Top;
            p2.Width = this.Width;

            int delta = this.Width / steps;
            for (i = 0; i < steps; i++)
            {
                p1.Left += delta;
                p2.Left += delta;
                this.Invalidate();
            }
            p1.Left = this.Width;
            p2.Left = 0;
        }

        /// <summary>
        /// Engage and Disengage are passed only to the two time charts. The multipath and spectrum
        /// grids are not affected.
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

        // Process New WiMaxData
        //
        public void NewData(WiMaxData data)
        {
            int n;

            // Every displayed value comes from the first entry of data.Pa.
            this.tbPreamble.Text = data.Pa[0].index.ToString();
            this.tbCellID.Text = this.GetCellID(data.Pa[0].index).ToString();
            this.tbSegment.Text = this.GetSegment(data.Pa[0].index).ToString();
            this.tbFrequency.Text = WiMax.Rf.MHz(WiMax.SingleFrequency).ToString("F02") + " MHz";
            this.tbCinr.Text = data.Pa[0].cinr.ToString("F02");
            this.tbRssi.Text = data.Pa[0].rssi.ToString("F02");

            // The cast to short truncates toward zero, so an RSSI of -72.6 is plotted as -72.
            rssi.SetPoint((short)data.Pa[0].rssi);
            cinr.SetPoint((short)data.Pa[0].cinr);

            // The multipath grid is rebuilt only when the NewMp flag is set. The flag is cleared
            // afterwards, so the same data is not redrawn on the next call.
            if (data.NewMp == true)
            {
                uint size;
                double total;

                total = 0.0;
                // One third of the FFT size: 1024 gives 341 bins. The bins fill mp, which has 1024
                // slots.
                size = (uint)(data.FFT_Size / 3);
                mpath.SetDataRangeX(0, size);
                mpath.AllocateArrays(size);
                // The first pass sums MagSq over all bins. The second pass turns each bin into its
                // percentage of that sum.
                for (n = 0; n < size; n++)
                {
                    total += data.Mp[n].MagSq;
                }
                for (uint i = 0; i < size; i++)
                {
                    mp[i] = data.Mp[i].MagSq / total;
                    mp[i] *= 100.0;
                    // Rotates bins by 70% of size. With size 341, the offset is 341*70/100 = 238
                    // (integer math), so bin 0 is plotted at x 238 and bin 103 wraps to x 0.
                    mpath.SetPoint((i + size * 70 / 100) % size, 0, (int)mp[i]);
                }
                mpath.Display();
                this.Invalidate();
                data.NewMp = false;
            }

            double start, span;
            int f;
            if (data.NewSpec == true)
            {
                f = data.FFT_Size;
                spec.SetDataRangeX(0, (uint)f);
                start = WiMax.Rf.MHz(WiMax.SingleFrequency);

                // A 1024-point FFT is shown over 11.2 MHz, and any other size over 5.6 MHz. Both
                // are centred on the tuned frequency: 2500 MHz with 1024 points gives 2494.4 to
                // 2505.6.
                if (f == 1024)
                    span = 11.2;
                else
                    span = 5.6;
                spec.SetLegendRangeX(start - (span / 2.0), start + (span / 2.0));

                // Without a positive total, the points are left unchanged, but NewSpec is still
                // cleared below.
                if (data.SpecTotal > 0)
                {
                    for (uint i = 0; i < f; i++)
                    {
                        // Zero bins get the -60 floor because the log of zero is undefined.
                        // Otherwise the value is the bin's share of the total in dB: a share of
                        // 0.001 gives -30.
                        if (data.Spec[i] == 0)
                        {
                            this.sp[i] = -60;
                        }
                        else
                        {
                            this.sp[i] = 10 * Math.Log10((double)data.Spec[i] /
                                data.SpecTotal);
                        }                        
                        // Swaps the two halves of the data. With f = 1024, bin 0 is plotted at x
                        // 512 and bin 512 at x 0. sp holds 1024 entries, so f must not exceed
                        // that.
                        spec.SetPoint(0, (i + (uint)f / 2) % (uint)f, 0, (int)this.sp[i]);
                    }
                    spec.Display();
                    this.Invalidate();
                }
                data.NewSpec = false;
            }
        }

        private void WiMaxPreamble_Resize(object sender, EventArgs e)
        {            
            this.ResizeGraphs();
        }

        /// <summary>
        /// Below 96, the cell ID is the index modulo 32 (70 gives 6). From 96 up, it is the index
        /// minus 96 (100 gives 4).
        /// </summary>
        private int GetCellID(int index)
        {
            if (index < 96)
                return (index % 32);
            else
                return (index - 96);
        }

        /// <summary>
        /// Below 96, the segment is the index divided by 32 (70 gives 2). From 96 up, it is the
        /// cell ID modulo 3 (100 gives 4 % 3 = 1).
        /// </summary>
        private int GetSegment(int index)
        {
            if (index < 96)
                return (index / 32);
            else
                return (GetCellID(index) % 3);
        }

        /// <summary>
        /// Reapplies the layout for the checked radio button, so the enlarged panel follows the
        /// control's new size. If no button is checked, nothing changes.
        /// </summary>
        private void ResizeGraphs()
        {            
            if (this.rbRssi.Checked == true)            
                ShowcaseRssi();
            else if (this.rbCinr.Checked == true)
                ShowcaseCinr();
            else if (this.rbMultipath.Checked == true)
                ShowcaseMultipath();
            else if (this.rbSpectrum.Checked == true)
                ShowcaseSpectrum();            
        }

        /// <summary>
        /// Each Showcase method hides three chart panels and enlarges the fourth.
        /// </summary>
        public void ShowcaseRssi()
        {
            this.MinMultipath();
            this.MinSpectrum();
            this.MaxRssi();
            this.MinCinr();            
        }

        public void ShowcaseCinr()
        {
            this.MinMultipath();
            this.MinSpectrum();
            this.MinRssi();
            this.MaxCinr();            
        }

        public void ShowcaseMultipath()
        {
            this.MaxMultipath();
            this.MinSpectrum();
            this.MinRssi();
            this.MinCinr();            
        }

        public void ShowcaseSpectrum()
        {
            this.MinMultipath();
            this.MaxSpectrum();
            this.MinRssi();
            this.MinCinr();
        }

        /// <summary>
        /// The enlarged panel runs from the right edge of pnlWPTop to the control's right edge at
        /// full height. It starts at Top 0, not below the scan button as slid-in panels do.
        /// </summary>
        private void MaxRssi()
        {
            if (this.rssi != null)
            {
                this.pnlWPRssi.Visible = true;
                this.pnlWPRssi.Enabled = true;
                this.pnlWPRssi.Top = 0;
                this.pnlWPRssi.Left = this.pnlWPTop.Right;
                this.pnlWPRssi.Height = this.Height;
                this.pnlWPRssi.Width = this.Width - this.pnlWPTop.Right;
            }
        }

        /// <summary>
        /// Only hides and disables the panel; its bounds stay as they were.
        /// </summary>
        private void MinRssi()
        {
            if (this.rssi != null)
            {
                this.pnlWPRssi.Visible = false;
                this.pnlWPRssi.Enabled = false;
            }
        }

        private void MaxCinr()
        {
            if (this.cinr != null)
            {
                this.pnlWPCinr.Visible = true;
                this.pnlWPCinr.Enabled = true;
                this.pnlWPCinr.Top = 0;
                this.pnlWPCinr.Left = this.pnlWPTop.Right;
                this.pnlWPCinr.Height = this.Height;
                this.pnlWPCinr.Width = this.Width - this.pnlWPTop.Right;
            }
        }

        private void MinCinr()
        {
            if (this.cinr != null)
            {
                this.pnlWPCinr.Visible = false;
                this.pnlWPCinr.Enabled = false;
            }
        }

        private void MaxMultipath()
        {
            if (this.mpath != null)
            {
                this.pnlWPMultipath.Visible = true;
                this.pnlWPMultipath.Enabled = true;
                this.pnlWPMultipath.Top = 0;
                this.pnlWPMultipath.Left = this.pnlWPTop.Right;
                this.pnlWPMultipath.Height = this.Height;
                this.pnlWPMultipath.Width = this.Width - this.pnlWPTop.Right;
            }
        }

        private void MinMultipath()
        {
            if (this.mpath != null)
            {
                this.pnlWPMultipath.Visible = false;
                this.pnlWPMultipath.Enabled = false;
            }
        }

        private void MaxSpectrum()
        {
            if (this.spec != null)
            {
                this.pnlWPSpectrum.Visible = true;
                this.pnlWPSpectrum.Enabled = true;
                this.pnlWPSpectrum.Top = 0;
                this.pnlWPSpectrum.Left = this.pnlWPTop.Right;
                this.pnlWPSpectrum.Height = this.Height;
                this.pnlWPSpectrum.Width = this.Width - this.pnlWPTop.Right;
            }
        }

        private void MinSpectrum()
        {
            if (this.spec != null)
            {
                this.pnlWPSpectrum.Visible = false;
                this.pnlWPSpectrum.Enabled = false;
            }
        }

        protected virtual void OnAction(ActionEventArgs e)
        {
            this.Action(this, e);
        }

        private void btnReturnToScan_Click(object sender, EventArgs e)
        {
            this.OnAction(new ActionEventArgs(1, 0));
        }

        private void btnReturnToChannel_Click(object sender, EventArgs e)
        {
            this.OnAction(new ActionEventArgs(2, 0));
        }

        private void WiMaxPreamble_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void btnSpectrum_Click(object sender, EventArgs e)
        {
            this.ShowcaseSpectrum();
        }

        /// <summary>
        /// CheckedChanged fires on both the button losing the check and the one gaining it. The
        /// Checked test makes only the newly selected button act.
        /// </summary>
        private void rbRssi_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbRssi.Checked == true)
            {
                this.ShowcaseRssi();
                WiMax.SetProcessingMode(false, false, false);
            }
        }

        private void rbCinr_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbCinr.Checked == true)
            {
                this.ShowcaseCinr();
                WiMax.SetProcessingMode(false, false, false);
            }
        }

        private void rbMultipath_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbMultipath.Checked == true)
            {
                this.ShowcaseMultipath();
                // Multipath sets the first processing flag, spectrum sets the second, and RSSI and
                // CINR clear all three.
                WiMax.SetProcessingMode(true, false, false);
            }
        }

        private void rbSpectrum_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbSpectrum.Checked == true)
            {
                this.ShowcaseSpectrum();
                WiMax.SetProcessingMode(false, true, false);
            }
        }

        /// <summary>
        /// Keeps the chart filling its panel. The null check covers resizes that happen before the
        /// constructor creates the chart.
        /// </summary>
        private void pnlWPRssi_Resize(object sender, EventArgs e)
        {
            if (this.rssi != null)
            {
                this.rssi.Left = 0;
                this.rssi.Top = 0;
                this.rssi.Width = this.pnlWPRssi.Width;
                this.rssi.Height = this.pnlWPRssi.Height;
            }
        }

        private void pnlWPCinr_Resize(object sender, EventArgs e)
        {
            if (this.cinr != null)
            {
                this.cinr.Left = 0;
                this.cinr.Top = 0;
                this.cinr.Width = this.pnlWPCinr.Width;
                this.cinr.Height = this.pnlWPCinr.Height;
            }

        }

        private void pnlWPMultipath_Resize(object sender, EventArgs e)
        {
            if (this.mpath != null)
            {
                this.mpath.Left = 0;
                this.mpath.Top = 0;
                this.mpath.Width = this.pnlWPMultipath.Width;
                this.mpath.Height = this.pnlWPMultipath.Height;
            }
        }

        private void pnlWPSpectrum_Resize(object sender, EventArgs e)
        {
            if (this.spec != null)
            {
                this.spec.Left = 0;
                this.spec.Top = 0;
                this.spec.Width = this.pnlWPSpectrum.Width;
                this.spec.Height = this.pnlWPSpectrum.Height;
            }
        }
    }
}
