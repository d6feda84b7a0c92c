/*
 * Keeps one value per id, each with the time it was last set, and paints one bar per id in
 * ascending id order. SetValue stores both the value and its time. WatchDog uses that time to
 * remove stale ids and then repaints. Bar heights are clamped to the fixed range, but each label
 * shows the raw value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// One bar per id, drawn on the panel handed to its constructor, for values in dBm from -120
    /// to -20. WatchDog drops the bars not set for fall_off_time seconds.
    /// </summary>
    public class BarChart : Control
    {
        private const double TOP = -20;
        private const double BOTTOM = -120;

        /// <summary>
        /// Being sorted by key is what orders the bars left to right by id. Every key here also has
        /// a matching entry in updated.
        /// </summary>
        internal SortedDictionary<uint, double> values = new SortedDictionary<uint, double>();
        private Dictionary<uint, DateTime> updated = new Dictionary<uint, DateTime>();

        public BarChart(Control parent)
        {
            Parent = parent;
            BackColor = Color.Black;
            ForeColor = Color.White;
            DoubleBuffered = true;
        }

        public void SetValue(uint id, double value)
        {
            values[id] = value;
            updated[id] = DateTime.Now;
        }

        public void WatchDog(int fall_off_time)
        {
            // Iterating a copy of the keys lets entries be removed inside the loop; removing from
            // a Dictionary while enumerating it directly throws.
            foreach (uint id in updated.Keys.ToList())
            {
                // The comparison is strictly greater than: with fall_off_time 10, an id set 10.5 s
                // ago is removed and one set exactly 10 s ago stays.
                if ((DateTime.Now - updated[id]).TotalSeconds > fall_off_time)
                {
                    values.Remove(id);
                    updated.Remove(id);
                }
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int top = 20, bottom = Height - 20;
            // Math.Max keeps the divisor at least 1 when there are no bars. For example, Width 400
            // with 3 bars gives 133 px slots.
            int width = Width / Math.Max(values.Count, 1);
            int i = 0;
            using (Brush text = new SolidBrush(ForeColor))
            {
                foreach (KeyValuePair<uint, double> bar in values)
                {
                    // Clamps to the range and maps it to 0..1. For example, -70 gives (-70 + 120)
                    // / 100 = 0.5, -130 gives 0 and -10 gives 1.
                    double share = (Math.Max(BOTTOM, Math.Min(TOP, bar.Value)) - BOTTOM) / (TOP - BOTTOM);
                    int height = (int)(share * (bottom - top));
                    // The colour follows the bar's position, not its id, so an id's colour changes
                    // when a lower id appears or is removed.
                    using (Brush fill = new SolidBrush(WiMax.FrequencyColor[i % WiMax.FrequencyColor.Length]))
                        g.FillRectangle(fill, i * width + 4, bottom - height, Math.Max(width - 8, 1), height);
                    g.DrawString(bar.Value.ToString("F01"), Font, text, i * width + 4, bottom - height - 15);
                    g.DrawString("ID " + bar.Key, Font, text, i * width + 4, bottom + 3);
                    i++;
                }
            }
        }
    }
}
