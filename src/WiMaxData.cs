/*
 * Decodes a byte buffer of tagged elements into receiver measurements: detected preambles, a
 * 114-entry preamble map, multipath samples, a spectrum, a total RSSI and two parameters. Each
 * element has a 2-byte id and a 2-byte length that is skipped, so the id alone decides how many
 * payload bytes are consumed. Load and DebugLoad walk the buffer once and write into the arrays
 * that both constructors allocate. A PARAMETERS element changes FFT_Size, which limits the
 * multipath and spectrum elements parsed after it, in the same call or in later ones. A
 * TOTAL_CINR_RSSI element fills the preamble most recently added by PREAMBLE_DETECT.
 */
using System;
using Evrafen;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// One detected preamble entry; index and frequency_offset come from a PREAMBLE_DETECT element,
    /// while cinr and rssi come from a later TOTAL_CINR_RSSI element as raw Int16 values divided by
    /// 16.
    /// </summary>
    public class PreAmble
    {
        public byte index;
        public UInt16 frequency_offset;
        public double cinr;
        public double rssi;

        public bool Updated;
        public UInt32 IdleCount;

        public PreAmble()
        {
            // A fresh slot holds index 0xFF until a PREAMBLE_DETECT element writes it.
            index = 0xFF;
            frequency_offset = 0;
            cinr = 0.0;
            rssi = 0.0;

            Updated = false;
            IdleCount = 0;
        }
        /// <summary>
        /// Copies every field of pa, including Updated and IdleCount, so pa must be non-null.
        /// </summary>
        public PreAmble(PreAmble pa)
        {
            index = pa.index;
            frequency_offset = pa.frequency_offset;
            cinr = pa.cinr;
            rssi = pa.rssi;

            Updated = pa.Updated;
            IdleCount = pa.IdleCount;
        }
    }


    public class PreAmbleMap
    {
        /// <summary>
        /// Filled with raw Int16 values divided by 16 from a PREAMBLE_MAP element; its size of 114
        /// matches the fixed loop bounds in the constructors and parsers.
        /// </summary>
        public double[] map;

        public PreAmbleMap()
        {
            map = new double[114];
        }
    }


    public class WiMaxData
    {
        /// <summary>
        /// Ids handled by the switch in Load and DebugLoad; any other id matches no case, so only
        /// its 4-byte header is consumed and the next id is read straight after it.
        /// </summary>
        public const UInt16 EID_PREAMBLE_DETECT = 1;
        public const UInt16 EID_MULTIPATH = 2;
        public const UInt16 EID_INDIVIDUAL_SPECTRUM = 3;
        public const UInt16 EID_TOTAL_CINR_RSSI = 4;
        public const UInt16 EID_PREAMBLE_MAP = 5;
        public const UInt16 EID_TOTAL_RSSI = 6;
        public const UInt16 EID_PARAMETERS = 7;

        /// <summary>
        /// Length of Mp and Spec and upper bound for FFT_Size; a PARAMETERS element asking for more
        /// is ignored.
        /// </summary>
        public const Int16 MAX_FFT_SIZE = 1024;

        public bool NewMp;
        public bool NewSpec;
        public int SpecTotal;
        public int TotalRssi;

        public bool Triggered;
        public bool MultipathAvailable;
        public bool SpectrumAvailable;
        public bool Mapped;

        /// <summary>
        /// Starts as ten null slots that both constructors fill; PaCount counts how many slots the
        /// latest parse wrote.
        /// </summary>
        public PreAmble[] Pa = new PreAmble[10];
        public PreAmbleMap PaMap = new PreAmbleMap();

        public Complex[] Mp = new Complex[MAX_FFT_SIZE];
        public Int16[] Spec = new Int16[MAX_FFT_SIZE];

        public UInt16 PaCount;
        public UInt16 FFT_Size = (UInt16)MAX_FFT_SIZE;
        public byte Bandwidth = 10;


        /// <summary>
        /// Copies only index and frequency_offset of each preamble, the whole map and the multipath
        /// samples; flags, counts, FFT_Size and Bandwidth keep their initial values, and wmd must
        /// have all ten Pa slots filled.
        /// </summary>
        public WiMaxData(WiMaxData wmd)
        {
            for (Int16 i = 0; i < 10; i++)
            {
                this.Pa[i] = new PreAmble();
                this.Pa[i].index = wmd.Pa[i].index;
                this.Pa[i].frequency_offset = wmd.Pa[i].frequency_offset;
            }
            for (Int16 i = 0; i < 114; i++)
            {
                this.PaMap.map[i] = wmd.PaMap.map[i];
            }
            for (int i = 0; i < MAX_FFT_SIZE; i++)
            {
                this.Mp[i] = new Complex(wmd.Mp[i].re, wmd.Mp[i].im);
                // Spec is not copied: every bin of the new object is set to -120.
                this.Spec[i] = -120;
            }
        }
        /// <summary>
        /// Spec keeps the array's default zeros here, unlike the copy constructor.
        /// </summary>
        public WiMaxData()
        {
            for (Int16 i = 0; i < 10; i++)
            {
                this.Pa[i] = new PreAmble();
            }
            for (Int16 i = 0; i < 114; i++)
            {
                this.PaMap.map[i] = 0.0;
            }
            for (int i = 0; i < MAX_FFT_SIZE; i++)
            {
                this.Mp[i] = new Complex(0, 0);
            }
        }

        /// <summary>
        /// Only the first length bytes of data are meant to be parsed. PaCount restarts at zero on
        /// each call, but flags, Spec, Mp, FFT_Size and Bandwidth keep values from earlier calls
        /// unless an element overwrites them.
        /// </summary>
        public void Load(byte[] data, UInt32 length)
        {
            UInt16 element_id = 0;
            this.PaCount = 0;

            // A read past the end of data makes BitConverter throw; the empty catch ends parsing
            // there and keeps whatever was already written.
            try
            {
                int i = 0;
                // Subtracting an int from the uint length is done in long, so the difference
                // cannot wrap, and the loop ends once i reaches length.
                while ((length - i) > 0)
                {
                    // BitConverter reads in the machine's byte order.
                    element_id = BitConverter.ToUInt16(data, i);
                    i += 2;
                    i += 2;      // Skip the length

                    // A header that reaches the end of the buffer has no payload, so parsing
                    // stops.
                    if (i > (length - 1))
                        break;

                    switch (element_id)
                    {
                        case WiMaxData.EID_PREAMBLE_DETECT:     // Filling up all PAs
                            // With all ten slots used, the 3-byte payload (1 index byte plus a
                            // 2-byte offset) is skipped so that the next header stays aligned.
                            if (this.PaCount >= this.Pa.Length)
                            {
                                i += 3;
                                break;
                            }
                            this.Pa[this.PaCount].index = data[i];
                            i++;
                            // PaCount advances only if the offset starts inside length; a
                            // truncated element leaves its index written but not counted.
                            if (i <= (length - 1))
                            {
                                this.Pa[this.PaCount].frequency_offset = BitConverter.ToUInt16(data, i);
                                this.PaCount++;
                                i += 2;

                                this.Triggered = true;
                            }
                            break;

                        case WiMaxData.EID_MULTIPATH:
                            this.NewMp = true;
                            // Reads FFT_Size/3 re/im pairs of Int16, 4 bytes each; with FFT_Size
                            // 1024 that is 341 pairs, or 1364 payload bytes.
                            for (UInt16 k = 0; k < this.FFT_Size / 3 && k < this.Mp.Length; k++)
                            {
                                this.Mp[k].re = BitConverter.ToInt16(data, i);     // Multipath
                                i += 2;
                                if (i > (length - 1) || i >= length) break;
                                this.Mp[k].im = BitConverter.ToInt16(data, i);     // Multipath
                                i += 2;
                                if (i > (length - 1)) break;
                            }
                            this.MultipathAvailable = true;
                            break;

                        case WiMaxData.EID_INDIVIDUAL_SPECTRUM:
                            this.NewSpec = true;
                            this.SpecTotal = 0;
                            // Reads FFT_Size Int16 bins and sums them into SpecTotal, which is
                            // reset first; the loop stops early when i reaches the end of the
                            // buffer.
                            for (UInt16 k = 0; k < this.FFT_Size && k < this.Spec.Length; k++)
                            {
                                this.Spec[k] = BitConverter.ToInt16(data, i);     // Spec
                                this.SpecTotal += this.Spec[k];
                                i += 2;
                                if (i > (length - 1)) break;
                            }
                            this.SpectrumAvailable = true;
                            break;

                        case WiMaxData.EID_TOTAL_CINR_RSSI:
                            // Without a preamble to attach to, the 4-byte payload is skipped;
                            // otherwise the slot at PaCount - 1 receives the values.
                            if (this.PaCount == 0 || this.PaCount > this.Pa.Length)
                            {
                                i += 4;
                                break;
                            }
                            // Values arrive as Int16 in units of 1/16, so a raw 320 becomes 20.0.
                            this.Pa[this.PaCount - 1].cinr = (double)BitConverter.ToInt16(data, i) / 16;
                            i += 2;
                            if (i <= (length - 1))
                            {
                                this.Pa[this.PaCount - 1].rssi = (double)BitConverter.ToInt16(data, i) / 16;
                                i += 2;
                                if (i > (length - 1)) break;
                            }
                            break;

                        case WiMaxData.EID_PREAMBLE_MAP:
                            for (Int16 j = 0; j < 114; j++)
                            {
                                // 114 Int16 values (228 bytes), each divided by 16 as a double.
                                this.PaMap.map[j] = (double)BitConverter.ToInt16(data, i) / 16;        // PreAmble Map
                                i += 2;
                                if (i > (length - 1)) break;
                            }
                            Mapped = true;
                            break;

                        case WiMaxData.EID_TOTAL_RSSI:
                            // Integer division truncates toward zero, so a raw -1000 gives -62
                            // rather than -62.5.
                            this.TotalRssi = (short)(BitConverter.ToInt16(data, i) / 16);
                            i += 2;
                            break;
                        case WiMaxData.EID_PARAMETERS:
                            // Only a byte of 1 selects bandwidth 5; any other value selects 10.
                            if (data[i] == 1)
                                this.Bandwidth = 5;
                            else
                                this.Bandwidth = 10;
                            i++;
                            if (i <= (length - 1))
                            {
                                UInt16 fftSize = BitConverter.ToUInt16(data, i);
                                // A size such as 2048 is ignored and the previous FFT_Size kept; 0
                                // is accepted and makes later multipath and spectrum loops read
                                // nothing.
                                if (fftSize <= MAX_FFT_SIZE)
                                    this.FFT_Size = fftSize;
                                i += 2;
                            }
                            break;

                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Parses the same layout as Load but never sets Triggered, MultipathAvailable,
        /// SpectrumAvailable or Mapped, and reads FFT_Size multipath pairs instead of FFT_Size/3.
        /// </summary>
        public void DebugLoad(byte[] data, UInt32 length)
        {
            UInt16 element_id = 0;
            this.PaCount = 0;

            try
            {
                int i = 0;
                while ((length - i) > 0)
                {
                    element_id = BitConverter.ToUInt16(data, i);
                    i += 2;
                    i += 2;      // Skip the length

                    if (i > (length - 1))
                        break;

                    switch (element_id)
                    {
                        case WiMaxData.EID_PREAMBLE_DETECT:     // Filling up all PAs
                            if (this.PaCount >= this.Pa.Length)
                            {
                                i += 3;
                                break;
                            }
                            this.Pa[this.PaCount].index = data[i];
                            i++;
                            if (i <= (length - 1))
                            {
                                this.Pa[this.PaCount].frequency_offset = BitConverter.ToUInt16(data, i);
                                this.PaCount++;
                                i += 2;
                            }
                            break;

                        case WiMaxData.EID_MULTIPATH:
                            this.NewMp = true;
                            // Up to FFT_Size pairs of 4 bytes each, capped at the 1024 entries of
                            // Mp.
                            for (UInt16 k = 0; k < this.FFT_Size && k < this.Mp.Length; k++)
                            {
                                this.Mp[k].re = BitConverter.ToInt16(data, i);     // Multipath
                                i += 2;
                                if (i > (length - 1) || i >= length) break;
                                this.Mp[k].im = BitConverter.ToInt16(data, i);     // Multipath
                                i += 2;
                                if (i > (length - 1)) break;
                            }
                            break;

                        case WiMaxData.EID_INDIVIDUAL_SPECTRUM:
                            this.NewSpec = true;
                            this.SpecTotal = 0;
                            for (UInt16 k = 0; k < this.FFT_Size && k < this.Spec.Length; k++)
                            {
                                this.Spec[k] = BitConverter.ToInt16(data, i);     // Spec
                                this.SpecTotal += this.Spec[k];
                                i += 2;
                                if (i > (length - 1)) break;
                            }
                            break;

                        case WiMaxData.EID_TOTAL_CINR_RSSI:
                            if (this.PaCount == 0 || this.PaCount > this.Pa.Length)
                            {
                                i += 4;
                                break;
                            }
                            this.Pa[this.PaCount - 1].cinr = (double)BitConverter.ToInt16(data, i) / 16;
                            i += 2;
                            if (i <= (length - 1))
                            {
                                this.Pa[this.PaCount - 1].rssi = (double)BitConverter.ToInt16(data, i) / 16;
                                i += 2;
                                if (i > (length - 1)) break;
                            }
                            break;

                        case WiMaxData.EID_PREAMBLE_MAP:
                            for (Int16 j = 0; j < 114; j++)
                            {
                                this.PaMap.map[j] = (double)BitConverter.ToInt16(data, i) / 16;        // PreAmble Map
                                i += 2;
                                if (i > (length - 1)) break;
                            }
                            break;

                        case WiMaxData.EID_TOTAL_RSSI:
                            this.TotalRssi = (short)(BitConverter.ToInt16(data, i) / 16);
                            i += 2;
                            break;
                        case WiMaxData.EID_PARAMETERS:
                            if (data[i] == 1)
                                this.Bandwidth = 5;
                            else
                                this.Bandwidth = 10;
                            i++;
                            if (i <= (length - 1))
                            {
                                UInt16 fftSize = BitConverter.ToUInt16(data, i);
                                if (fftSize <= MAX_FFT_SIZE)
                                    this.FFT_Size = fftSize;
                                i += 2;
                            }
                            break;
                    }
                }
            }
            catch
            {
            }
        }
    }
}
