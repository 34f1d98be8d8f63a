// Stand-in for Aspose.Pdf (not used: paid licence): an RGB colour of PDF content.
using System;

namespace Aspose.Pdf
{
    /// <summary>
    /// An RGB colour with components from 0 to 1.
    /// </summary>
    public sealed class Color
    {
        /// <summary>
        /// Pure red.
        /// </summary>
        public static readonly Color Red = new Color(1, 0, 0);

        /// <summary>
        /// Royal blue (65, 105, 225).
        /// </summary>
        public static readonly Color RoyalBlue = new Color(65 / 255.0, 105 / 255.0, 225 / 255.0);

        private readonly double _r;
        private readonly double _g;
        private readonly double _b;

        internal Color(double r, double g, double b)
        {
            _r = r;
            _g = g;
            _b = b;
        }

        /// <summary>
        /// Gives the colour as an opaque ARGB colour with rounded byte components (never a named colour).
        /// </summary>
        public System.Drawing.Color ToRgb()
        {
            return System.Drawing.Color.FromArgb(255, ToByte(_r), ToByte(_g), ToByte(_b));
        }

        private static int ToByte(double component)
        {
            return (int)Math.Round(Math.Max(0, Math.Min(1, component)) * 255);
        }
    }
}
