/*
 * Checks the forward and inverse FFT against each other and against the known transform of a
 * single impulse, with twiddles generated once for 64 points and shared by every call.
 */
using System;
using Evrafen;
using Xunit;

namespace YellowFinRemoteManager.Tests
{
    public class FFTTests
    {
        [Fact]
        public void InverseOfForwardGivesTheInputBack()
        {
            const int n = 64;
            Complex[] w = new Complex[n], x = new Complex[n], f = new Complex[n], back = new Complex[n];
            // The input has a sine real part and a stepped imaginary part, so a round trip that
            // lost either part, or lost the 1/n scaling, would fail at nine decimal places.
            for (int i = 0; i < n; i++)
                x[i] = new Complex(Math.Sin(i), i % 5);

            FFT.GenerateW(ref w, n);
            FFT.Transform(ref f, x, w, n);
            FFT.InverseTransform(ref back, f, w, n);
            for (int i = 0; i < n; i++)
            {
                Assert.Equal(x[i].re, back[i].re, 9);
                Assert.Equal(x[i].im, back[i].im, 9);
            }

            // The forward transform of an impulse at 1 is exp(-2 pi i k / n).
            for (int i = 0; i < n; i++)
                x[i] = new Complex(i == 1 ? 1 : 0);
            FFT.Transform(ref f, x, w, n);
            Assert.Equal(Math.Cos(2 * Math.PI * 3 / n), f[3].re, 9);
            Assert.Equal(-Math.Sin(2 * Math.PI * 3 / n), f[3].im, 9);
        }
    }
}
