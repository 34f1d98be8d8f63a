using System;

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
            public static PathSegment Parse(string text)
            {
                throw new NotImplementedException("issue 7");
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
            /// Tells whether another token matches this one within the comparer's tolerance.
            /// </summary>
            public bool Matches(ComparisonToken other)
            {
                throw new NotImplementedException("issue 7");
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
