// Stand-in for Aspose.Pdf (not used: paid licence): a page's resources and its form XObjects.
using System.Collections.Generic;

namespace Aspose.Pdf
{
    /// <summary>
    /// The resources of a page.
    /// </summary>
    public sealed class Resources
    {
        internal Resources(XFormCollection forms)
        {
            Forms = forms;
        }

        /// <summary>
        /// Gets the form XObjects.
        /// </summary>
        public XFormCollection Forms { get; }
    }

    /// <summary>
    /// Form XObjects, indexed from 1.
    /// </summary>
    public sealed class XFormCollection
    {
        private readonly IList<XForm> _forms;

        internal XFormCollection(IList<XForm> forms)
        {
            _forms = forms;
        }

        /// <summary>
        /// Gets the number of forms.
        /// </summary>
        public int Count
        {
            get
            {
                return _forms.Count;
            }
        }

        /// <summary>
        /// Gets a form by its number, starting at 1.
        /// </summary>
        /// <param name="number">The form number.</param>
        public XForm this[int number]
        {
            get
            {
                return _forms[number - 1];
            }
        }
    }

    /// <summary>
    /// A form XObject: a content stream of its own, drawn by the page.
    /// </summary>
    public sealed class XForm
    {
        internal XForm(string name, Rectangle rectangle, Rectangle bbox, DOM.Matrix matrix, OperatorCollection contents)
        {
            Name = name;
            Rectangle = rectangle;
            BBox = bbox;
            Matrix = matrix;
            Contents = contents;
        }

        /// <summary>
        /// Gets the form's resource name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the form's rectangle.
        /// </summary>
        public Rectangle Rectangle { get; }

        /// <summary>
        /// Gets the form's bounding box.
        /// </summary>
        public Rectangle BBox { get; }

        /// <summary>
        /// Gets the form's matrix.
        /// </summary>
        public DOM.Matrix Matrix { get; }

        /// <summary>
        /// Gets the operators of the form's content, in stream order.
        /// </summary>
        public OperatorCollection Contents { get; }
    }
}
