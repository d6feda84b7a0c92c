/*
 * Calls WiMax.ProcessRecord directly with each kind of unit reply and checks the static state it
 * leaves. Then checks the commands WiMax sends to a Loopback unit for the battery, the frequency
 * list and the scan settings. Settings are cleared and WiMax.SpecParms is reset where a test
 * depends on them, because WiMax state is static and shared by tests that run one at a time.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace YellowFinRemoteManager.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// Builds a set-frequency command as it goes on the wire: the command byte, the entry
        /// count, then each step as four little-endian bytes, so two steps give 10 bytes.
        /// </summary>
        private static byte[] ListPacket(params uint[] steps)
        {
            byte[] packet = new byte[2 + 4 * steps.Length];
            packet[0] = WiMax.cmdSetWiFrequency;
            packet[1] = (byte)steps.Length;
            for (int i = 0; i < steps.Length; i++)
                BitConverter.GetBytes(steps[i]).CopyTo(packet, 2 + 4 * i);
            return packet;
        }

        [Fact]
        public void ProcessRecordStoresTheUnitsReplies()
        {
            // The trailing zero bytes of the version text are not kept, and a firmware reply also
            // marks the unit as alive.
            WiMax.ProcessRecord(WiMax.rspGetFirmwareVersion, Encoding.ASCII.GetBytes("V2.10\0\0\0"), 8);
            Assert.Equal("V2.10", WiMax.FirmwareVersion);
            Assert.True(WiMax.ItsAlive);

            WiMax.ProcessRecord(WiMax.rspGetSerialNumber, Encoding.ASCII.GetBytes("YF1234"), 6);
            Assert.Equal("YF1234", WiMax.SerialNumber);

            // Dropping the command byte leaves the reply's data, the count and then the steps: 1 +
            // 4 × 2 = 9 bytes.
            byte[] list = ListPacket(49800, 52000).Skip(1).ToArray();
            WiMax.ProcessRecord(WiMax.rspGetWiFrequency, list, 9);
            Assert.Equal(2, WiMax.ReportedFrequencyListLength);
            Assert.Equal(52000u, WiMax.ReportedFrequencyList[1]);
            // A reply cut short keeps only its whole entries.
            WiMax.ProcessRecord(WiMax.rspGetWiFrequency, list, 7);
            // With 7 bytes, the count byte leaves 6, room for one whole entry, so the length is 1
            // even though the count byte says 2.
            Assert.Equal(1, WiMax.ReportedFrequencyListLength);

            // The first byte sets the current preamble and the second sets the position in the
            // frequency list.
            WiMax.ProcessRecord(WiMax.rspSetSingleIndex, new byte[] { 7, 1 }, 2);
            Assert.Equal(7, WiMax.CurrentPreamble);
            Assert.Equal(1, WiMax.FrequencyListIndex);

            // The reply to a set-frequency stores the channel and opens no dialog.
            Assert.True(Task.Run(() => WiMax.ProcessRecord(WiMax.rspSetFrequency, BitConverter.GetBytes(12185u), 4)).Wait(5000));
            Assert.Equal(6, WiMax.CurrentChannel);

            WiMax.ClearFrequencyList();
            WiMax.AddFrequency(2490);
            WiMax.AddFrequency(2600);
            // 2490 MHz is step 49800, so the reported change finds list position 0.
            WiMax.ProcessRecord(WiMax.rspWiFrequencyChanged, BitConverter.GetBytes(49800u), 4);
            Assert.Equal(0, WiMax.FrequencyListIndex);
            // A frequency not in the list leaves the position as it is.
            WiMax.ProcessRecord(WiMax.rspWiFrequencyChanged, BitConverter.GetBytes(1u), 4);
            Assert.Equal(0, WiMax.FrequencyListIndex);
        }

        [Fact]
        public void BandSpectrumAndGpsRecordsAreDecoded()
        {
            // Band data, 2410 to 2450 MHz, pulls the default scan (2400 to 2500 MHz) inside it.
            WiMax.SpecParms = new SpectrumParms();
            // Band 48200 to 49000 is 2410 to 2450 MHz, so the scan becomes start step 48200 with
            // 49000 - 48200 = 800 bins.
            WiMax.ProcessRecord(WiMax.rspGetBandData, BitConverter.GetBytes(48200u).Concat(BitConverter.GetBytes(49000u)).ToArray(), 8);
            Assert.Equal(2410.0, WiMax.Rf.MHz(WiMax.Rf.Low));
            Assert.Equal(48200u, WiMax.SpecParms.StartBin);
            Assert.Equal(800u, WiMax.SpecParms.NumberOfBins);

            // A spectrum record whose first byte is 0 leaves the trigger waiting, and one whose
            // first byte is 1 clears it. The levels are the words after the first byte, 10,0 and
            // 0xEC,0xFF, read little-endian as 10 and -20.
            WiMax.SetTriggerOn();
            WiMax.ProcessRecord(WiMax.rspSpectrumData, new byte[] { 0, 10, 0, 0xEC, 0xFF }, 5);
            Assert.True(WiMax.TriggerWaiting);
            WiMax.ProcessRecord(WiMax.rspSpectrumData, new byte[] { 1, 10, 0, 0xEC, 0xFF }, 5);
            Assert.False(WiMax.TriggerWaiting);
            Assert.Equal(new short[] { 10, -20 }, WiMax.SpecData.Levels);

            // Coordinates are sent in millionths of a degree: 51500000 gives 51.5 and -120000
            // gives -0.12.
            WiMax.ProcessRecord(WiMax.rspGPSData, BitConverter.GetBytes(51500000).Concat(BitConverter.GetBytes(-120000)).ToArray(), 8);
            Assert.Equal(51.5, WiMax.ThisGPS.Latitude);
            Assert.Equal(-0.12, WiMax.ThisGPS.Longitude);
        }

        [Fact]
        public void LowBatteryClosesThePort()
        {
            using (Loopback unit = new Loopback())
            {
                unit.Connect();
                // Byte 1 is the percent and bytes 3 and 4 are the voltage, 0x0E10 little-endian.
                WiMax.ProcessRecord(WiMax.rspGetBatteryLevel, new byte[] { 0, 80, 0, 0x10, 0x0E, 0x2C, 0x01 }, 7);
                Assert.Equal(80, Battery.Percent);
                Assert.Equal(0x0E10, Battery.BatteryVoltage);

                // A record with first byte 1 and 5 percent makes the program close its connection.
                // DismissingMessages closes any modal message box the call opens, so the call can
                // return.
                Loopback.DismissingMessages(() =>
                    WiMax.ProcessRecord(WiMax.rspGetBatteryLevel, new byte[] { 1, 5, 0, 0, 0, 0, 0 }, 7));
                Assert.True(unit.Closed());
                // Later commands go nowhere.
                WiMax.GetBatteryLevel();
            }
        }

        [Fact]
        public void FirstSendReloadsTheSavedListALaterOneSendsTheUsers()
        {
            // The saved list holds 2490 and 2600 MHz as steps 49800 and 52000.
            Loopback.ClearSettings();
            Save.Open();
            Save.Value("ScanListCount", 2);
            Save.Value("ScanList0", 49800);
            Save.Value("ScanList1", 52000);
            Save.Close();
            using (Loopback unit = new Loopback())
            {
                unit.Connect();
                // With the flag false, the first send goes out with the saved list, not with the
                // 2700 MHz entry just added.
                WiMax.FrequencyListUpdated = false;
                WiMax.ClearFrequencyList();
                WiMax.AddFrequency(2700);

                WiMax.SendFrequencyList();
                Assert.Equal(ListPacket(49800, 52000), unit.ReadFrame());

                // The second send carries the user's list, 2490 MHz as 49800, and saves it, so the
                // count read back is 1.
                WiMax.ClearFrequencyList();
                WiMax.AddFrequency(2490);
                WiMax.SendFrequencyList();
                Assert.Equal(ListPacket(49800), unit.ReadFrame());
            }
            Restore.Open();
            Assert.Equal(1, Restore.Value("ScanListCount", 0));
            Restore.Close();
        }

        [Fact]
        public void InitializeScanDataSendsTheSavedSettingsAndSavesThem()
        {
            // Only the reference level is saved here; the other fields come from the defaults of a
            // new SpectrumParms.
            Loopback.ClearSettings();
            Save.Open();
            Save.Value("ScanData_RefLevel", -50);
            Save.Close();
            using (Loopback unit = new Loopback())
            {
                unit.Connect();
                WiMax.SpecParms = new SpectrumParms();
                WiMax.InitializeScanData();

                // The 23-byte frame holds the trigger power at offset 2, the reference level at 6,
                // the start step at 9 and the bin count at 13, all little-endian; 48000 and 2000
                // cover 2400 to 2500 MHz.
                byte[] packet = unit.ReadFrame();
                Assert.Equal(23, packet.Length);
                Assert.Equal(WiMax.cmdSetScanData, packet[0]);
                Assert.Equal(-80, BitConverter.ToInt16(packet, 2));
                Assert.Equal(-50, BitConverter.ToInt16(packet, 6));
                Assert.Equal(48000u, BitConverter.ToUInt32(packet, 9));
                Assert.Equal(2000u, BitConverter.ToUInt32(packet, 13));
                Assert.Equal(800, BitConverter.ToUInt16(packet, 19));
                Assert.Equal(100, BitConverter.ToUInt16(packet, 21));

                // Sending also writes the settings back, defaults included.
                Restore.Open();
                Assert.Equal(-80, Restore.Value("ScanData_TrigPower", (Int16)0));
                Assert.Equal(48000, Restore.Value("ScanData_StartBin", 0));
                Restore.Close();

                // A narrower span keeps the center, 2450 MHz.
                WiMax.SetSpan(50);
                // A 50 MHz span is 1000 steps, and the center 2450 MHz is step 49000; 49000 less
                // half of 1000 gives the start, 48500.
                packet = unit.ReadFrame();
                Assert.Equal(48500u, BitConverter.ToUInt32(packet, 9));
                Assert.Equal(1000u, BitConverter.ToUInt32(packet, 13));
            }
        }
    }
}
