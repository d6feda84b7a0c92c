using System;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// Writes values into packets little-endian, the order BitConverter reads them back in.
    /// </summary>
    static class Toolbox
    {
        public static void ToBytes(uint value, ref byte[] buffer, int index)
        {
            ToBytes((ushort)value, ref buffer, index);
            ToBytes((ushort)(value >> 16), ref buffer, index + 2);
        }

        public static void ToBytes(ushort value, ref byte[] buffer, int index)
        {
            buffer[index] = (byte)value;
            buffer[index + 1] = (byte)(value >> 8);
        }
    }
}
