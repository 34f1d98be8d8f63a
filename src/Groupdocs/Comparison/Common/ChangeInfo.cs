/*
 * Data classes that describe one detected change for serialization. ChangeInfo holds the change's
 * id, type, action, text and style changes, and places the change with a Page plus a Rectangle
 * box. The DataMember names set the wire names for the data-contract serializer, and XmlElement
 * gives the same names for XML serialization, so short names such as "w" and "h" are part of the
 * output format.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Groupdocs.Comparison.Common
{

    [DataContract(Name = "change")]
    public class ChangeInfo
    {
        public ChangeInfo()
        {
        }

        [DataMember(Name = "id")]
        [XmlElement("id")]
        public int Id { get; set; }

        [DataMember(Name = "type")]
        [XmlElement("type")]
        public ChangeType Type { get; set; }

        /// <summary>
        /// Computed from Type on every read. The private setter discards any value, so a
        /// deserialized typeStr never overrides Type.
        /// </summary>
        [DataMember(Name = "typeStr")]
        [XmlElement("typeStr")]
        public string TypeStr
        {
            get { return Type.ToString(); }
            private set { }
        }

        [XmlElement("action")]
        [DataMember(Name = "action")]
        public ComparisonAction Action { get; set; }
        
        /// <summary>
        /// Follows the same pattern as TypeStr: it mirrors Action as text, and any value written
        /// back during deserialization is dropped.
        /// </summary>
        [XmlElement("actionStr")]
        [DataMember(Name = "actionStr")]
        public string ActionStr
        {
            get { return Action.ToString(); }
            private set { }
        }

        [DataMember(Name = "page")]
        [XmlElement("page")]
        public Page Page { get; set; }

        [DataMember(Name = "box")]
        [XmlElement("box")]
        public Rectangle Box { get; set; }

        [DataMember(Name = "text")]
        [XmlElement("text")]
        public string Text { get; set; }

        [DataMember(Name = "styleChanges")]
        [XmlElement("styleChanges")]
        public StyleChangeInfo[] StyleChanges { get; set; }
    }

    /// <summary>
    /// Describes a page by number and size. The backing fields are plain storage with no checks, so
    /// zero or negative sizes are accepted.
    /// </summary>
    [DataContract(Name = "page")]
    public class Page
    {
        private int _id;

        private float _width;

        private float _height;

        #region Constructors

        public Page()
        {}

        public Page(int id, float width, float height)
        {
            Id = id;
            Width = width;
            Height = height;
        }

        #endregion

        [DataMember(Name = "id")]
        [XmlElement("id")]
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        [XmlElement("w")]
        [DataMember(Name = "w")]
        public float Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        [XmlElement("h")]
        [DataMember(Name = "h")]
        public float Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }
    }

    /// <summary>
    /// A value type, so reading a ChangeInfo's Box yields a copy of the coordinates rather than a
    /// shared object.
    /// </summary>
    [DataContract(Name = "rect")]
    public struct Rectangle
    {
        #region Constructors

        /// <summary>
        /// Chaining to this() zero-initializes the struct first, which lets this constructor assign
        /// the auto-properties.
        /// </summary>
        public Rectangle(float x, float y, float width, float height)
            : this()
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
        #endregion

        [XmlElement("x")]
        [DataMember(Name = "x")]
        public float X {get;set;}

        [XmlElement("y")]
        [DataMember(Name = "y")]
        public float Y {get;set;}

        [XmlElement("width")]
        [DataMember(Name = "width")]
        public float Width {get;set;}

        [XmlElement("height")]
        [DataMember(Name = "height")]
        public float Height {get;set;}
    }
}
