using System;
using Evrafen;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// One LTE base as the unit hears it, from one record (rspLteData). Layout: byte ID (the index
    /// that WiMax.QueueIndex and SingleIndex carry), Int16 RSSI, RSRP, RSRQ, CINR (each in 1/16
    /// units), byte flags (1: multipath follows, 2: spectrum follows), then 64 x (Int16 re, Int16 im)
    /// when multipath, then 64 x Int16 when spectrum.
    /// </summary>
    public class LteData
    {
        public const int POINTS = 64;
        public const byte MULTIPATH_FOLLOWS = 1;
        public const byte SPECTRUM_FOLLOWS = 2;

        public byte ID;
        public double RSSI;
        public double RSRP;
        public double RSRQ;
        public double CINR;

        public bool MultipathLoaded;
        public Complex[] Mp = new Complex[POINTS];
        public bool SpectrumLoaded;
        public Int16[] Spec = new Int16[POINTS];
        public int SpecTotal;

        public LteData()
        {
            for (int i = 0; i < POINTS; i++)
                Mp[i] = new Complex(0);
        }

        public void Load(byte[] data, UInt32 length)
        {
            ID = data[0];
            RSSI = BitConverter.ToInt16(data, 1) / 16.0;
            RSRP = BitConverter.ToInt16(data, 3) / 16.0;
            RSRQ = BitConverter.ToInt16(data, 5) / 16.0;
            CINR = BitConverter.ToInt16(data, 7) / 16.0;
            byte flags = data[9];
            int i = 10;

            MultipathLoaded = (flags & MULTIPATH_FOLLOWS) != 0;
            for (int k = 0; MultipathLoaded && k < POINTS; k++, i += 4)
            {
                Mp[k].re = BitConverter.ToInt16(data, i);
                Mp[k].im = BitConverter.ToInt16(data, i + 2);
            }

            SpectrumLoaded = (flags & SPECTRUM_FOLLOWS) != 0;
            if (SpectrumLoaded)
                SpecTotal = 0;
            for (int k = 0; SpectrumLoaded && k < POINTS; k++, i += 2)
            {
                Spec[k] = BitConverter.ToInt16(data, i);
                SpecTotal += Spec[k];
            }
        }
    }
}
