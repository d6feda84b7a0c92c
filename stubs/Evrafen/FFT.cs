// Stand-in for the Evrafen library's FFT (outside code that no registry serves): radix-2
// transforms with the members the program calls. n is a power of two.
using System;

namespace Evrafen
{
    public static class FFT
    {
        /// <summary>
        /// The twiddles for an n-point transform: w[k] = exp(-2 pi i k / n), k below n / 2.
        /// </summary>
        public static void GenerateW(ref Complex[] w, int n)
        {
            for (int k = 0; k < n / 2; k++)
                w[k] = new Complex(Math.Cos(2 * Math.PI * k / n), -Math.Sin(2 * Math.PI * k / n));
        }

        public static void Transform(ref Complex[] f, Complex[] x, Complex[] w, int n)
        {
            Run(ref f, x, w, n, 1);
        }

        /// <summary>
        /// The inverse of Transform, scaled by 1 / n, with the same twiddles.
        /// </summary>
        public static void InverseTransform(ref Complex[] f, Complex[] x, Complex[] w, int n)
        {
            Run(ref f, x, w, n, -1);
        }

        /// <summary>
        /// Copies the nFD points of f to F and fills F up to nTD points with zeroes.
        /// </summary>
        public static void AddZeroes(ref Complex[] F, Complex[] f, int nTD, int nFD)
        {
            for (int i = 0; i < nTD; i++)
                F[i] = i < nFD ? new Complex(f[i].re, f[i].im) : new Complex(0);
        }

        private static void Run(ref Complex[] f, Complex[] x, Complex[] w, int n, int sign)
        {
            double[] re = new double[n];
            double[] im = new double[n];
            for (int i = 0, j = 0; i < n; i++)
            {
                re[j] = x[i].re;
                im[j] = x[i].im;
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1)
                    j ^= bit;
                j |= bit;
            }
            for (int len = 2; len <= n; len <<= 1)
            {
                for (int start = 0; start < n; start += len)
                {
                    for (int k = 0; k < len / 2; k++)
                    {
                        Complex t = w[k * (n / len)];
                        int a = start + k, b = a + len / 2;
                        double br = re[b] * t.re - im[b] * t.im * sign;
                        double bi = re[b] * t.im * sign + im[b] * t.re;
                        re[b] = re[a] - br;
                        im[b] = im[a] - bi;
                        re[a] += br;
                        im[a] += bi;
                    }
                }
            }
            double scale = sign < 0 ? 1.0 / n : 1.0;
            for (int i = 0; i < n; i++)
                f[i] = new Complex(re[i] * scale, im[i] * scale);
        }
    }
}
