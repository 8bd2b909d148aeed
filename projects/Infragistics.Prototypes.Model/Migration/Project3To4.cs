using System.Xml.Linq;
using System.Linq;
using Infragistics;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Prototypes.Model.Migration
{
	/// <summary>
	/// Migration from version 3 to 4 of Project.
	/// </summary>
	public class Project3To4 : IDataXmlDomMigrator
	{
		#region IDataXmlDomMigrator
		/// <summary>
		/// The XML namespace / System.Type for Project.
		/// </summary>
		public string TypeName { get { return "http://prototypes.infragistics.com/Project"; } }

		/// <summary>
		/// The starting version for the migration is 3.
		/// </summary>
		public string SourceVersion { get { return "3"; } }

		/// <summary>
		/// The ending version for the migration is 4.
		/// </summary>
		public string TargetVersion { get { return "4"; } }

		/// <summary>
		/// Performs the XML DOM based data migration for Project.
		/// </summary>
		/// <param name="source">XML DOM from version 3 of Project</param>
		/// <param name="provider">The provider to use to load any referenced documents.</param>
		/// <returns>XML DOM from version 4 of Project</returns>
		public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
		{
			// Version 3 projects get the SaveOnLoad flag below. Only the first Project element
			// found anywhere in the document is marked.
			XNamespace ns = "http://prototypes.infragistics.com/";
			var root = source.Descendants(ns + "Project").FirstOrDefault();
			// A document without a Project element is returned unchanged, with no attribute added.
			if (root == null)
				return source;

			// The attribute name is built from the registered type and property names, giving
			// "MigrationExtensions.SaveOnLoad" in the project namespace. Renaming either one
			// changes what gets written. SetAttributeValue overwrites an existing value instead of
			// adding a duplicate.
			root.SetAttributeValue(ns + Model.MigrationExtensions.DataTypeInstance.Name + "." + Model.MigrationExtensions.SaveOnLoadExtensionProperty.Name, "true");

			return source;
		}
		#endregion IDataXmlDomMigrator
	}
 }
