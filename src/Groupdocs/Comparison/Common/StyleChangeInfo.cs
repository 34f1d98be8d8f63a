/*
 * Holds one changed style property with its old and new values and the kind of change.
 */
namespace Groupdocs.Comparison.Common
{
    public class StyleChangeInfo
    {
        #region Fields
        private string changedProperty;

        private string oldValue;

        private string newValue;

        private StyleChangeOperation operation;
        #endregion

        #region Constructors

        public StyleChangeInfo()
        { }

        #endregion

        #region Properties

        /// <summary>
        /// ChangedProperty, Id and Name all read and write the same field, so setting any one of
        /// them replaces the value seen through the other two.
        /// </summary>
        public string ChangedProperty
        {
            get { return changedProperty; }
            set { changedProperty = value; }
        }

        /// <summary>
        /// The changed property (same as <see cref="ChangedProperty"/>).
        /// </summary>
        public string Id
        {
            get { return changedProperty; }
            set { changedProperty = value; }
        }

        /// <summary>
        /// The changed property's name (same as <see cref="ChangedProperty"/>).
        /// </summary>
        public string Name
        {
            get { return changedProperty; }
            set { changedProperty = value; }
        }

        /// <summary>
        /// How the property changed.
        /// </summary>
        public StyleChangeOperation Operation
        {
            get { return operation; }
            set { operation = value; }
        }

        /// <summary>
        /// The old and new values are plain strings, and nothing here checks them against
        /// Operation.
        /// </summary>
        public string OldValue
        {
            get { return oldValue; }
            set { oldValue = value; }
        }

        public string NewValue
        {
            get { return newValue; }
            set { newValue = value; }
        }
        #endregion
    }
}
