using System;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// One sweep of spectrum data. Layout: byte flags (bit 0: this sweep is trigger data), then
    /// Int16 levels to the end of the record.
    /// </summary>
    public class SpectrumData
    {
        public bool TriggerData = false;
        public Int16[] Levels = new Int16[0];

        public void Load(byte[] data, uint length)
        {
            TriggerData = (data[0] & 1) != 0;
            Levels = new Int16[(length - 1) / 2];
            for (int i = 0; i < Levels.Length; i++)
                Levels[i] = BitConverter.ToInt16(data, 1 + 2 * i);
        }
    }
}
