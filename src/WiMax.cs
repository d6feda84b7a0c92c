/*
 * Talks to a connected measurement unit over a `Portal` by building small command packets and
 * decoding the records it sends back, keeping all device state in static fields. Each outgoing
 * packet starts with a command byte and is passed to `Port.Write` (or an explicit `Portal`
 * argument) with the count of bytes filled. Incoming records arrive through `ProcessRecord`, which
 * picks a store routine by record id and updates the shared fields, such as the frequency-list
 * index, the trigger flags and the battery state. Scan settings and the scan frequency list are
 * also persisted through `Save` and reloaded through `Restore`. `SetPortalReference` should run
 * before the senders that use `Port` without a null check.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;


namespace YellowFinRemoteManager
{
    static class WiMax
    {

        #region Command Parameters

        public static byte SingleIndex = 0;
        public static bool GPSError = false;
        public static bool ChannelListFlipped = false;

        public static string FirmwareVersion = "Not Acquired";
        public static char[] chFirmwareVersion = new char[16];

        public static string SerialNumber = "Not Acquired";
        public static char[] chSerialNumber = new char[6];

        public static string MACString = "";

        /// <summary>
        /// Set only by `SetGPSPower` when it is asked to power off, before the packet is written.
        /// </summary>
        public static bool Closing = false;                       // Used to determine if shutDown command sent

        public static bool GPSPowerIsOff = false;

        #region Commands

        #region Commands (operational)
        public const int cmdGetFirmwareVersion      = 1;
        public const int cmdGetSerialNumber         = 2;
        public const int cmdSetMode                 = 3;
        public const int cmdSetFrequency            = 4;
        public const int cmdGetFrequency            = 5;
        public const int cmdSetScanData             = 6;
        public const int cmdGetBandData             = 7;
        public const int cmdSetGPSPower             = 9;
        public const int cmdGetBatteryLevel         = 10;
        public const int cmdSetProcessingFlags      = 12;
        public const int cmdSetSingleIndex          = 13;
        public const int cmdSetWiFrequency          = 14;
        public const int cmdGetWiFrequency          = 15;
        public const int cmdSetWiParms              = 32;
        public const int cmdSetSingleParms          = 34;
        #endregion Commands (operational)



        #region Response Definitions
        public const int rspGetFirmwareVersion      = 1;
        public const int rspGetSerialNumber         = 2;
        public const int rspSetMode                 = 3;
        public const int rspSetFrequency            = 4;
        public const int rspSetScanData             = 6;
        public const int rspGetBandData             = 7;
        public const int rspSetGPSPower             = 9;
        public const int rspGetBatteryLevel         = 10;
        public const int rspSetProcessingFlags      = 12;                  
        public const int rspSetSingleIndex          = 13;
        public const int rspSetWiFrequency          = 14;
        public const int rspGetWiFrequency          = 15;
        public const int rspGPSData                 = 16;
        public const int rspSpectrumData            = 19;
        public const int rspWiMaxData               = 22;
        public const int rspSingleIndexData         = 23;
        public const int rspLteData                 = 24;
        public const int rspSetWiParms              = 32;
        public const int rspWiFrequencyChanged      = 33;

        #endregion Response Definitions

        #endregion Commands

        #region Modes

        public const byte IDLE_MODE = 0;
        public const byte SPECTRUM_MODE = 3;
        public const byte WIMAX_MODE = 5;
        public const byte SINGLE_INDEX_MODE = 6;

        #endregion Modes

        /// <summary>
        /// Shared receive buffers: each one is refilled by the matching store routine in
        /// `ProcessRecord`, and `SpecParms` also supplies the scan packet built in `SetScanData`.
        /// </summary>
        public static SpectrumData SpecData = new SpectrumData();
        public static SpectrumParms SpecParms = new SpectrumParms();
        public static WiMaxData WiData = new WiMaxData();
        public static LteData LtData = new LteData();
        public static GPSData ThisGPS = new GPSData();
        public static RF Rf = new RF();
        public static Portal Port = null;

        private const int NOISE_ARRAY_MAX = 200;

        public static bool TriggerOn = false;
        public static bool TriggerWaiting = false;

        public static short ChannelPower = 0;
        public static ushort CurrentChannel = 0;

        /// <summary>
        /// Becomes true the first time a firmware-version record is processed; nothing here resets
        /// it.
        /// </summary>
        public static bool ItsAlive = false;

        /// <summary>
        /// `Noise` and `Interval` are indexed by `CurrentChannel` in `StoreSNRData`, so the channel
        /// number must stay below 200.
        /// </summary>
        public static short[] Noise = new short[NOISE_ARRAY_MAX];
        public static uint[] Interval = new uint[NOISE_ARRAY_MAX];

        public static bool FrequencyListUpdated = false;

        public static bool FrequencyListAccess = true;

        /// <summary>
        /// `AddFrequency` stops at this count even though `FrequencyList` has room for 50 entries.
        /// </summary>
        public const int FREQUENCY_LIST_MAX = 16;
        public const int MAX_FREQUENCIES = 16;

        /// <summary>
        /// Number of valid entries at the front of `FrequencyList`; clearing the list only resets
        /// this count and leaves old values in the array.
        /// </summary>
        public static byte FrequencyListLength = 0;
        /// <summary>
        /// Position in `FrequencyList` of the frequency the unit is on. It is reset to 0 by
        /// `SetSingleIndex` and updated from the unit's single-index and frequency-changed records.
        /// </summary>
        public static byte FrequencyListIndex = 0;

        public static uint[] FrequencyList = new uint [50];
        public static uint SingleFrequency = 0x0000C288;
        public static byte CurrentPreamble = 0;

        /// <summary>
        /// Filled only from the unit's reply to `GetFrequencyList`, separately from the locally
        /// edited `FrequencyList`.
        /// </summary>
        public static byte ReportedFrequencyListLength = 0;
        public static uint[] ReportedFrequencyList = new uint[50];


        /// <summary>
        /// Must be called before `GetFirmwareVersion` or `GetBatteryLevel`, which write through
        /// `Port` without checking for null. The other senders here skip the write while `Port` is
        /// null.
        /// </summary>
        public static void SetPortalReference(ref Portal p)
        {
            Port = p;
        }

        public static byte Bandwidth = 10;
        public static ushort FFT = 1024;

        #endregion Command Parameters

        #region PROTOCOL COMMANDS

        public static string Unit_MAC = "";
        public static string IP_Address = "";
        public static UInt16 TcpPort = 0;
        public static string ConnectionDate = "";
        public static string ConnectionTime = "";



        /// <summary>
        /// Dispatches one received record by its id; most command and response ids share the same
        /// number, so the `cmd` constants double as reply ids. Unknown ids and acknowledgements
        /// with no payload of interest fall through with no effect. The returned value is always 0.
        /// Handlers index `data` directly, so each record must carry at least the bytes its handler
        /// reads.
        /// </summary>
        public static short ProcessRecord(int id, byte[] data, uint bytes)
        {
            short error = 0;
            switch (id)
            {
                case cmdGetFirmwareVersion:
                    StoreFirmwareVersion(data, bytes);
                    ItsAlive = true;
                    break;

                case cmdGetSerialNumber:
                    StoreSerialNumber(data, bytes);
                    break;

                case cmdSetMode:
                    // The mode is taken from the unit's reply rather than from `SetMode`, so
                    // `CurrentMode` changes only once the unit confirms; the noise tables are
                    // cleared on every mode change.
                    CurrentMode = data[0];
                    InitializeNoiseData();
                    break;

                case cmdSetFrequency:
                    StoreCurrentFrequency(data, bytes);
                    break;

                case cmdSetWiFrequency:
                    break;

                case cmdSetScanData:
                    break;

                case rspSpectrumData:
                    StoreSpectrumData(data, bytes);
                    break;

                case cmdGetBandData:
                    StoreBandData(data, bytes);
                    break;

                case cmdGetBatteryLevel:
                    StoreBatteryLevel(data, bytes);
                    break;

                case cmdSetGPSPower:
                    // A zero status byte in the GPS power reply marks a GPS error; any other value
                    // clears it.
                    if (data[0] == 0)
                        GPSError = true;
                    else
                        GPSError = false;
                    break;

                case rspGPSData:
                    StoreGPSData(data, bytes);
                    break;

                case cmdSetProcessingFlags:
                    break;

                case rspWiMaxData:
                    StoreWiMaxData(data, bytes);
                    break; 


                case cmdGetWiFrequency:
                    StoreFrequencyList(data, bytes);
                    break;

                case cmdSetSingleIndex:     
                    StoreSetSingleIndexData(data, bytes);
                    break;


                case rspSingleIndexData:
                    // Single-index records share the WiMAX payload format and are loaded into the
                    // same `WiData` buffer.
                    StoreWiMaxData(data, bytes);
                    break;


                case rspWiFrequencyChanged:
                    StoreWiMaxFrequency(data, bytes);
                    break;

                case rspLteData:
                    LtData.Load(data, bytes);
                    break;

                default:
                    break;

            }
            return error;

        }


        /// <summary>
        /// Zeroes all 200 entries of both tables.
        /// </summary>
        public static void InitializeNoiseData()
        {
            for (int i = 0; i < NOISE_ARRAY_MAX; i++)
            {
                Noise[i] = 0;
                Interval[i] = 0;
            }
        }

        public static void GetFirmwareVersion()
        {
            byte[] packet = new byte[1];
            packet[0] = cmdGetFirmwareVersion;
            Port.Write(packet, 1);
        }

        /// <summary>
        /// Unlike `GetFirmwareVersion`, this and `GetBandData` write to the `Portal` passed in
        /// rather than to `Port`.
        /// </summary>
        public static void GetSerialNumber(ref Portal p)
        {
            byte[] packet = new byte[1];
            packet[0] = cmdGetSerialNumber;
            p.Write(packet, 1);
        }


        public static void GetBandData(ref Portal p)
        {
            byte[] packet = new byte[1];
            packet[0] = cmdGetBandData;
            p.Write(packet, 1);
        }

        public static void GetBatteryLevel()
        {
            byte[] packet = new byte[1];
            packet[0] = cmdGetBatteryLevel;
            Port.Write(packet, 1);
        }

        public static void SetGPSPower(byte power_on, ref Portal p)
        {
            byte[] packet = new byte[2];
            packet[0] = cmdSetGPSPower;
            packet[1] = power_on;
            // Marking the session as closing comes before the write, so a reply that arrives while
            // powering down already sees the flag.
            if (power_on == 0)
                Closing = true;                 // blocks Battery Data if not active.
            p.Write(packet, 2);
        }     
        
        public static void SetMode(byte mode)
        {
            byte[] packet = new byte[2];
            packet[0] = cmdSetMode;
            packet[1] = mode;
            if (Port != null)
                Port.Write(packet, 2);
        }

        /// <summary>
        /// Sends a three-byte packet: command, index and a zero byte. The local preamble and list
        /// index are updated even when no port is attached, and the list index returned by the unit
        /// later overwrites this reset.
        /// </summary>
        public static void SetSingleIndex(byte index)
        {
            byte[] packet = new byte[3];
            packet[0] = cmdSetSingleIndex;
            packet[1] = index;
            packet[2] = 0;
            if (Port != null)
                Port.Write(packet, 3);

            FrequencyListIndex = 0;
            CurrentPreamble    = index;
        }

        #region trigger commands

        /// <summary>
        /// Each trigger setter changes `SpecParms` and then resends the whole scan configuration
        /// through `SetScanData`, which also persists it. Turning the trigger on marks it as
        /// waiting until a spectrum record flagged as trigger data arrives.
        /// </summary>
        public static void SetTriggerOn()
        {
            SpecParms.SetTriggerOn();
            TriggerOn = true;
            TriggerWaiting = true;
            SetScanData();
        }

        public static void SetTriggerOff()
        {
            SpecParms.SetTriggerOff();
            TriggerOn = false;
            TriggerWaiting = false;
            SetScanData();
        }

        public static void SetTriggerLevel(short level)
        {
            SpecParms.SetTriggerValue(level);
            SetScanData(); 
        }

        public static void SetTriggerDelay(ushort delay)
        {
            SpecParms.SetTriggerDelay(delay);
            SetScanData();
        }

        #endregion trigger commands

        /// <summary>
        /// Only records the value in the step units used by `FrequencyList`; nothing is sent until
        /// `SendSingleFrequency`.
        /// </summary>
        public static void QueueFrequency(uint frequency)
        {
            SingleFrequency = frequency;
        }

        public static void QueueFrequency(double frequency)
        {
            // Converts MHz to the nearest 0.05 MHz step: 2490.0 gives 49800.
            SingleFrequency = (uint)Math.Round(frequency / RF.STEP_MHZ);
        }


        /// <summary>
        /// The cast keeps the low eight bits, so 300 becomes 44. The index is sent later by
        /// `SendSingleParameters`.
        /// </summary>
        public static void QueueIndex(int index)
        {
            SingleIndex = (byte)index;
        }


        /// <summary>
        /// Packs the three options into bit flags in byte 1: multipath is 1, per-index CINR is 2
        /// and preamble map is 4. All three together give 7, and none gives 0. Byte 2 is always 0.
        /// </summary>
        public static void SetProcessingMode(bool multipath, bool ind_cinr, bool preamble_map)
        {
            byte[] packet = new byte[3];
            packet[0] = cmdSetProcessingFlags;
            packet[1] = 0;
            packet[2] = 0;
            if (multipath)
                packet[1] |= 1;
            if(ind_cinr)
                packet[1] |= 2;
            if (preamble_map)
                packet[1] |= 4;
            if (Port != null)
                Port.Write(packet, 3);
        }


        /// <summary>
        /// Sends the queued `SingleIndex` together with `SingleParms.Flags` as one three-byte
        /// packet.
        /// </summary>
        public static void SendSingleParameters()
        {
            byte[] packet = new byte[3];
            packet[0] = cmdSetSingleParms;
            packet[1] = SingleIndex;
            packet[2] = SingleParms.Flags;
            if (Port != null)
                Port.Write(packet, 3);
        }


        /// <summary>
        /// Byte 1 is 1 for a bandwidth of 5 and 2 for any other value, so 10 and 20 both send 2.
        /// `Toolbox.ToBytes` places the 16-bit FFT size at bytes 2 and 3, giving a four-byte
        /// packet.
        /// </summary>
        public static void SetWiMaxParms(byte bandwidth, ushort fft)
        {
            byte[] packet = new byte[4];
            packet[0] = cmdSetWiParms;

            if (bandwidth == 5)
                packet[1] = 1;
            else
                packet[1] = 2;

            Toolbox.ToBytes(fft, ref packet, 2);

            if (Port != null)
                Port.Write(packet, 4);
        }




        public static void ClearFrequencyList()
        {
            FrequencyListLength = 0;
        }


        /// <summary>
        /// Returns -1 and leaves the list unchanged once 16 entries are held, otherwise appends and
        /// returns 0. Duplicates are not checked.
        /// </summary>
        public static int AddFrequency(double frequency)
        {
            if (FrequencyListLength == FREQUENCY_LIST_MAX)
                return -1;

            // Frequencies are stored in 0.05 MHz steps, rounded to the nearest step; 2490 MHz
            // becomes 49800.
            FrequencyList[FrequencyListLength] = (uint)Math.Round(frequency / RF.STEP_MHZ);
            FrequencyListLength++;
            return 0;
        }



        /// <summary>
        /// On the first call only, the list is rebuilt from the saved scan list, or from a single
        /// 2490 MHz entry when nothing is saved. Later calls send whatever the user has edited
        /// since. Saved entries are in step units and are multiplied back to MHz so that
        /// `AddFrequency` can round them again. More than 16 saved entries are dropped by
        /// `AddFrequency`.
        /// </summary>
        public static void SendFrequencyList()
        {
            if(FrequencyListUpdated == false)
            {
                ClearFrequencyList();

                int savedCount = RetrieveScanListCountRegistry();

                if(savedCount > 0)
                {
                    for(int i=0;i<savedCount;i++)
                    {
                        AddFrequency(RetrieveScanListRegistry(i) * RF.STEP_MHZ);
                    }
                }
                else
                    AddFrequency(2490);
 
                FrequencyListUpdated = true;            // Don't Update each time, user can follow through with "send"
            }

            // Layout is the command, the count, then 4 bytes per frequency. One entry gives a
            // 6-byte packet and 16 entries give 66, well inside the 512-byte buffer. Every entry
            // and the count are saved on each send, even when no port is attached.
            short index = 0;
            byte[] packet = new byte[512];
            packet[index++] = cmdSetWiFrequency;
            packet[index++] = FrequencyListLength;
            for(int i = 0; i < FrequencyListLength; i++)
            {
                Toolbox.ToBytes(FrequencyList[i], ref packet, index); index += 4;
                UpdateScanListRegistry(i, (int)FrequencyList[i]);
            }  
            UpdateScanListCountRegistry(FrequencyListLength);

            if (Port != null)
                Port.Write(packet, index);
        }




        /// <summary>
        /// Reuses the list command with a count of 1, so the unit receives a one-entry list of
        /// `SingleFrequency` while the local `FrequencyList` is left as it is. The packet is 6
        /// bytes.
        /// </summary>
        public static void SendSingleFrequency()
        {
            short index = 0;
            byte[] packet = new byte[16];
            packet[index++] = cmdSetWiFrequency;
            packet[index++] = 1;
            Toolbox.ToBytes(WiMax.SingleFrequency, ref packet, index); index += 4;

            if (Port != null)
                Port.Write(packet, index);
        }




        /// <summary>
        /// Only the command byte is sent; the second buffer byte is never written.
        /// </summary>
        public static void GetFrequencyList()
        {
            byte[] packet = new byte[2];
            packet[0] = cmdGetWiFrequency;
            if (Port != null)
                Port.Write(packet, 1);
        }




        /// <summary>
        /// Persistence helpers write or read one integer under a fixed or index-suffixed tag such
        /// as `ScanList0` or `ScanList1`. A write is skipped silently when `Save.Open` does not
        /// return 0, and a read returns its default when `Restore.Open` does not return 0.
        /// </summary>
        private static void UpdateScanListCountRegistry(int value)
        {
            if (Save.Open() == 0)
            {
                string tag  = "ScanListCount";
                Save.Value(tag, value);
                Save.Close();
            }
        }




        private static int RetrieveScanListCountRegistry()
        {
            int output = 0;
            if(Restore.Open() == 0)
            {
                string tag = "ScanListCount";
                output = Restore.Value(tag, 0);
                Restore.Close();
            }
            return output;
        }




        private static void UpdateScanListRegistry(int index, int value)
        {
            if (Save.Open() == 0)
            {
                string tag = "ScanList" + index.ToString();
                Save.Value(tag, value);
                Save.Close();
            }
        }


        private static int RetrieveScanListRegistry(int index)
        {
            int output = 0;
            if (Restore.Open() == 0)
            {
                string tag = "ScanList" + index.ToString();
                output = Restore.Value(tag, 0);
                Restore.Close();
            }
            return output;
        }


        private static void UpdateAHScanListRegistry(int index, int state)
        {
            if (Save.Open() == 0)
            {
                string tag = "AHScanList" + index.ToString();
                Save.Value(tag, state);
                Save.Close();
            }
        }


        private static void UpdateBGScanListRegistry(int index, int state)
        {
            if (Save.Open() == 0)
            {
                string tag = "BGScanList" + index.ToString();
                Save.Value(tag, state);
                Save.Close();
            }
        }


        private static int RetrieveAHScanListRegistry(int index)
        {
            int output = 0;
            if (Restore.Open() == 0)
            {
                string tag = "AHScanList" + index.ToString();
                output = Restore.Value(tag, 0);
                Restore.Close();
            }
            return output;
        }

        /// <summary>
        /// Unlike the `AH` lookup, the default here is 1, both when the key is missing and when the
        /// store cannot be opened.
        /// </summary>
        private static int RetrieveBGScanListRegistry(int index)
        {
            int output = 1;
            if (Restore.Open() == 0)
            {
                string tag = "BGScanList" + index.ToString();
                output = Restore.Value(tag, 1);
                Restore.Close();
            }
            return output;
        }


        /// <summary>
        /// Divides the input by 5 before testing the frequency bands, matching the values built by
        /// `BG_ToStep` and `AH_ToStep`. For example, 12060 gives 2412 and then channel
        /// (2412-2407)/5 = 1, 12185 gives channel 6, 12420 gives 2484 and maps to channel 14, and
        /// 26000 gives 5200 and then (5200-5000)/5 = 40. Results from 3000 up to 4999 all map to 1,
        /// and integer division truncates values between channels down.
        /// </summary>
        public static UInt16 StepToChannel(UInt32 s)
        {
            uint freq= s/5;
            ushort response;


            if (freq < 3000)
            {
                if (freq == 2484)
                {
                    response = 14;
                }
                else
                {
                    uint channel = freq - 2407;
                    channel = channel / 5;
                    response = (ushort)channel;
                }
            }
            else
            {
                if (freq >= 5000)
                {
                    uint channel = freq - 5000;
                    channel = channel / 5;
                    response = (ushort)channel;
                }
                else
                {
                    response = 1;
                }
            }
            return response;
        }



        /// <summary>
        /// Channels below 14 are spaced 5 apart from 2412, so channel 1 gives 2412*5 = 12060 and
        /// channel 6 gives 12185. Channel 14 and above all give 2484*5 = 12420.
        /// </summary>
        private static uint BG_ToStep(int channel)
        {
            uint response;
            if (channel < 14)
                response = (uint)(2412 + ((channel - 1) * 5)) * 5;
            else
                response = 2484 * 5;

            return response;
        }




        /// <summary>
        /// Channel 36 gives (5000+180)*5 = 25900, which `StepToChannel` maps back to 36.
        /// </summary>
        private static uint AH_ToStep(int channel)
        {
            return (uint)((5000 + (channel * 5))* 5);
        }


        #region ScanData Commands

        /// <summary>
        /// Saved values override the built-in defaults such as -80 for trigger power, 48000 for the
        /// start bin and 2000 bins. `Stride` is always forced to 1. When `Restore.Open` fails,
        /// `SpecParms` keeps its current values, and the scan is still sent and saved by
        /// `SetScanData`.
        /// </summary>
        public static void InitializeScanData()
        {
            if (Restore.Open() == 0)
            {
                SpecParms.TriggerPower = Restore.Value("ScanData_TrigPower", (Int16)(-80));
                SpecParms.TriggerDelay = Restore.Value("ScanData_TrigDelay", (UInt16)0);
                SpecParms.RefLevel = Restore.Value("ScanData_RefLevel", (Int16)(-70));
                SpecParms.Ranges = (byte)Restore.Value("ScanData_Ranges", 1);
                SpecParms.StartBin = (uint)Restore.Value("ScanData_StartBin", 48000);
                SpecParms.NumberOfBins = (uint)Restore.Value("ScanData_NumberOfBins", 2000);
                SpecParms.Stride = 1;
                SpecParms.Samples = Restore.Value("ScanData_Samples", (UInt16)800);
                SpecParms.ResBW = Restore.Value("ScanData_ResBW", (UInt16)100);       // .01 precision            

                Restore.Close();
            }

            SetScanData();
        }


        /// <summary>
        /// `SpecParms.CreatePacket` fills the buffer from offset 1, after the command byte, and its
        /// return value plus that one byte is the length written. After sending, every scan field
        /// is saved so that `InitializeScanData` can restore it at the next start.
        /// </summary>
        public static void SetScanData()
        {
            byte[] packet = new byte[32];
            int index = SpecParms.CreatePacket(ref packet, 1);

            packet[0] = cmdSetScanData;
            if (Port != null)
                Port.Write(packet, index + 1);


            if (Save.Open() == 0)
            {
                Save.Value("ScanData_Flags", SpecParms.Flags);
                Save.Value("ScanData_TrigPower", SpecParms.TriggerPower);
                Save.Value("ScanData_TrigDelay", SpecParms.TriggerDelay);
                Save.Value("ScanData_RefLevel", SpecParms.RefLevel);
                Save.Value("ScanData_Ranges", SpecParms.Ranges);
                Save.Value("ScanData_StartBin", (int)SpecParms.StartBin);
                Save.Value("ScanData_NumberOfBins", (int)SpecParms.NumberOfBins);
                Save.Value("ScanData_Stride", 1);
                Save.Value("ScanData_Samples", SpecParms.Samples);
                Save.Value("ScanData_ResBW", SpecParms.ResBW);      
                Save.Close();
            }

        }


        /// <summary>
        /// These setters change one `SpecParms` value and then resend and persist the whole scan
        /// configuration. Each returns 0 whatever the outcome.
        /// </summary>
        public static double SetCenterFrequency(double frequency)
        {
            SpecParms.SetCenterFrequency(frequency);
            SetScanData();
            return 0;
        }

        public static double SetSpan(double frequency)
        {
            SpecParms.SetSpan(frequency);
            SetScanData();
            return 0;
        }

        public static double SetStart(double frequency)
        {
            SpecParms.SetStart(frequency);
            SetScanData();
            return 0;
        }

        public static double SetStop(double frequency)
        {
            SpecParms.SetStop(frequency);
            SetScanData();
            return 0;
        }

        public static int SetResBW(UInt16 resbw)
        {
            SpecParms.SetResBW(resbw);
            SetScanData();
            return 0;
        }

        public static int SetRefLvl(Int16 reflvl)
        {
            SpecParms.SetRefLvl(reflvl);
            SetScanData();
            return 0;
        }

        #endregion ScanData Commands 



        #region StoreResponse Commands

        /// <summary>
        /// Copies characters up to the first NUL byte, so "1.2" followed by NUL and padding stores
        /// "1.2". The field is cleared first, so a record that starts with NUL leaves it empty.
        /// </summary>
        private static void StoreFirmwareVersion(byte[] data, uint length)
        {
            string output = System.Text.Encoding.ASCII.GetString(data, 0, (int)length);
            FirmwareVersion = "";


            for (int i = 0; i < output.Length; i++)
            {
                if (output[i] == 0)
                    return;
                else
                    FirmwareVersion = FirmwareVersion + output[i];
            }
        }


        /// <summary>
        /// Always decodes the first 6 bytes as ASCII, ignoring `length`.
        /// </summary>
        private static void StoreSerialNumber(byte[] data, uint length)
        {
            SerialNumber = System.Text.Encoding.ASCII.GetString(data, 0, 6);
        }

        /// <summary>
        /// The 4-byte value is read in the machine's byte order by `BitConverter` and converted to
        /// a channel through `StepToChannel`. That channel later indexes the noise tables.
        /// </summary>
        private static void StoreCurrentFrequency(byte[] data, uint length)
        {
            UInt32 frequency = System.BitConverter.ToUInt32(data, 0);
            CurrentChannel = StepToChannel(frequency);
            System.Diagnostics.Debug.WriteLine(frequency.ToString());
        }


        /// <summary>
        /// Completes the wait started by `SetTriggerOn`: a loaded block flagged as trigger data
        /// clears `TriggerWaiting`, and any other block leaves it set.
        /// </summary>
        private static void StoreSpectrumData(byte[] data, uint length)
        {
            SpecData.Load(data, length);
            if(SpecData.TriggerData == true)
                TriggerWaiting = false;
        }

        /// <summary>
        /// Byte 0 is the preamble index and byte 1 is the position in the frequency list.
        /// </summary>
        private static void StoreSetSingleIndexData(byte[] data, uint length)
        {
            CurrentPreamble = data[0];
            FrequencyListIndex = data[1];
        }

        private static void StoreWiMaxData(byte[] data, uint length)
        {
            WiData.Load(data, length);
        }

        /// <summary>
        /// Searches the local list for the reported frequency. With duplicates the last match wins,
        /// and with no match the index keeps its old value.
        /// </summary>
        private static void StoreWiMaxFrequency(byte[] data, uint length)
        {
            UInt32 frequency = System.BitConverter.ToUInt32(data, 0);

            for (byte i = 0; i < FrequencyListLength; i++)
            {
                if(FrequencyList[i] == frequency)
                    FrequencyListIndex = i;
            }
        }



        /// <summary>
        /// Byte 0 is the count, followed by 4-byte frequencies. Copying stops at the count, at the
        /// 50-slot array or at the bytes actually available. With length 9 and a count of 3, only
        /// two entries fit, since 1+4+4 = 9, so the reported length becomes 2. An empty record sets
        /// the length to 0.
        /// </summary>
        private static void StoreFrequencyList(byte[] data, uint length)
        {
            int index = 0;
            int available = (int)Math.Min(length, (uint)data.Length);
            if (available < 1)
            {
                ReportedFrequencyListLength = 0;
                return;
            }
            byte count = data[index++];
            byte stored = 0;
            while (stored < count && stored < ReportedFrequencyList.Length && index + 4 <= available)
            {
                ReportedFrequencyList[stored++] = System.BitConverter.ToUInt32(data, index);
                index += 4;
            }
            ReportedFrequencyListLength = stored;
        }   

           

        private static void DebugWiMaxData(byte[] data, uint length)
        {
            WiData.DebugLoad(data, length);
        }

        /// <summary>
        /// Reads 7 bytes: flags at 0, then 16-bit percent, battery voltage and supply voltage at
        /// offsets 1, 3 and 5. When `Battery` reports low, the port is closed before the two
        /// blocking message boxes are shown.
        /// </summary>
        private static void StoreBatteryLevel(byte[] data, uint length)
        {
            Battery.Flags = data[0];
            Battery.Percent = System.BitConverter.ToUInt16(data, 1);
            Battery.BatteryVoltage = System.BitConverter.ToUInt16(data, 3);
            Battery.LoadSupplyVoltage(System.BitConverter.ToUInt16(data, 5));
            if (Battery.Low)
            {
                Port.Close();
                MessageBox.Show("WiMax Battery Low, Hardware Shut Down!");
                MessageBox.Show("Restart application after charging battery or connecting A/C power source.");
            }
        }

        /// <summary>
        /// The band record is loaded into `Rf` first, and only then passed to `SpecParms.LoadRf`,
        /// so the scan parameters see the new values.
        /// </summary>
        private static void StoreBandData(byte[] data, uint length)
        {
            Rf.Load(data, length);
            SpecParms.LoadRf(ref Rf);
        }

        private static void StoreGPSData(byte[] data, uint length)
        {
            ThisGPS.Load(data, length);
        }


        /// <summary>
        /// The raw 16-bit value is divided by 16 with integer truncation toward zero, so -200
        /// becomes -12 and 100 becomes 6. The 32-bit interval follows at offset 2, and both values
        /// are stored at `CurrentChannel`. The return value is always 0.
        /// </summary>
        private static Int16 StoreSNRData(byte[] data, uint length)
        {
            Int16 Snr = (Int16) (System.BitConverter.ToInt16(data, 0)/16);
            Noise[CurrentChannel] = Snr;
            Interval[CurrentChannel] = System.BitConverter.ToUInt32(data, 2);
            return 0;
        }
        #endregion StoreResponse Commands

        #region color scheme

        /// <summary>
        /// Holds 16 colours, the same count as `FREQUENCY_LIST_MAX`.
        /// </summary>
        public static Color[] FrequencyColor = new Color[]
        {
            Color.Magenta,
            Color.Green,
            Color.Red,
            Color.Yellow,
            Color.LightBlue,
            Color.LightGreen,
            Color.Orange,
            Color.LightYellow,
            Color.DarkBlue,
            Color.DarkGreen,
            Color.DarkRed,
            Color.Brown,
            Color.SkyBlue,
            Color.SeaGreen,
            Color.Purple,
            Color.BurlyWood
        };

        #endregion color scheme

        /// <summary>
        /// Starts idle and changes only when `ProcessRecord` handles the unit's mode reply.
        /// </summary>
        public static byte CurrentMode = IDLE_MODE;
        #endregion PROTOCOL COMMANDS
    }
}
