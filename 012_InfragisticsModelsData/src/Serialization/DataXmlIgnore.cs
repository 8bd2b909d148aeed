namespace Infragistics.Models.Data.Serialization
{
	/// <summary>
	/// Represents objects or object collections that are not serialized in XML.
	/// </summary>
	public struct DataXmlIgnore
	{
		#region Constants

		/// <summary>
		/// A regular expression that represents all namespaces, types or names.
		/// </summary>
		public const string All = "*";

		#endregion

		#region Fields

		private readonly DataXmlIgnoreKind _kind;
		private readonly string _namespace;
		private readonly string _type;
		private readonly string _name;

		#endregion

		#region Constructors

		/// <summary>
		/// All three filters are "*", so this instance matches every namespace, type and name of
		/// the given kind.
		/// </summary>
		internal DataXmlIgnore(DataXmlIgnoreKind kind)
			: this(kind, "*", "*", "*")
		{
		}
		private DataXmlIgnore(DataXmlIgnoreKind kind, string @namespace, string type, string name)
		{
			this._kind = kind;
			this._namespace = @namespace;
			this._type = type;
			this._name = name;
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Creates a new instance of the <see cref="DataXmlIgnore"/> class that points to all extension properties.
		/// </summary>
		/// <returns>A new instance of the <see cref="DataXmlIgnore"/> class referring to all model extension properties.</returns>
		public static DataXmlIgnore AllExtensionProperties()
		{
			return new DataXmlIgnore(DataXmlIgnoreKind.ExtensionProperty);
		}

		#endregion

		#region Methods

		/// <summary>
		/// The kind must be equal. Each other part matches when its filter is "*" or equals the
		/// value exactly. "*" works only as a whole value, not as a pattern: "Foo*" matches only
		/// the literal "Foo*".
		/// </summary>
		internal bool Match(DataXmlIgnoreKind kind, string @namespace, string type, string name)
		{
			if (kind == this._kind)
			{
				if (this._namespace == All || this._namespace == @namespace)
					if (this._type == All || this._type == type)
						if (this._name == All || this._name == name)
							return true;
			}

			return false;
		}
		#endregion
	}
}
