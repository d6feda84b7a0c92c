using System;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// The unit's last battery report. Bit 0 of Flags says the battery is low.
    /// </summary>
    static class Battery
    {
        public static byte Flags = 0;
        public static UInt16 Percent = 0;
        public static UInt16 BatteryVoltage = 0;
        public static UInt16 SupplyVoltage = 0;

        public static void LoadSupplyVoltage(UInt16 voltage)
        {
            SupplyVoltage = voltage;
        }

        public static bool Low
        {
            get { return (Flags & 1) != 0; }
        }
    }
}
