// Stand-in for Aspose.Pdf.DOM (not used: paid licence): a PDF transformation matrix.
namespace Aspose.Pdf.DOM
{
    /// <summary>
    /// A transformation matrix [A B 0; C D 0; E F 1], applied to row vectors as in PDF.
    /// </summary>
    public sealed class Matrix
    {
        /// <summary>
        /// Makes a matrix from its six values, in the order of the cm and Tm operands.
        /// </summary>
        public Matrix(double a, double b, double c, double d, double e, double f)
        {
            A = a;
            B = b;
            C = c;
            D = d;
            E = e;
            F = f;
        }

        /// <summary>Gets A.</summary>
        public double A { get; }

        /// <summary>Gets B.</summary>
        public double B { get; }

        /// <summary>Gets C.</summary>
        public double C { get; }

        /// <summary>Gets D.</summary>
        public double D { get; }

        /// <summary>Gets E, the x translation.</summary>
        public double E { get; }

        /// <summary>Gets F, the y translation.</summary>
        public double F { get; }

        /// <summary>
        /// Gives this × other: the transform of this matrix followed by that of the other.
        /// </summary>
        /// <param name="other">The matrix applied second.</param>
        public Matrix Multiply(Matrix other)
        {
            return new Matrix(
                A * other.A + B * other.C,
                A * other.B + B * other.D,
                C * other.A + D * other.C,
                C * other.B + D * other.D,
                E * other.A + F * other.C + other.E,
                E * other.B + F * other.D + other.F);
        }
    }
}
