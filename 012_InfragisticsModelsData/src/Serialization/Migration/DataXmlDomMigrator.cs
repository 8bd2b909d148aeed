using System.Xml.Linq;
namespace Infragistics.Models.Data.Serialization.Migration
{
	/// <summary>
	/// Can migrate a serialized object using a DOM.
	/// </summary>
	public abstract class DataXmlDomMigrator : IDataXmlDomMigrator
	{
		/// <summary>
		/// Creates a new <see cref="DataXmlDomMigrator"/> from properties.
		/// </summary>
		/// <param name="typeName">A model type name. E.g. <c>Infragistics.Data.Cubes.IsoCube</c>.</param>
		/// <param name="sourceVersion">Source serialization version.</param>
		/// <param name="targetVersion">Target serialization version.</param>
		protected DataXmlDomMigrator(string typeName, string sourceVersion, string targetVersion)
		{
			// Fixed at construction. The manager files the migrator under TypeName and
			// SourceVersion, and follows TargetVersion to find the next step.
			this.TypeName = typeName;
			this.SourceVersion = sourceVersion;
			this.TargetVersion = targetVersion;
		}

		/// <summary>
		/// Migrates a serialized XML document with a specific source version to a specific destination <see cref="IDataXmlMigrator.TargetVersion"/>.
		/// </summary>
		public abstract XDocument Migrate(XDocument source, IDataDocumentProvider provider);

		/// <summary>
		/// Returns the version of data produced by this migrator.
		/// </summary>
		public string TargetVersion { get; private set; }
		
		/// <summary>
		/// Returns the model type name handled by this migrator.
		/// </summary>
		public string TypeName { get; private set; }
		
		/// <summary>
		/// Returns the version of data that can be migrated using this migrator.
		/// </summary>
		public string SourceVersion { get; private set; }
	}
}
