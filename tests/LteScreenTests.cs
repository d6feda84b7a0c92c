/*
 * Exercises the two LTE screens. The channel screen keeps one list row and one bar per base id,
 * raises the chosen id through its Action event, and drops bases that stop reporting. The base
 * screen shows one base's values and delay profile and sends single-mode commands to a Loopback
 * unit.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace YellowFinRemoteManager.Tests
{
    public class LteScreenTests
    {
        [Fact]
        public void ChannelScreenKeepsOneRowAndBarPerBaseAndRaisesTheChosenID()
        {
            using (Form form = new Form())
            {
                LteChannel channel = new LteChannel(form);
                form.Show();
                int action = 0, chosen = 0;
                channel.Action += (sender, e) => { action = e.Action; chosen = e.Value; };

                channel.NewData(Screens.Base(201, -70, 0));
                channel.NewData(Screens.Base(17, -90, 0));
                channel.NewData(Screens.Base(201, -72, 0));
                GUIList list = Screens.Find<GUIList>(channel);
                BarChart bars = Screens.Find<BarChart>(channel);
                // Base 201 arrives twice but keeps a single row, in first-seen order, and its
                // second reading, -72, replaces -70 in the RSSI column.
                Assert.Equal(new[] { "201", "17" }, list.Items.Cast<ListViewItem>().Select(row => row.Text));
                Assert.Equal("-72.00", list.Items[0].SubItems[1].Text);
                // The bar chart holds one value per base, with its keys in ascending order.
                Assert.Equal(new uint[] { 17, 201 }, bars.values.Keys);
                Assert.Equal(-72.0, bars.values[201]);

                // Choosing row 1, which is base 17, raises action 2 with that id.
                Screens.Choose(list, 1);
                Assert.Equal(2, action);
                Assert.Equal(17, chosen);

                // After the pause, base 201 is over a second old while 17 has just been refreshed,
                // so WatchDog(1) removes only 201, from both the list and the chart.
                Thread.Sleep(1100);
                channel.NewData(Screens.Base(17, -88, 0));
                channel.WatchDog(1);
                Assert.Equal(new[] { "17" }, list.Items.Cast<ListViewItem>().Select(row => row.Text));
                Assert.Equal(new uint[] { 17 }, bars.values.Keys);
            }
        }

        [Fact]
        public void BaseScreenShowsTheBaseAndSendsTheSingleParameters()
        {
            using (Loopback unit = new Loopback())
            using (Form form = new Form())
            {
                unit.Connect();
                LteBase screen = new LteBase(form);
                form.Show();
                // The frequency box shows this value as 2490.00 MHz, which is 49800 / 20.
                WiMax.SingleFrequency = 49800;

                // An impulse in the third multipath bin is 32 x 2 = 64 samples late in the delay
                // profile, drawn 409 further on.
                short[] impulse = new short[128];
                // The words come in real and imaginary pairs, so index 4 is the real part of bin
                // 2, the third bin.
                impulse[4] = 1000;
                screen.NewData(Screens.Base(42, -70, LteData.MULTIPATH_FOLLOWS, impulse));
                Assert.Equal("42", Screens.Find<TextBox>(screen, "tbID").Text);
                // LteRecord writes RSSI -70 and RSRP -70 - 20 = -90 in sixteenths, as -1120 and
                // -1440, and the screen shows them back in dBm.
                Assert.Equal("-70.00", Screens.Find<TextBox>(screen, "tbRssi").Text);
                Assert.Equal("-90.00", Screens.Find<TextBox>(screen, "tbRsrp").Text);
                Assert.Equal("2490.00 MHz", Screens.Find<TextBox>(screen, "tbFrequency").Text);
                int[] profile = Screens.Find<MultipathGrid>(screen).to[0];
                Assert.Equal(64 + 409, Array.IndexOf(profile, profile.Max()));
                Assert.Equal(312, profile.Max());

                // Queues base 42, the id the mode commands below carry; each radio button sends
                // that id and its mode byte: multipath 1, spectrum 2 and CINR 0.
                WiMax.QueueIndex(42);
                Screens.Find<RadioButton>(screen, "rbMultipath").Checked = true;
                Assert.Equal(new byte[] { WiMax.cmdSetSingleParms, 42, 1 }, unit.ReadFrame());
                Screens.Find<RadioButton>(screen, "rbSpectrum").Checked = true;
                Assert.Equal(new byte[] { WiMax.cmdSetSingleParms, 42, 2 }, unit.ReadFrame());
                Screens.Find<RadioButton>(screen, "rbCinr").Checked = true;
                Assert.Equal(new byte[] { WiMax.cmdSetSingleParms, 42, 0 }, unit.ReadFrame());
            }
        }
    }
}
