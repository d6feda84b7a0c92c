using System;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// The unit's scan settings. Frequencies are bins of 0.05 MHz: StartBin 48000 is 2400 MHz.
    /// Packet layout written by CreatePacket: byte Flags (bit 0: trigger on), Int16 TriggerPower,
    /// UInt16 TriggerDelay, Int16 RefLevel, byte Ranges, UInt32 StartBin, UInt32 NumberOfBins,
    /// UInt16 Stride, UInt16 Samples, UInt16 ResBW; 22 bytes.
    /// </summary>
    public class SpectrumParms
    {
        public const byte TRIGGER_ON = 1;

        public byte Flags = 0;
        public Int16 TriggerPower = -80;
        public UInt16 TriggerDelay = 0;
        public Int16 RefLevel = -70;
        public byte Ranges = 1;
        public uint StartBin = 48000;
        public uint NumberOfBins = 2000;
        public UInt16 Stride = 1;
        public UInt16 Samples = 800;
        public UInt16 ResBW = 100;

        private RF band = new RF();

        public void SetTriggerOn()
        {
            Flags |= TRIGGER_ON;
        }

        public void SetTriggerOff()
        {
            Flags &= unchecked((byte)~TRIGGER_ON);
        }

        public void SetTriggerValue(short level)
        {
            TriggerPower = level;
        }

        public void SetTriggerDelay(ushort delay)
        {
            TriggerDelay = delay;
        }

        public void SetResBW(UInt16 resbw)
        {
            ResBW = resbw;
        }

        public void SetRefLvl(Int16 reflvl)
        {
            RefLevel = reflvl;
        }

        private double StartMHz
        {
            get { return band.MHz(StartBin); }
        }

        private double StopMHz
        {
            get { return band.MHz(StartBin + NumberOfBins); }
        }

        /// <summary>
        /// The frequency setters take MHz and keep the other edge, or the span or center.
        /// </summary>
        public void SetCenterFrequency(double frequency)
        {
            double span = StopMHz - StartMHz;
            SetRange(frequency - span / 2, frequency + span / 2);
        }

        public void SetSpan(double frequency)
        {
            double center = (StartMHz + StopMHz) / 2;
            SetRange(center - frequency / 2, center + frequency / 2);
        }

        public void SetStart(double frequency)
        {
            SetRange(frequency, StopMHz);
        }

        public void SetStop(double frequency)
        {
            SetRange(StartMHz, frequency);
        }

        /// <summary>
        /// Takes the unit's band, and keeps the scan inside it.
        /// </summary>
        public void LoadRf(ref RF rf)
        {
            band = rf;
            SetRange(StartMHz, StopMHz);
        }

        private void SetRange(double start, double stop)
        {
            start = Math.Max(Math.Min(start, stop), band.MHz(band.Low));
            stop = Math.Max(Math.Min(Math.Max(start, stop), band.MHz(band.High)), start);
            StartBin = (uint)Math.Round(start / RF.STEP_MHZ);
            NumberOfBins = (uint)Math.Round(stop / RF.STEP_MHZ) - StartBin;
        }

        /// <summary>
        /// Writes the settings into packet from index start and returns the index of the last byte
        /// written.
        /// </summary>
        public int CreatePacket(ref byte[] packet, int start)
        {
            int index = start;
            packet[index++] = Flags;
            Toolbox.ToBytes((ushort)TriggerPower, ref packet, index); index += 2;
            Toolbox.ToBytes(TriggerDelay, ref packet, index); index += 2;
            Toolbox.ToBytes((ushort)RefLevel, ref packet, index); index += 2;
            packet[index++] = Ranges;
            Toolbox.ToBytes(StartBin, ref packet, index); index += 4;
            Toolbox.ToBytes(NumberOfBins, ref packet, index); index += 4;
            Toolbox.ToBytes(Stride, ref packet, index); index += 2;
            Toolbox.ToBytes(Samples, ref packet, index); index += 2;
            Toolbox.ToBytes(ResBW, ref packet, index); index += 2;
            return index - 1;
        }
    }
}
