// Stand-in for Aspose.Pdf (not used: paid licence): a rectangle in PDF user space.
namespace Aspose.Pdf
{
    /// <summary>
    /// A rectangle given by its lower-left and upper-right corners.
    /// </summary>
    public sealed class Rectangle
    {
        /// <summary>
        /// Makes a rectangle; a zero-area one is allowed.
        /// </summary>
        /// <param name="llx">Lower-left x.</param>
        /// <param name="lly">Lower-left y.</param>
        /// <param name="urx">Upper-right x.</param>
        /// <param name="ury">Upper-right y.</param>
        public Rectangle(double llx, double lly, double urx, double ury)
        {
            LLX = llx;
            LLY = lly;
            URX = urx;
            URY = ury;
        }

        internal double LLX { get; }

        internal double LLY { get; }

        internal double URX { get; }

        /// <summary>
        /// Gets the upper-right y.
        /// </summary>
        public double URY { get; }

        /// <summary>
        /// Gets the width.
        /// </summary>
        public double Width
        {
            get
            {
                return URX - LLX;
            }
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        public double Height
        {
            get
            {
                return URY - LLY;
            }
        }
    }
}
