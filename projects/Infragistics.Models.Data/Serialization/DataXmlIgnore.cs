namespace Infragistics.Models.Data.Serialization
{
    #region Using directives
    #endregion

    /// <summary>
    /// Filter matched against a member kind plus namespace, type and name strings. All in a
    /// position matches any value there.
    /// </summary>
    public struct DataXmlIgnore
    {
        /// <summary>
        /// Special value that matches any namespace, type or member name.
        /// </summary>
        public const string All = "*";

        private readonly DataXmlIgnoreKind _kind;
        private readonly string _namespace;
        private readonly string _type;
        private readonly string _name;

        internal DataXmlIgnore(DataXmlIgnoreKind kind)
            : this(kind, All, All, All)
        {
        }

        private DataXmlIgnore(DataXmlIgnoreKind kind, string @namespace, string type, string name)
        {
            _kind = kind;
            _namespace = @namespace;
            _type = type;
            _name = name;
        }

        /// <summary>
        /// Specifies that all extension properties (whether defined in the model processed or not)
        /// should be ignored during serialization.
        /// </summary>
        /// <returns>An extension property filter object.</returns>
        public static DataXmlIgnore AllExtensionProperties()
        {
            return new DataXmlIgnore(DataXmlIgnoreKind.ExtensionProperty);
        }

        internal bool Match(DataXmlIgnoreKind kind, string @namespace, string type, string name)
        {
            // The kind must match exactly. The other parts compare ordinally and case-sensitively,
            // and "*" only counts as the whole value, so a part of "Foo*" matches only the literal
            // "Foo*". A default-constructed value has null parts, which match only null arguments.
            return
                kind == _kind &&
                ((_namespace == All || _namespace == @namespace) &&
                (_type == All || _type == type) &&
                (_name == All || _name == name));
        }
    }
}
