using System.Linq;
using System.Xml.Linq;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Prototypes.Model.Flows.Migration
{
	/// <summary>
	/// Implements the migration of a <see cref="Flow"/> 
	/// document from version 1 to version 2.
	/// </summary>
	public class Flow1To2 :
		IDataXmlDomMigrator
	{
		/// <summary>
		/// Gets the name of the type to migrate.
		/// </summary>
		public string TypeName
		{
			get { return "http://prototypes.infragistics.com/flows/Flow"; }
		}
		/// <summary>
		/// Gets the source version.
		/// </summary>
		public string SourceVersion
		{
			// Takes over where Flow0To1 ends ("1"), so the chain reaches "2".
			get { return "1"; }
		}
		/// <summary>
		/// Gets the target version.
		/// </summary>
		public string TargetVersion
		{
			get { return "2"; }
		}
		/// <summary>
		/// Performs a migration on the specified XML documents.
		/// </summary>
		/// <param name="source">The XML document to migrate.</param>
		/// <param name="provider">Provides access to related XML documents.</param>
		/// <returns>The migration result as a new XML document.</returns>
		public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
		{
			// No data changes from 1 to 2. The document passes through unchanged and only its
			// version advances.
			return source;
		}
	}
}
