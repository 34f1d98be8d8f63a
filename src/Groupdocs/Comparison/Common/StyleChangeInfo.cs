namespace Groupdocs.Comparison.Common
{
    public class StyleChangeInfo
    {
        #region Fields
        private string changedProperty;

        private string oldValue;

        private string newValue;
        #endregion

        #region Constructors

        public StyleChangeInfo()
        { }

        #endregion

        #region Properties

        public string ChangedProperty
        {
            get { return changedProperty; }
            set { changedProperty = value; }
        }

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
