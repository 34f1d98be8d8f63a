// Stand-in for Aspose.Pdf (not used: paid licence): a page's resources and its form XObjects.
using System.Collections.Generic;
using PdfSharp.Pdf;

namespace Aspose.Pdf
{
    /// <summary>
    /// The resources of a page.
    /// </summary>
    public sealed class Resources
    {
        internal Resources(PdfDictionary resources)
        {
            List<XForm> forms = new List<XForm>();
            PdfDictionary xObjects = resources == null ? null : resources.Elements.GetDictionary("/XObject");
            foreach (string name in xObjects == null ? new string[0] : xObjects.Elements.Keys)
            {
                PdfDictionary form = xObjects.Elements.GetDictionary(name);
                if (form != null && form.Elements.GetName("/Subtype") == "/Form")
                {
                    forms.Add(new XForm(name, form));
                }
            }
            Forms = new XFormCollection(forms);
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
        internal XForm(string name, PdfDictionary form)
        {
            Name = name;
            PdfRectangle box = form.Elements.GetRectangle("/BBox");
            BBox = new Rectangle(box.X1, box.Y1, box.X2, box.Y2);
            Rectangle = BBox;
            PdfArray m = form.Elements.GetArray("/Matrix");
            Matrix = m == null || m.Elements.Count != 6 ? new DOM.Matrix(1, 0, 0, 1, 0, 0)
                : new DOM.Matrix(m.Elements.GetReal(0), m.Elements.GetReal(1), m.Elements.GetReal(2), m.Elements.GetReal(3), m.Elements.GetReal(4), m.Elements.GetReal(5));
            Contents = new OperatorCollection(ContentParser.Parse(form.Stream.UnfilteredValue));
        }

        /// <summary>
        /// Writes the replaced operators into the stream of the form of this name.
        /// </summary>
        internal void WriteTo(PdfDictionary xObjects)
        {
            if (Contents.Changed)
            {
                PdfDictionary form = xObjects.Elements.GetDictionary(Name);
                form.Elements.Remove("/Filter");
                form.Elements.Remove("/DecodeParms");
                form.Stream.Value = ContentParser.Write(Contents);
            }
        }

        /// <summary>
        /// Gets the form's resource name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the form's rectangle (its bounding box).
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
