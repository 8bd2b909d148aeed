using System.Xml.Linq;
using System.Linq;
using Infragistics;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Prototypes.Model.Migration
{
	/// <summary>
	/// Migration from version 1 to 2 of Project.
	/// </summary>
	public class Project1To2 : IDataXmlDomMigrator
	{
		#region IDataXmlDomMigrator
		/// <summary>
		/// The XML namespace / System.Type for Project.
		/// </summary>
		public string TypeName { get { return "http://prototypes.infragistics.com/Project"; } }

		/// <summary>
		/// The starting version for the migration is 1.
		/// </summary>
		public string SourceVersion { get { return "1"; } }

		/// <summary>
		/// The ending version for the migration is 2.
		/// </summary>
		public string TargetVersion { get { return "2"; } }

		/// <summary>
		/// Performs the XML DOM based data migration for Project.
		/// </summary>
		/// <param name="source">XML DOM from version 1 of Project</param>
		/// <param name="provider">The provider to use to load any referenced documents.</param>
		/// <returns>XML DOM from version 2 of Project</returns>
		public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
		{
			// Only the first Project element found anywhere is rewritten. A document without one
			// passes through unchanged.
			XNamespace ns = "http://prototypes.infragistics.com/";
			var root = source.Descendants(ns + "Project").FirstOrDefault();
			if (root == null)
				return source;

			// changing reference paths to uri
			var att = root.Attribute("StartScreens");
			// Double backslashes are collapsed before single ones. Replacing single ones first
			// would turn each doubled pair into "//". For example, "Screens\\Home.screen" and
			// "Screens\Home.screen" both become "Screens/Home.screen".
			if (att != null)
				root.SetAttributeValue("StartScreens", att.Value.Replace("\\\\", "/").Replace("\\", "/"));

			return source;
		}
		#endregion IDataXmlDomMigrator
	}
 }
