using System;

namespace YellowFinRemoteManager
{
    /// <summary>
    /// What the base screen asks the unit for with WiMax.SendSingleParameters: 0 values only,
    /// 1 multipath, 2 spectrum.
    /// </summary>
    static class SingleParms
    {
        public static byte Flags = 0;
    }
}
