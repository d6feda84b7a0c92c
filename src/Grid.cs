/*
 * Draws bar graphs from two arrays per trace. to holds each bar's top, and from holds its base as
 * an offset above the Y bottom. Callers set the X and Y ranges and the points, then call Display
 * to repaint. A to of int.MinValue clamps to the plot bottom, so that position draws with zero
 * height. MouseDown stores the starting X that MouseUp compares against to raise Slide, and
 * MouseMove moves the yellow tracker line.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// A graph drawn on the panel handed to its constructor. Each trace holds one bar per data
    /// position x, rising from the bottom of the Y range to its value, scaled into the data ranges
    /// and framed by the legends. A drag across it of more than a quarter of its width raises Slide: Direction -1
    /// for a drag to the left, 1 for a drag to the right.
    /// </summary>
    public class Grid : Control
    {
        public class SlideEventArgs : EventArgs
        {
            private int direction;

            public SlideEventArgs(int direction)
            {
                this.direction = direction;
            }

            public int Direction
            {
                get { return direction; }
            }
        }

        public delegate void SlideEventHandler(object sender, SlideEventArgs e);
        public event SlideEventHandler Slide;

        public string TopLegendStr = "";
        public string BottomLegendStr = "";
        public string LeftLegendStr = "";
        public bool DrawXLegend = false;
        public bool DrawTracker = true;

        /// <summary>
        /// Both arrays are indexed [trace][x], and AllocateArrays gives them equal lengths.
        /// </summary>
        private int[][] from;
        internal int[][] to;
        /// <summary>
        /// These defaults match the 1024 positions allocated by the constructor.
        /// </summary>
        private double xMin = 0, xMax = 1023;
        private double yTop = 100, yBottom = 0;
        private double legendMin = 0, legendMax = 1023;
        private int dragStart = 0;
        private int trackerX = -1;

        public Grid(Control parent) : this(parent, 1)
        {
        }

        protected Grid(Control parent, int traces)
        {
            from = new int[traces][];
            to = new int[traces][];
            AllocateArrays(1024);
            Parent = parent;
            BackColor = Color.Black;
            ForeColor = Color.White;
            DoubleBuffered = true;
        }

        /// <summary>
        /// Makes room for n data positions in each trace, all without a bar.
        /// </summary>
        public void AllocateArrays(uint n)
        {
            for (int t = 0; t < to.Length; t++)
            {
                from[t] = new int[n];
                to[t] = new int[n];
                for (int x = 0; x < n; x++)
                    to[t][x] = int.MinValue;
            }
        }

        public void SetDataRangeX(double min, double max)
        {
            xMin = min;
            xMax = max;
        }

        public void SetDataRangeY(double top, double bottom)
        {
            yTop = top;
            yBottom = bottom;
        }

        public void SetLegendRangeX(double min, double max)
        {
            legendMin = min;
            legendMax = max;
        }

        /// <summary>
        /// Sets the bar of trace at data position x to run from offset above the bottom of the Y
        /// range to value.
        /// </summary>
        public void SetPoint(int trace, uint x, int offset, int value)
        {
            // x must be below the count last given to AllocateArrays.
            from[trace][x] = offset;
            to[trace][x] = value;
        }

        public void Display()
        {
            Invalidate();
        }

        private Rectangle Plot
        {
            // Leaves margins for the legends: 60 px left, 25 top, 15 right and 35 bottom. The plot
            // is never smaller than 1×1.
            get { return new Rectangle(60, 25, Math.Max(Width - 75, 1), Math.Max(Height - 60, 1)); }
        }

        private int ToY(Rectangle plot, double value)
        {
            // Maps a value linearly into the plot, then clamps it. For example, with Y range -20
            // to -120, plot top 25 and height 200, the value -70 gives 25 + 50 × 200 / 100 = 125.
            double y = plot.Top + (yTop - value) * plot.Height / (yTop - yBottom);
            return (int)Math.Max(plot.Top, Math.Min(plot.Bottom, y));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle plot = Plot;
            for (int i = 1; i < 10; i++)
            {
                // Nine inner lines in each direction divide the plot into tenths.
                g.DrawLine(Pens.DimGray, plot.Left, plot.Top + i * plot.Height / 10, plot.Right, plot.Top + i * plot.Height / 10);
                g.DrawLine(Pens.DimGray, plot.Left + i * plot.Width / 10, plot.Top, plot.Left + i * plot.Width / 10, plot.Bottom);
            }
            g.DrawRectangle(Pens.White, plot);

            using (Brush text = new SolidBrush(ForeColor))
            {
                StringFormat centered = new StringFormat();
                centered.Alignment = StringAlignment.Center;
                g.DrawString(TopLegendStr, Font, text, Width / 2, 5, centered);
                g.DrawString(BottomLegendStr, Font, text, Width / 2, Height - 18, centered);
                g.DrawString(yTop.ToString(), Font, text, 22, plot.Top - 6);
                g.DrawString(yBottom.ToString(), Font, text, 22, plot.Bottom - 6);
                if (DrawXLegend)
                {
                    g.DrawString(legendMin.ToString("F02"), Font, text, plot.Left, plot.Bottom + 3, centered);
                    g.DrawString(legendMax.ToString("F02"), Font, text, plot.Right, plot.Bottom + 3, centered);
                }
                // Moves the origin to the left edge, level with the plot's middle, and rotates so
                // the left legend reads bottom to top.
                g.TranslateTransform(4, plot.Top + plot.Height / 2);
                g.RotateTransform(-90);
                g.DrawString(LeftLegendStr, Font, text, 0, 0, centered);
                // Reset before the bars are drawn so they are not rotated.
                g.ResetTransform();
            }

            // Slot width minus a 1 px gap, at least 1. For example, a 600 px plot over 60
            // positions gives 10 px slots and 9 px bars, while 825 px over 1024 positions gives 1
            // px.
            int width = Math.Max(1, (int)(plot.Width / (xMax - xMin + 1)) - 1);
            for (int t = 0; t < to.Length; t++)
            {
                // Only positions inside both the array and the X range are drawn. Positions below
                // xMin are skipped by the check that follows.
                for (int x = 0; x < to[t].Length && x <= xMax; x++)
                {
                    if (x < xMin)
                        continue;
                    int px = plot.Left + (int)((x - xMin) * plot.Width / (xMax - xMin + 1));
                    int y1 = ToY(plot, yBottom + from[t][x]), y2 = ToY(plot, to[t][x]);
                    // Min and Abs let the bar draw whether its top lies above or below its base.
                    g.FillRectangle(Brushes.Lime, px, Math.Min(y1, y2), width, Math.Abs(y2 - y1));
                }
            }

            if (DrawTracker && trackerX >= plot.Left && trackerX <= plot.Right)
                g.DrawLine(Pens.Yellow, trackerX, plot.Top, trackerX, plot.Bottom);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            dragStart = e.X;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            int dx = e.X - dragStart;
            // The drag must exceed a quarter of the width: on a 400 px control that means more
            // than 100 px. The sign of dx gives the direction.
            if (Math.Abs(dx) > Width / 4 && Slide != null)
                Slide(this, new SlideEventArgs(Math.Sign(dx)));
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (DrawTracker)
            {
                // Repaints on every move so the tracker follows the pointer.
                trackerX = e.X;
                Invalidate();
            }
            base.OnMouseMove(e);
        }
    }
}
