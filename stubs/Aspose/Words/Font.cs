// Stand-in for Aspose.Words (not used: paid licence): character formatting of a run or a style.
using System.Drawing;
using System.Reflection;

namespace Aspose.Words
{
    /// <summary>
    /// Character formatting. Every property has a value (none is null), so that the callers can
    /// compare and copy fonts property by property.
    /// </summary>
    public class Font
    {
        private Color color = Color.Empty;
        private Underline underline = Underline.None;
        private bool strikeThrough;
        private string styleName = string.Empty;
        private string name = string.Empty;

        /// <summary>
        /// The text colour; <see cref="Color.Empty"/> when not set.
        /// </summary>
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// The underline kind.
        /// </summary>
        public Underline Underline
        {
            get { return underline; }
            set { underline = value; }
        }

        /// <summary>
        /// True when the text is struck through.
        /// </summary>
        public bool StrikeThrough
        {
            get { return strikeThrough; }
            set { strikeThrough = value; }
        }

        /// <summary>
        /// True for bold text.
        /// </summary>
        public bool Bold { get; set; }

        /// <summary>
        /// True for italic text.
        /// </summary>
        public bool Italic { get; set; }

        /// <summary>
        /// The size in points; 0 when not set.
        /// </summary>
        public double Size { get; set; }

        /// <summary>
        /// The font family name; empty when not set.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value ?? string.Empty; }
        }

        /// <summary>
        /// The name of the character style; empty for none. Any name is accepted; it is looked up
        /// in the owning document only when used.
        /// </summary>
        public string StyleName
        {
            get { return styleName; }
            set { styleName = value ?? string.Empty; }
        }

        /// <summary>
        /// A copy with the same values.
        /// </summary>
        internal Font Clone()
        {
            return (Font)MemberwiseClone();
        }

        /// <summary>
        /// True when every property has an equal value in both fonts.
        /// </summary>
        internal bool HasSameFormatting(Font other)
        {
            foreach (PropertyInfo property in typeof(Font).GetProperties())
            {
                if (!Equals(property.GetValue(this, null), property.GetValue(other, null)))
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Underline kinds.
    /// </summary>
    public enum Underline
    {
        None,
        Single,
        Double
    }
}
