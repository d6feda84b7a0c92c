// Stand-in for the Evrafen library's Complex type (outside code that no registry serves):
// a complex number with the members the program calls.
namespace Evrafen
{
    public class Complex
    {
        public double re;
        public double im;

        public Complex(double re) : this(re, 0)
        {
        }

        public Complex(double re, double im)
        {
            this.re = re;
            this.im = im;
        }

        /// <summary>
        /// The squared magnitude, re * re + im * im.
        /// </summary>
        public double MagSq
        {
            get { return re * re + im * im; }
        }
    }
}
