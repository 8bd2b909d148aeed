namespace Infragistics.Models.Data.Serialization {
	using System;
	using System.Collections.Generic;

	internal class DataXmlNamespaceTable {
		// linear search table by namespace
		private readonly List<DataXmlNamespaceEntry> _namespaceList;

		public DataXmlNamespaceTable() {
			_namespaceList = new List<DataXmlNamespaceEntry>();
		}

		/// <summary>
		/// Gets the <see cref="DataXmlNamespaceEntry"/> for the specified namespace, or creates it if it doesn't exist.
		/// </summary>
		public DataXmlNamespaceEntry Get(string xmlNamespace) {
			// Get only adds an entry after a miss, so each XML namespace appears at most once.
			for (int i = _namespaceList.Count - 1; i >= 0; i--) {
				if (_namespaceList[i].XmlNamespace == xmlNamespace)
					return _namespaceList[i];
			}

			DataXmlNamespaceEntry entry = CreateEntry(xmlNamespace);

			_namespaceList.Add(entry);
			return entry;
		}

		/// <summary>
		/// Creates a new <see cref="DataXmlNamespaceEntry"/> for the specified namespace.
		/// </summary>
		/// <param name="xmlNamespace">must not be <c>null</c>.</param>
		private static DataXmlNamespaceEntry CreateEntry(string xmlNamespace) {
			// Namespaces without the "models:" prefix are kept as given. Only an empty one is
			// rejected here, and null throws at StartsWith.
			if (!xmlNamespace.StartsWith(DataXmlConstants.ModelsUriPrefix, StringComparison.OrdinalIgnoreCase)) {
				if (String.IsNullOrEmpty(xmlNamespace))
					throw new DataException(SR.EmptyTypeNamespaceUriPrefix(DataXmlConstants.ModelsUriPrefix));

				return new DataXmlNamespaceEntry(xmlNamespace, null, null);
			}

			// parse key-value pairs of the form: ';' [^'=']+ '=' [^';']+
			string assemblyName = null;
			// The namespace runs up to the first ';'. For example, "models:My.Ns;assembly=My.Asm"
			// gives the namespace "My.Ns" and the assembly "My.Asm". Without a ';' no assembly can
			// be found, so the URI is rejected below.
			int end = xmlNamespace.IndexOf(';');
			if (end == -1)
				end = xmlNamespace.Length;
			else {
				for (int i = end + 1; i < xmlNamespace.Length; ) {
					int equalsIdx = xmlNamespace.IndexOf('=', i);
					int endNVPair = (equalsIdx == -1) ? xmlNamespace.Length : xmlNamespace.IndexOf(';', equalsIdx + 1);
					if (endNVPair == -1) endNVPair = xmlNamespace.Length;
					// A pair without '=' is skipped. Unknown names are ignored, and a repeated
					// "assembly" keeps the last value.
					if (equalsIdx != -1 && equalsIdx < endNVPair) {
						string name = xmlNamespace.Substring(i, equalsIdx - i);
						string value = xmlNamespace.Substring(equalsIdx + 1, endNVPair - equalsIdx - 1);

						switch (name) {
							case "assembly":
								assemblyName = value;
								break;
						}
					}
					i = endNVPair + 1;
				}
			}

			// an assembly name must be specified for the uri
			if (assemblyName == null)
				throw new DataException(SR.InvalidTypeNamespaceUriMissingAssembly(xmlNamespace));

			string @namespace = xmlNamespace.Substring(DataXmlConstants.ModelsUriPrefix.Length, end - DataXmlConstants.ModelsUriPrefix.Length);
			return new DataXmlNamespaceEntry(xmlNamespace, assemblyName, @namespace);
		}
	}
}
