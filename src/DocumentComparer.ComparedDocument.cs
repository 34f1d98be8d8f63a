using System;
using System.Globalization;
using System.Linq;

internal sealed partial class DocumentComparer
{
    internal sealed partial class ComparedDocument
    {
        /// <summary>
        /// What happened to a token.
        /// </summary>
        internal enum ChangeKind
        {
            Undefined,
            Unchanged,
            Inserted,
            Deleted
        }

        /// <summary>
        /// Gets the page width given by the root element.
        /// </summary>
        public int GetPageWidth()
        {
            return pageWidth;
        }

        /// <summary>
        /// Gets the page height given by the root element.
        /// </summary>
        public int GetPageHeight()
        {
            return pageHeight;
        }

        internal sealed partial class PathSegment
        {
            /// <summary>
            /// Parses one segment of path data: its command and its numbers.
            /// </summary>
            /// <example>"M 12,40" gives the command 'M' and the values 12 and 40.</example>
            public static PathSegment Parse(string text)
            {
                string segment = text.Trim();
                return new PathSegment(
                    segment[0],
                    segment.Substring(1).Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(value => float.Parse(value, CultureInfo.InvariantCulture)).ToArray());
            }

            public char GetCommand()
            {
                return command;
            }

            public void SetCommand(char value)
            {
                command = value;
            }

            public float[] GetValues()
            {
                return values;
            }

            public void SetValues(float[] value)
            {
                values = value;
            }
        }

        internal sealed partial class ComparisonToken
        {
            /// <summary>
            /// Tells whether another token matches this one: the same commands in the same order, and
            /// values that differ by at most the comparer's tolerance, taken as a fraction of the
            /// larger value.
            /// </summary>
            public bool Matches(ComparisonToken other)
            {
                return Segments.Count == other.Segments.Count
                    && Segments.Zip(other.Segments, (a, b) => a.GetCommand() == b.GetCommand()
                        && a.GetValues().Length == b.GetValues().Length
                        && a.GetValues().Zip(b.GetValues(), (x, y) => Math.Abs(x - y) <= tolerance * Math.Max(Math.Abs(x), Math.Abs(y))).All(close => close))
                        .All(same => same);
            }

            public int GetMatchCount()
            {
                return matchCount;
            }

            public void SetMatchCount(int value)
            {
                matchCount = value;
            }

            public ChangeKind GetKind()
            {
                return kind;
            }

            public void SetKind(ChangeKind value)
            {
                kind = value;
            }
        }
    }
}
