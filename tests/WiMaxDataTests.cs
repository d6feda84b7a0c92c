/*
 * Builds a WiMax data record from a header and three elements, then checks the fields
 * WiMaxData.Load decodes from each element.
 */
using System;
using System.Linq;
using Xunit;

namespace YellowFinRemoteManager.Tests
{
    public class WiMaxDataTests
    {
        /// <summary>
        /// An element is its id, its data length in bytes (two per word), then the words, all
        /// little-endian.
        /// </summary>
        private static byte[] Element(UInt16 id, params short[] words)
        {
            return BitConverter.GetBytes(id).Concat(BitConverter.GetBytes((UInt16)(2 * words.Length)))
                .Concat(words.SelectMany(w => BitConverter.GetBytes(w))).ToArray();
        }

        [Fact]
        public void LoadDecodesEachElement()
        {
            byte[] packet = new byte[] { 7, 0, 3, 0, 1, 6, 0, 1, 0, 3, 0, 40, 2, 1 }
                .Concat(Element(WiMaxData.EID_TOTAL_CINR_RSSI, 80, -1040))
                .Concat(Element(WiMaxData.EID_MULTIPATH, 3, 4, -1, 2))
                .Concat(Element(WiMaxData.EID_INDIVIDUAL_SPECTRUM, 1, 2, 3, 4, 5, 6)).ToArray();

            WiMaxData data = new WiMaxData();
            data.Load(packet, (uint)packet.Length);

            Assert.Equal(5, data.Bandwidth);
            Assert.Equal(6, data.FFT_Size);
            Assert.Equal(1, data.PaCount);
            Assert.Equal(40, data.Pa[0].index);
            Assert.Equal(0x0102, data.Pa[0].frequency_offset);
            // The CINR and RSSI words are in sixteenths: 80 gives 5.0 and -1040 gives -65.0.
            Assert.Equal(5.0, data.Pa[0].cinr);
            Assert.Equal(-65.0, data.Pa[0].rssi);
            Assert.True(data.MultipathAvailable);
            // Multipath words pair up as real and imaginary parts, so 3, 4 is a bin with squared
            // magnitude 9 + 16 = 25, and -1, 2 is the next bin.
            Assert.Equal(25.0, data.Mp[0].MagSq);
            Assert.Equal(-1.0, data.Mp[1].re);
            Assert.Equal(2.0, data.Mp[1].im);
            Assert.True(data.SpectrumAvailable);
            Assert.Equal(6, data.Spec[5]);
            // The spectrum total is the sum of the six words, 1 + 2 + 3 + 4 + 5 + 6 = 21.
            Assert.Equal(21, data.SpecTotal);
        }
    }
}
