using System;
using System.Windows.Forms;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// The multipath graph: a Grid with the given number of traces, each point a bar.
    /// </summary>
    public class MultipathGrid : Grid
    {
        public MultipathGrid(Control parent, int traces) : base(parent, traces)
        {
        }

        public void SetPoint(uint x, int trace, int value)
        {
            SetPoint(trace, x, 0, value);
        }
    }
}
