using System.IO;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Reports.Engine
{
	/// <summary>
	/// Stores a fragment as a single length-prefixed XML string. Links into the report document are
	/// resolved through ExternalDocuments.
	/// </summary>
	internal class FragmentSerializer : ISerializer<Infragistics.Reports.Instance.Fragment>
	{
		private readonly DataXmlReaderSettings _readerSettings;
		private readonly DataXmlWriterSettings _writterSettings;

		public FragmentSerializer(DataDocument document)
		{
			_readerSettings = new DataXmlReaderSettings()
			{
				ExternalDocuments = new[] { document },
				ReferenceCollector = null
			};

			_writterSettings = new DataXmlWriterSettings()
			{
				ExternalDocuments = new[] { document },
			};
		}

		public void Serialize(Stream stream, Infragistics.Reports.Instance.Fragment fragment)
		{
			var writer = new BinaryWriter(stream);
			// A null fragment is written as an empty string, which Deserialize turns back into
			// null.
			writer.Write(SaveToString(fragment, _writterSettings));
		}
	
		/// <summary>
		/// Deserializes the object by the associated type.
		/// </summary>
		/// <param name="stream">The input stream.</param>
		/// <returns>restored object.</returns>		
		public Infragistics.Reports.Instance.Fragment Deserialize(Stream stream)
		{
			var reader = new BinaryReader(stream);
			// An empty string is read back as null, not as an empty fragment.
			return RestoreFromString(reader.ReadString(), _readerSettings);
		}
	
		/// <summary>
		/// Saves to string.
		/// </summary>
		/// <param name="fragment">The fragment.</param>
		/// <returns>serialized data</returns>
		private static string SaveToString(DataObject fragment, DataXmlWriterSettings settings)
		{
			if (fragment != null)
			{
				return DataXmlWriter.SaveToString(fragment, settings);
			}
            
            return string.Empty;
		}

		/// <summary>
		/// Restore a Fragment from the specified string.
		/// </summary>
		/// <param name="fragment">The fragment.</param>
		private static Infragistics.Reports.Instance.Fragment RestoreFromString(string fragment, DataXmlReaderSettings settings)
		{
			if (!string.IsNullOrEmpty(fragment))
			{
				return DataXmlReader.LoadFromString<Infragistics.Reports.Instance.Fragment>(fragment, settings);
			}

			return null;
		}
	}
}
