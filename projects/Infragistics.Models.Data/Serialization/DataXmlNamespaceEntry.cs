/*
 * Resolves type names to DataType objects for one XML namespace. When an assembly name was given,
 * lookup goes through the assembly and CLR namespace; otherwise the XML namespace itself is the
 * catalog key.
 */
namespace Infragistics.Models.Data.Serialization {
	internal class DataXmlNamespaceEntry {
		private readonly string _assemblyName;
		private readonly string _namespaceName;
		private readonly string _xmlNamespace;

		public DataXmlNamespaceEntry(string xmlNamespace, string assemblyName, string namespaceName) {
			_xmlNamespace = xmlNamespace;
			_assemblyName = assemblyName;
			_namespaceName = namespaceName;
		}

		public string Namespace {
			get { return _namespaceName; }
		}

		public string XmlNamespace {
			get { return _xmlNamespace; }
		}

		/// <summary>
		/// Passes true, so a missing type raises rather than returning a result.
		/// </summary>
		public DataType GetDataType(string typeName, DataType[] typeArguments) {
			return GetDataType(typeName, typeArguments, true);
		}

		public DataType GetDataType(string typeName, DataType[] typeArguments, bool throwExceptionIfNotFound) {
			if (_assemblyName != null)
				return DataTypeCatalog.GetDataType(_assemblyName, _namespaceName, typeName, typeArguments, throwExceptionIfNotFound);

			return DataTypeCatalog.GetDataType(_xmlNamespace, typeName, typeArguments, throwExceptionIfNotFound);
		}
	}
}
