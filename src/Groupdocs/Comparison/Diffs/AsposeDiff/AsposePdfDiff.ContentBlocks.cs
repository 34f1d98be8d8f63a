using System;
using System.Collections.Generic;

namespace Groupdocs.Comparison.Diffs.AsposeDiff
{
    public partial class AsposePdfDiff
    {
        #region Lines
        /// <summary>
        /// Splits a text container into its lines, each one ending with its show-text operator and
        /// named by the text shown. Operators after the last show-text make a line named
        /// Constants.NoTextName. Width and height are the sums of the line's Td offsets.
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        private static List<OperatorBlock> GetLines(OperatorContainer container)
        {
            List<OperatorBlock> lines = new List<OperatorBlock>();
            List<Aspose.Pdf.Operator> pending = new List<Aspose.Pdf.Operator>();
            double width = 0;
            double height = 0;
            foreach (Aspose.Pdf.Operator item in container.GetOperators())
            {
                pending.Add(item);
                Aspose.Pdf.Operator.MoveTextPosition move = item as Aspose.Pdf.Operator.MoveTextPosition;
                if (move != null)
                {
                    width += move.X;
                    height += move.Y;
                }
                string text = item is Aspose.Pdf.Operator.ShowText ? ((Aspose.Pdf.Operator.ShowText)item).Text
                    : item is Aspose.Pdf.Operator.SetGlyphsPositionShowText ? ((Aspose.Pdf.Operator.SetGlyphsPositionShowText)item).Text : null;
                if (text != null)
                {
                    lines.Add(NewLine(container, text, width, height, pending));
                    width = height = 0;
                }
            }
            if (pending.Count > 0)
            {
                lines.Add(NewLine(container, Constants.NoTextName, width, height, pending));
            }
            return lines;
        }

        private static OperatorBlock NewLine(OperatorContainer container, string name, double width, double height, List<Aspose.Pdf.Operator> operators)
        {
            OperatorBlock line = new OperatorBlock(container.GetId(), name, width, height);
            line.GetOperators().AddRange(operators);
            operators.Clear();
            return line;
        }
        #endregion Lines

        #region Content types
        /// <summary>
        /// A run of operators of a page or form content. Its id is made on construction.
        /// </summary>
        private class ContentBlock
        {
            private readonly Guid _id;
            private readonly List<Aspose.Pdf.Operator> _operators = new List<Aspose.Pdf.Operator>();
            private Guid _formId = Guid.Empty;

            public ContentBlock()
            {
                _id = Guid.NewGuid();
            }

            public Guid GetId()
            {
                return _id;
            }

            /// <summary>
            /// The block's own, live list of operators
            /// </summary>
            public List<Aspose.Pdf.Operator> GetOperators()
            {
                return _operators;
            }

            /// <summary>
            /// The id of the form the block came from, or Guid.Empty for the page's own content
            /// </summary>
            public Guid GetFormId()
            {
                return _formId;
            }

            public void SetFormId(Guid value)
            {
                _formId = value;
            }
        }

        /// <summary>
        /// A top-level text object, BT to ET, opened early by a cm or Tm just before it.
        /// </summary>
        private sealed class OperatorContainer : ContentBlock
        {
        }

        /// <summary>
        /// One line of a text container: the operators up to and including one show-text.
        /// </summary>
        private sealed class OperatorBlock
        {
            private readonly Guid _id;
            private readonly Guid _parentId;
            private readonly string _name;
            private readonly double _width;
            private readonly double _height;
            private readonly List<Aspose.Pdf.Operator> _operators = new List<Aspose.Pdf.Operator>();

            /// <param name="parentId">id of the container the line was split from</param>
            /// <param name="name">the text the line shows</param>
            /// <param name="width">x offset of the line's start from the previous line's start</param>
            /// <param name="height">y offset of the line's start from the previous line's start</param>
            public OperatorBlock(Guid parentId, string name, double width, double height)
            {
                _id = Guid.NewGuid();
                _parentId = parentId;
                _name = name;
                _width = width;
                _height = height;
            }

            public Guid GetId()
            {
                return _id;
            }

            public Guid GetParentId()
            {
                return _parentId;
            }

            public string GetName()
            {
                return _name;
            }

            public double GetWidth()
            {
                return _width;
            }

            public double GetHeight()
            {
                return _height;
            }

            /// <summary>
            /// The container's own operator objects that make up the line
            /// </summary>
            public List<Aspose.Pdf.Operator> GetOperators()
            {
                return _operators;
            }
        }

        /// <summary>
        /// A word of a line, with the id and the name of its line.
        /// </summary>
        private sealed class NamedItem
        {
            private readonly string _name;
            private readonly Guid _lineId;
            private readonly string _label;

            public NamedItem(string name, Guid lineId, string label)
            {
                _name = name;
                _lineId = lineId;
                _label = label;
            }

            public string GetName()
            {
                return _name;
            }

            public Guid GetLineId()
            {
                return _lineId;
            }

            public string GetLabel()
            {
                return _label;
            }
        }

        /// <summary>
        /// One form of a page. Its id is made on construction and is never Guid.Empty.
        /// </summary>
        private sealed class PageInfo
        {
            private readonly Guid _id;
            private Aspose.Pdf.Rectangle _cropBox;
            private Aspose.Pdf.Rectangle _mediaBox;
            private string _title;
            private Aspose.Pdf.DOM.Matrix _transform;

            public PageInfo()
            {
                _id = Guid.NewGuid();
            }

            public Guid GetId()
            {
                return _id;
            }

            public void SetCropBox(Aspose.Pdf.Rectangle value)
            {
                _cropBox = value;
            }

            public void SetMediaBox(Aspose.Pdf.Rectangle value)
            {
                _mediaBox = value;
            }

            /// <summary>
            /// The form's resource name
            /// </summary>
            public string GetTitle()
            {
                return _title;
            }

            public void SetTitle(string value)
            {
                _title = value;
            }

            public void SetTransform(Aspose.Pdf.DOM.Matrix value)
            {
                _transform = value;
            }
        }

        /// <summary>
        /// Texts of the notes and of the summary page.
        /// </summary>
        private static class AttributeText
        {
            public const string Differences = "Differences";
            public const string SourceChangesFormat = "Changes in the source document: {0}";
            public const string TargetChangesFormat = "Changes in the target document: {0}";
            public const string ColorRed = "#FF0000";
            public const string ColorGreen = "#008000";
            public const string GroupDocs = "Comparison";
        }
        #endregion Content types

        #region Splitters and states
        private static NamedItem MakeWord(OperatorBlock block, string word)
        {
            return new NamedItem(word, block.GetId(), block.GetName());
        }

        private static ElementSettings MakeElement(NamedItem word, char symbol)
        {
            ElementSettings element = new ElementSettings();
            element.SetSeparator(symbol);
            element.SetId(word.GetLineId());
            element.SetLabel(word.GetLabel());
            return element;
        }

        private sealed partial class SourceLineSplitter
        {
            public NamedItem CreateWord(string word)
            {
                return MakeWord(Block, word);
            }
        }

        private sealed partial class TargetLineSplitter
        {
            public NamedItem CreateWord(string word)
            {
                return MakeWord(Block, word);
            }
        }

        private sealed partial class SourceWordSplitter
        {
            public ElementSettings CreateElement(char symbol)
            {
                return MakeElement(Word, symbol);
            }
        }

        private sealed partial class TargetWordSplitter
        {
            public ElementSettings CreateElement(char symbol)
            {
                return MakeElement(Word, symbol);
            }
        }

        private sealed partial class FormIndexState
        {
            /// <summary>
            /// A target form matches the output form at FormIndex by its resource name
            /// </summary>
            public bool MatchesForm(PageInfo f)
            {
                return f.GetTitle() == OwnerPage.OutputPage.Resources.Forms[FormIndex].Name;
            }
        }

        private sealed partial class FormHighlightState
        {
            public bool BelongsToForm(ContentBlock c)
            {
                return c.GetFormId() == MatchedForm.GetId();
            }
        }
        #endregion Splitters and states
    }
}
