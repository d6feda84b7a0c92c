/*
 * Feeds a WiMax preamble record to the preamble screen and checks the boxes it fills, then checks
 * the processing-flag commands that its radio buttons and graph slides send to a Loopback unit.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace YellowFinRemoteManager.Tests
{
    public class PreambleScreenTests
    {
        [Fact]
        public void NewDataFillsTheBoxesAndARadioButtonSendsTheProcessingMode()
        {
            using (Loopback unit = new Loopback())
            using (Form form = new Form())
            {
                unit.Connect();
                WiMaxPreamble screen = new WiMaxPreamble(form);
                form.Show();
                // The record goes through WiMaxData.Load rather than being built field by field,
                // so the screen gets values as Load decodes them.
                byte[] packet = { 1, 0, 3, 0, 100, 0, 0, 4, 0, 4, 0, 200, 0, 0xBC, 0xFC };
                WiMaxData data = new WiMaxData();
                data.Load(packet, (uint)packet.Length);

                screen.NewData(data);
                Assert.Equal("100", Screens.Find<TextBox>(screen, "tbPreamble").Text);
                Assert.Equal("4", Screens.Find<TextBox>(screen, "tbCellID").Text);
                Assert.Equal("1", Screens.Find<TextBox>(screen, "tbSegment").Text);
                // The CINR and RSSI boxes show two decimals.
                Assert.Equal("12.50", Screens.Find<TextBox>(screen, "tbCinr").Text);
                Assert.Equal("-52.25", Screens.Find<TextBox>(screen, "tbRssi").Text);

                // Multipath sends flags 1 and spectrum sends flags 2, each followed by a 0 byte,
                // one frame per change.
                Screens.Find<RadioButton>(screen, "rbMultipath").Checked = true;
                Assert.Equal(new byte[] { WiMax.cmdSetProcessingFlags, 1, 0 }, unit.ReadFrame());
                Screens.Find<RadioButton>(screen, "rbSpectrum").Checked = true;
                Assert.Equal(new byte[] { WiMax.cmdSetProcessingFlags, 2, 0 }, unit.ReadFrame());

                // Sliding to either time graph (RSSI to CINR, CINR back to RSSI) turns every flag off.
                foreach (string slide in new[] { "rssi_Slide", "cinr_Slide" })
                {
                    // The slide handlers are non-public, so the test calls them through
                    // reflection, passing -1 for the RSSI graph and 1 for the CINR graph.
                    typeof(WiMaxPreamble).GetMethod(slide, BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(screen, new object[] { null, new Grid.SlideEventArgs(slide == "rssi_Slide" ? -1 : 1) });
                    Assert.Equal(new byte[] { WiMax.cmdSetProcessingFlags, 0, 0 }, unit.ReadFrame());
                }
            }
        }
    }
}
