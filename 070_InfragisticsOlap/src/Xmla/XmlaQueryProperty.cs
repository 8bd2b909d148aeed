using System.Xml.Serialization;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represents a single <see cref="XmlaQueryProperty">query property</see>.
    /// </summary>
    public class XmlaQueryProperty
    {
		/// <summary>
		/// Constructor
		/// </summary>
		public XmlaQueryProperty()
		{
		}

        /// <summary>
        /// XML constructor.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <param name="value">The value of the property.</param>
        public XmlaQueryProperty(string name, string value)
        {
            // Both values are stored as given, so either may be null; ToString then shows an empty
            // side of the equals sign.
            this.PropertyName = name;
            this.Value = value;
        }

        /// <summary>
        /// Gets or sets the name of the property.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Gets or sets the value of the property.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Returns the string representation of this instance.
        /// </summary>
        /// <returns>A string representation of this instance.</returns>
        public override string ToString()
        {
            // Used for display only, for example "Format = Tabular"; nothing here escapes the " =
            // " separator, so a name or value containing it reads ambiguously.
            return this.PropertyName + " = " + this.Value;
        }
    }
}
