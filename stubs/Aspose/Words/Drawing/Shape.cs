// Stand-in for Aspose.Words.Drawing (not used: paid licence): drawings in the in-memory node tree.
using System.Drawing;

namespace Aspose.Words.Drawing
{
    /// <summary>
    /// A shape: a picture or a drawn object, which may hold paragraphs (a text box).
    /// </summary>
    public class Shape : CompositeNode
    {
        private readonly ImageData imageData = new ImageData();

        internal Shape(DocumentBase doc)
            : base(doc)
        {
        }

        /// <summary>
        /// Always <see cref="Words.NodeType.Shape"/>.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.Shape; }
        }

        /// <summary>
        /// The tip shown when pointing at the shape.
        /// </summary>
        public string ScreenTip { get; set; }

        /// <summary>
        /// The text that stands for the shape.
        /// </summary>
        public string AlternativeText { get; set; }

        /// <summary>
        /// The shape's picture.
        /// </summary>
        public ImageData ImageData
        {
            get { return imageData; }
        }

        /// <summary>
        /// True when the shape holds a picture.
        /// </summary>
        public bool HasImage
        {
            get { return imageData.ImageBytes != null; }
        }
    }

    /// <summary>
    /// A DrawingML graphic.
    /// </summary>
    public class DrawingML : Node
    {
        internal DrawingML(DocumentBase doc)
            : base(doc)
        {
        }

        /// <summary>
        /// Always <see cref="Words.NodeType.DrawingML"/>.
        /// </summary>
        public override NodeType NodeType
        {
            get { return NodeType.DrawingML; }
        }

        /// <summary>
        /// The tip shown when pointing at the graphic.
        /// </summary>
        public string ScreenTip { get; set; }

        /// <summary>
        /// The text that stands for the graphic.
        /// </summary>
        public string AlternativeText { get; set; }
    }

    /// <summary>
    /// The picture of a shape and its border.
    /// </summary>
    public class ImageData
    {
        private readonly BorderCollection borders = new BorderCollection();

        /// <summary>
        /// The picture's bytes, or null when there is none.
        /// </summary>
        internal byte[] ImageBytes { get; set; }

        /// <summary>
        /// The border drawn around the picture.
        /// </summary>
        public BorderCollection Borders
        {
            get { return borders; }
        }
    }

    /// <summary>
    /// The borders around a picture, set all at once.
    /// </summary>
    public class BorderCollection
    {
        /// <summary>
        /// The line colour.
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// The line width in points.
        /// </summary>
        public double LineWidth { get; set; }

        /// <summary>
        /// The line kind.
        /// </summary>
        public LineStyle LineStyle { get; set; }
    }

    /// <summary>
    /// Kinds of border lines.
    /// </summary>
    public enum LineStyle
    {
        None,
        Single
    }
}
