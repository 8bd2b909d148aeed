using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using Infragistics;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Prototypes.Model.Migration
{
	/// <summary>
	/// Migration from version 4 to 5 of UserRoot.
	/// </summary>
	public class UserRoot4To5 : IDataXmlDomMigrator
	{
		#region IDataXmlDomMigrator
		/// <summary>
		/// The XML namespace / System.Type for UserRoot.
		/// </summary>
		public string TypeName { get { return "http://prototypes.infragistics.com/UserRoot"; } }

		/// <summary>
		/// The starting version for the migration is 4.
		/// </summary>
		public string SourceVersion { get { return "4"; } }

		/// <summary>
		/// The ending version for the migration is 5.
		/// </summary>
		public string TargetVersion { get { return "5"; } }

		/// <summary>
		/// Performs the XML DOM based data migration for UserRoot.
		/// </summary>
		/// <param name="source">XML DOM from version 4 of UserRoot</param>
		/// <param name="provider">The provider to use to load any referenced documents.</param>
		/// <returns>XML DOM from version 5 of UserRoot</returns>
		public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
		{
			XNamespace ns = "http://prototypes.infragistics.com/";
			
			// Takes the first Profile anywhere in the document. A document without one is returned
			// unchanged.
			var profile = source.Descendants(ns + "Profile").FirstOrDefault();
			if (profile == null)
				return source;
			
			// Version 5 profiles no longer carry this unqualified attribute. A profile without it
			// is left unchanged.
			var promptBeforeEditTemplate = profile.Attribute("PromptBeforeEditTemplate");
			if (promptBeforeEditTemplate != null)
				promptBeforeEditTemplate.Remove();
            
			return source;
		}
		#endregion IDataXmlDomMigrator
	}
 }
