using System;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// The unit's band. Layout: UInt32 lowest and UInt32 highest frequency, in 0.05 MHz steps.
    /// </summary>
    public class RF
    {
        public const double STEP_MHZ = 0.05;

        public UInt32 Low = 0;
        public UInt32 High = UInt32.MaxValue;

        public void Load(byte[] data, uint length)
        {
            Low = BitConverter.ToUInt32(data, 0);
            High = BitConverter.ToUInt32(data, 4);
        }

        /// <summary>
        /// A frequency in 0.05 MHz steps as MHz: 49800 gives 2490.00.
        /// </summary>
        public double MHz(uint step)
        {
            return step * STEP_MHZ;
        }
    }
}
