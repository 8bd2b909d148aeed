using System.Xml.Linq;
using System.Linq;
using Infragistics;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Prototypes.Model.Migration
{
	/// <summary>
	/// Migration from version 3 to 4 of UserRoot.
	/// </summary>
	public class UserRoot3To4 : IDataXmlDomMigrator
	{
		#region IDataXmlDomMigrator
		/// <summary>
		/// The XML namespace / System.Type for UserRoot.
		/// </summary>
		public string TypeName { get { return "http://prototypes.infragistics.com/UserRoot"; } }

		/// <summary>
		/// The starting version for the migration is 3.
		/// </summary>
		public string SourceVersion { get { return "3"; } }

		/// <summary>
		/// The ending version for the migration is 4.
		/// </summary>
		public string TargetVersion { get { return "4"; } }

		/// <summary>
		/// Performs the XML DOM based data migration for UserRoot.
		/// </summary>
		/// <param name="source">XML DOM from version 3 of UserRoot</param>
		/// <param name="provider">The provider to use to load any referenced documents.</param>
		/// <returns>XML DOM from version 4 of UserRoot</returns>
		public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
		{
			XNamespace ns = "http://prototypes.infragistics.com/";
			
			// Writes UsedVersion1="true" on the root element, in the project namespace. The bool
			// is stored as "true". XElement.Add throws if the root already has an attribute with
			// this name.
			source.Root.Add(new XAttribute(ns + "UsedVersion1", true));
			
			return source;
		}
		#endregion IDataXmlDomMigrator
	}
 }
