using System.Xml.Linq;
using System.Linq;
using Infragistics;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Prototypes.Model.Migration
{
	/// <summary>
	/// Migration from version 2 to 3 of Project.
	/// </summary>
	public class Project2To3 : IDataXmlDomMigrator
	{
		#region IDataXmlDomMigrator
		/// <summary>
		/// The XML namespace / System.Type for Project.
		/// </summary>
		public string TypeName { get { return "http://prototypes.infragistics.com/Project"; } }

		/// <summary>
		/// The starting version for the migration is 2.
		/// </summary>
		public string SourceVersion { get { return "2"; } }

		/// <summary>
		/// The ending version for the migration is 3.
		/// </summary>
		public string TargetVersion { get { return "3"; } }

		/// <summary>
		/// Performs the XML DOM based data migration for Project.
		/// </summary>
		/// <param name="source">XML DOM from version 2 of Project</param>
		/// <param name="provider">The provider to use to load any referenced documents.</param>
		/// <returns>XML DOM from version 3 of Project</returns>
		public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
		{
			// Version 2 documents need no change to become version 3. This step keeps the Project
			// chain unbroken between the 1-to-2 and 3-to-4 steps.
			return source;
		}
		#endregion IDataXmlDomMigrator
	}
 }
