using System;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// The unit's position. Layout: Int32 latitude, Int32 longitude, in millionths of a degree.
    /// </summary>
    public class GPSData
    {
        public double Latitude = 0.0;
        public double Longitude = 0.0;

        public void Load(byte[] data, uint length)
        {
            Latitude = BitConverter.ToInt32(data, 0) / 1000000.0;
            Longitude = BitConverter.ToInt32(data, 4) / 1000000.0;
        }
    }
}
