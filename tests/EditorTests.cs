/*
 * Drives the frequency list editor through its controls: each line entered becomes a list row, the
 * unit buttons reformat the rows, and Set List sends the list to a Loopback unit and saves it to
 * the settings. Settings are cleared first, so the saved values read back at the end come from
 * this run only.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace YellowFinRemoteManager.Tests
{
    public class EditorTests
    {
        /// <summary>
        /// Simulates pressing Enter in the frequency box by writing the line and then calling the
        /// non-public KeyUp handler through reflection with Keys.Return.
        /// </summary>
        private static void TypeLine(FrequencyList editor, string line)
        {
            TextBox text = Screens.Find<TextBox>(editor, "tbFrequency");
            text.Text = line;
            typeof(FrequencyList).GetMethod("tbFrequency_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(editor, new object[] { text, new KeyEventArgs(Keys.Return) });
        }

        [Fact]
        public void EnterAddsAUnitSwitchConvertsAndSetAsCurrentListSendsAndSaves()
        {
            Loopback.ClearSettings();
            using (Loopback unit = new Loopback())
            using (FrequencyList editor = new FrequencyList())
            {
                unit.Connect();
                // Marks the list as already updated; ProtocolTests shows that with this false the
                // first send goes out with the saved list instead of the user's.
                WiMax.FrequencyListUpdated = true;
                editor.Show();
                ListBox list = Screens.Find<ListBox>(editor, "lbList");

                TypeLine(editor, "2490");
                TypeLine(editor, "not a number");
                TypeLine(editor, "2000.1");
                // A line that is not a number still adds a row, shown as 0.00, and each row is
                // shown in MHz with two decimals.
                Assert.Equal(new[] { "2490.00", "0.00", "2000.10" }, list.Items.Cast<string>());

                Screens.Find<RadioButton>(editor, "rbkHz").Checked = true;
                Assert.Equal("2490000.00", list.Items[0]);
                Screens.Find<RadioButton>(editor, "rbGHz").Checked = true;
                // In GHz, 2000.1 MHz shows as 2.0001, so this format keeps more than two decimals
                // where they are needed.
                Assert.Equal(new[] { "2.49", "0.00", "2.0001" }, list.Items.Cast<string>());
                Screens.Find<RadioButton>(editor, "rbMHz").Checked = true;
                Assert.Equal("2000.10", list.Items[2]);

                // 2000.1 MHz goes out as step 40002, not truncated to 40001.
                Screens.Find<Button>(editor, "btnSetList").PerformClick();
                // The frame is the command byte, the count 3, then each step as four little-endian
                // bytes at offsets 2, 6 and 10; a step is MHz times 20, so 2490 gives 49800,
                // 2000.1 gives 40002, and the invalid row gives 0.
                byte[] packet = unit.ReadFrame();
                Assert.Equal(new byte[] { WiMax.cmdSetWiFrequency, 3 }, packet.Take(2));
                Assert.Equal(new uint[] { 49800, 0, 40002 }, new[] { 2, 6, 10 }.Select(i => BitConverter.ToUInt32(packet, i)));
                // Sending the list also hides the editor.
                Assert.False(editor.Visible);
            }
            Restore.Open();
            Assert.Equal(3, Restore.Value("ScanListCount", 0));
            Assert.Equal(49800, Restore.Value("ScanList0", 0));
            Restore.Close();
        }
    }
}
