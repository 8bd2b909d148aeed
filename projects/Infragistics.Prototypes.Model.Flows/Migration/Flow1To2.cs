/*
 * Moves a flow XML document from version 1 to version 2 with no content change; it returns the
 * source as is, so documents still pass through the registered migration chain.
 */
using Infragistics.Models.Data.Serialization.Migration;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Flows.Migration
{
	public class Flow1To2 : IDataXmlDomMigrator
	{
		#region Properties

		public string TypeName
		{
			get { return "http://prototypes.infragistics.com/flows/Flow"; }
		}

		public string SourceVersion
		{
			get { return "1"; }
		}

		public string TargetVersion
		{
			get { return "2"; }
		}

		#endregion

		#region Methods
		
		public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
		{
			return source;
		} 

		#endregion
	}
}
