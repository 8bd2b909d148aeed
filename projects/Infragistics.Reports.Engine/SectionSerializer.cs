using System.IO;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Reports.Engine
{
	/// <summary>
	/// Stores a section as a single length-prefixed XML string, using the same format as
	/// FragmentSerializer. A null section round-trips as an empty string.
	/// </summary>
	internal class SectionSerializer : ISerializer<Infragistics.Reports.Instance.Section>
	{
		private readonly DataXmlReaderSettings _readerSettings;
		private readonly DataXmlWriterSettings _writterSettings;

		public SectionSerializer(DataDocument document)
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

		public void Serialize(Stream stream, Infragistics.Reports.Instance.Section section)
		{
			var writer = new BinaryWriter(stream);
			// The BinaryWriter is not disposed, so the caller's stream stays open.
			writer.Write(SaveToString(section, _writterSettings));						
		}
	
		/// <summary>
		/// Deserializes the object by the associated type.
		/// </summary>
		/// <param name="stream">The input stream.</param>
		/// <returns>restored object.</returns>		
		public Infragistics.Reports.Instance.Section Deserialize(Stream stream)
		{
			var reader = new BinaryReader(stream);
			// This reads exactly one string, the one Serialize wrote. An empty string returns
			// null.
			return RestoreFromString(reader.ReadString(), _readerSettings);
		}
	
		/// <summary>
		/// Saves to string.
		/// </summary>
		/// <param name="section">The section instance.</param>
        /// <param name="settings">The settings.</param>
		/// <returns>serialized data</returns>
		private static string SaveToString(DataObject section, DataXmlWriterSettings settings)
		{
			if (section != null)
			{
				return DataXmlWriter.SaveToString(section, settings);
			}

			return string.Empty;
		}

		/// <summary>
		/// Restore a <see cref="Infragistics.Reports.Instance.Section"/> from the specified string.
		/// </summary>
		private static Infragistics.Reports.Instance.Section RestoreFromString(string section, DataXmlReaderSettings settings)
		{
			if (!string.IsNullOrEmpty(section))
			{
				return DataXmlReader.LoadFromString<Infragistics.Reports.Instance.Section>(section, settings);
			}

			return null;
		}
	}
}
