using System;
using System.Windows.Forms;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// A value over time, one bar a second. SetPoint takes the latest value; while engaged, each
    /// tick appends it at the right as a bar and redraws. The defaults fit RSSI in dBm.
    /// </summary>
    public class TemporalWBar : Grid
    {
        public const int POINTS = 60;

        private short[] history = new short[POINTS];
        private short latest = short.MinValue;
        private int yMax = -20;
        private int yMin = -120;
        private Timer clock = new Timer();

        public TemporalWBar(Control parent) : base(parent)
        {
            for (int i = 0; i < POINTS; i++)
                history[i] = short.MinValue;        // drawn as no bar
            SetDataRangeX(0, POINTS - 1);
            SetDataRangeY(yMax, yMin);
            DrawTracker = false;
            TopLegendStr = "RSSI over Time";
            LeftLegendStr = "RSSI (dBm)";
            BottomLegendStr = "Time (s)";
            clock.Interval = 1000;
            clock.Tick += new EventHandler(clock_Tick);
        }

        public void SetPoint(short value)
        {
            latest = value;
        }

        public void Engage()
        {
            clock.Start();
        }

        public void Disengage()
        {
            clock.Stop();
        }

        public void SetYMax(int max)
        {
            yMax = max;
            SetDataRangeY(yMax, yMin);
        }

        public void SetYMin(int min)
        {
            yMin = min;
            SetDataRangeY(yMax, yMin);
        }

        public void SetTopLegend(string legend)
        {
            TopLegendStr = legend;
        }

        public void SetLeftLegend(string legend)
        {
            LeftLegendStr = legend;
        }

        private void clock_Tick(object sender, EventArgs e)
        {
            Array.Copy(history, 1, history, 0, POINTS - 1);
            history[POINTS - 1] = latest;
            for (uint x = 0; x < POINTS; x++)
                SetPoint(0, x, 0, history[x]);
            Display();
        }
    }
}
