// Stand-in for Aspose.Pdf (not used: paid licence): content-stream operators and their collection.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Aspose.Pdf
{
    /// <summary>
    /// One operator of a content stream with its operands, as written in the stream.
    /// </summary>
    public abstract class Operator
    {
        private readonly string _name;
        private readonly string[] _operands;

        /// <summary>
        /// Makes an operator.
        /// </summary>
        /// <param name="name">The operator's name in the stream, e.g. "Tj".</param>
        /// <param name="operands">The operands in content-stream syntax.</param>
        protected Operator(string name, params string[] operands)
        {
            _name = name;
            _operands = operands;
        }

        /// <summary>
        /// Gives the operator in content-stream syntax: its operands, then its name.
        /// </summary>
        public override string ToString()
        {
            return _operands.Length == 0 ? _name : string.Join(" ", _operands) + " " + _name;
        }

        private static string Number(double value)
        {
            return value.ToString("0.#####", CultureInfo.InvariantCulture);
        }

        private static string[] Numbers(DOM.Matrix m)
        {
            return new[] { Number(m.A), Number(m.B), Number(m.C), Number(m.D), Number(m.E), Number(m.F) };
        }

        /// <summary>
        /// BT: begins a text object.
        /// </summary>
        public sealed class BT : Operator
        {
            /// <summary>
            /// Makes the operator.
            /// </summary>
            public BT() : base("BT")
            {
            }
        }

        /// <summary>
        /// ET: ends a text object.
        /// </summary>
        public sealed class ET : Operator
        {
            /// <summary>
            /// Makes the operator.
            /// </summary>
            public ET() : base("ET")
            {
            }
        }

        /// <summary>
        /// q: saves the graphics state.
        /// </summary>
        public sealed class GSave : Operator
        {
            /// <summary>
            /// Makes the operator.
            /// </summary>
            public GSave() : base("q")
            {
            }
        }

        /// <summary>
        /// Q: restores the graphics state.
        /// </summary>
        public sealed class GRestore : Operator
        {
            /// <summary>
            /// Makes the operator.
            /// </summary>
            public GRestore() : base("Q")
            {
            }
        }

        /// <summary>
        /// Tj: shows a string.
        /// </summary>
        public sealed class ShowText : Operator
        {
            /// <summary>
            /// Makes the operator.
            /// </summary>
            /// <param name="operand">The string operand as written in the stream, e.g. "(Text)".</param>
            public ShowText(string operand) : base("Tj", operand)
            {
                Text = ContentParser.DecodeStrings(operand);
            }

            /// <summary>
            /// Gets the characters the operator shows, each byte of the string as a character.
            /// </summary>
            public string Text { get; }
        }

        /// <summary>
        /// TJ: shows strings with glyph position adjustments.
        /// </summary>
        public sealed class SetGlyphsPositionShowText : Operator
        {
            /// <summary>
            /// Makes the operator.
            /// </summary>
            /// <param name="operand">The array operand as written in the stream, e.g. "[(T) 80 (ext)]".</param>
            public SetGlyphsPositionShowText(string operand) : base("TJ", operand)
            {
                Text = ContentParser.DecodeStrings(operand);
            }

            /// <summary>
            /// Gets the characters the operator shows, its strings joined.
            /// </summary>
            public string Text { get; }
        }

        /// <summary>
        /// cm: concatenates a matrix to the current transformation matrix.
        /// </summary>
        public sealed class ConcatenateMatrix : Operator
        {
            /// <summary>
            /// Makes the operator.
            /// </summary>
            /// <param name="matrix">The matrix.</param>
            public ConcatenateMatrix(DOM.Matrix matrix) : base("cm", Numbers(matrix))
            {
                Matrix = matrix;
            }

            /// <summary>
            /// Gets the matrix.
            /// </summary>
            public DOM.Matrix Matrix { get; }
        }

        /// <summary>
        /// Tm: sets the text matrix.
        /// </summary>
        public sealed class SetTextMatrix : Operator
        {
            /// <summary>
            /// Makes the operator.
            /// </summary>
            /// <param name="matrix">The matrix.</param>
            public SetTextMatrix(DOM.Matrix matrix) : base("Tm", Numbers(matrix))
            {
                Matrix = matrix;
            }

            /// <summary>
            /// Gets the matrix.
            /// </summary>
            public DOM.Matrix Matrix { get; }
        }

        /// <summary>
        /// Td: moves to the start of the next line, offset from the start of the current one.
        /// </summary>
        public sealed class MoveTextPosition : Operator
        {
            /// <summary>
            /// Makes the operator.
            /// </summary>
            /// <param name="x">The x offset, in text space.</param>
            /// <param name="y">The y offset, in text space.</param>
            public MoveTextPosition(double x, double y) : base("Td", Number(x), Number(y))
            {
                X = x;
                Y = y;
            }

            /// <summary>
            /// Gets the x offset.
            /// </summary>
            public double X { get; }

            /// <summary>
            /// Gets the y offset.
            /// </summary>
            public double Y { get; }
        }

        /// <summary>
        /// Any other operator, kept as written.
        /// </summary>
        internal sealed class Other : Operator
        {
            internal Other(string name, string[] operands) : base(name, operands)
            {
            }
        }

        /// <summary>
        /// rg: sets the non-stroking colour in RGB.
        /// </summary>
        public sealed class SetRGBColor : Operator
        {
            /// <summary>
            /// Makes the operator.
            /// </summary>
            /// <param name="color">The colour; each component is taken as its byte value / 255.</param>
            public SetRGBColor(System.Drawing.Color color)
                : base("rg", Number(color.R / 255.0), Number(color.G / 255.0), Number(color.B / 255.0))
            {
            }
        }
    }

    /// <summary>
    /// The live list of operators of a page or form content.
    /// </summary>
    public sealed class OperatorCollection : IEnumerable<Operator>
    {
        private readonly List<Operator> _operators;

        internal OperatorCollection(IEnumerable<Operator> operators)
        {
            _operators = new List<Operator>(operators);
        }

        /// <summary>
        /// Gets whether the operators were replaced since the content was read.
        /// </summary>
        internal bool Changed { get; private set; }

        /// <summary>
        /// Removes all operators.
        /// </summary>
        public void Clear()
        {
            _operators.Clear();
            Changed = true;
        }

        /// <summary>
        /// Appends operators.
        /// </summary>
        /// <param name="operators">The operators, in stream order.</param>
        public void Add(IEnumerable<Operator> operators)
        {
            _operators.AddRange(operators);
            Changed = true;
        }

        /// <summary>
        /// Enumerates the operators in stream order.
        /// </summary>
        public IEnumerator<Operator> GetEnumerator()
        {
            return _operators.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
