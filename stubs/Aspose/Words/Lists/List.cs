// Stand-in for Aspose.Words.Lists (not used: paid licence): the numbered and bulleted lists of a
// document and a paragraph's place in one.
using System.Collections.Generic;

namespace Aspose.Words.Lists
{
    /// <summary>
    /// A list definition of a document: one or more levels, each with its numbering.
    /// </summary>
    public class List
    {
        private readonly DocumentBase document;
        private readonly ListLevel[] listLevels;

        internal List(DocumentBase document, ListLevel[] listLevels)
        {
            this.document = document;
            this.listLevels = listLevels;
        }

        /// <summary>
        /// The document whose list collection holds this list.
        /// </summary>
        internal DocumentBase Document
        {
            get { return document; }
        }

        /// <summary>
        /// The levels, from level 0.
        /// </summary>
        internal ListLevel[] ListLevels
        {
            get { return listLevels; }
        }

        /// <summary>
        /// True when the list has more than one level.
        /// </summary>
        public bool IsMultiLevel
        {
            get { return listLevels.Length > 1; }
        }
    }

    /// <summary>
    /// One level of a list.
    /// </summary>
    public class ListLevel
    {
        private readonly NumberStyle numberStyle;

        /// <summary>
        /// A level with its number format (as DOCX names it, e.g. "decimal" or "bullet") and the
        /// text of its label ("%1." or a bullet symbol).
        /// </summary>
        internal ListLevel(string format, string text)
        {
            Format = format;
            Text = text;
            numberStyle = format == "bullet" ? NumberStyle.Bullet : NumberStyle.Number;
        }

        internal string Format { get; private set; }

        internal string Text { get; private set; }

        /// <summary>
        /// How the level numbers its items.
        /// </summary>
        public NumberStyle NumberStyle
        {
            get { return numberStyle; }
        }
    }

    /// <summary>
    /// The lists of a document.
    /// </summary>
    public class ListCollection
    {
        private readonly DocumentBase document;
        private readonly List<List> lists = new List<List>();

        internal ListCollection(DocumentBase document)
        {
            this.document = document;
        }

        /// <summary>
        /// Adds a copy of a list, usually from another document.
        /// </summary>
        /// <returns>The copy.</returns>
        public List AddCopy(List srcList)
        {
            List copy = new List(document, (ListLevel[])srcList.ListLevels.Clone());
            lists.Add(copy);
            return copy;
        }

        /// <summary>
        /// Adds a new list with the levels.
        /// </summary>
        internal List Add(ListLevel[] levels)
        {
            List list = new List(document, levels);
            lists.Add(list);
            return list;
        }

        /// <summary>
        /// Removes the lists for which the condition holds.
        /// </summary>
        internal void RemoveAll(System.Predicate<List> match)
        {
            lists.RemoveAll(match);
        }
    }

    /// <summary>
    /// The list a paragraph belongs to, and its level there.
    /// </summary>
    public class ListFormat
    {
        /// <summary>
        /// The list, or null when the paragraph is in none.
        /// </summary>
        public List List { get; set; }

        /// <summary>
        /// The level in the list, from 0.
        /// </summary>
        public int ListLevelNumber { get; set; }

        /// <summary>
        /// The list's level at <see cref="ListLevelNumber"/>, or null when the paragraph is in no
        /// list.
        /// </summary>
        public ListLevel ListLevel
        {
            get { return List == null ? null : List.ListLevels[ListLevelNumber]; }
        }

        internal ListFormat Clone()
        {
            return (ListFormat)MemberwiseClone();
        }
    }
}
