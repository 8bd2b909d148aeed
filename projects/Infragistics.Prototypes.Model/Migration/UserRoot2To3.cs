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
	/// Migration from version 2 to 3 of UserRoot.
	/// </summary>
	public class UserRoot2To3 : IDataXmlDomMigrator
	{
		#region IDataXmlDomMigrator
		/// <summary>
		/// The XML namespace / System.Type for UserRoot.
		/// </summary>
		public string TypeName { get { return "http://prototypes.infragistics.com/UserRoot"; } }

		/// <summary>
		/// The starting version for the migration is 2.
		/// </summary>
		public string SourceVersion { get { return "2"; } }

		/// <summary>
		/// The ending version for the migration is 3.
		/// </summary>
		public string TargetVersion { get { return "3"; } }

		/// <summary>
		/// Performs the XML DOM based data migration for UserRoot.
		/// </summary>
		/// <param name="source">XML DOM from version 2 of UserRoot</param>
		/// <param name="provider">The provider to use to load any referenced documents.</param>
		/// <returns>XML DOM from version 3 of UserRoot</returns>
		public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
		{
			XNamespace ns = "http://prototypes.infragistics.com/";
			// Takes the first Profile anywhere in the document. Unlike the 1-to-2 step, it need
			// not sit directly under UserRoot.
			var profile = source.Descendants(ns + "Profile").FirstOrDefault();
			if (profile == null)
				return source;
			
			// Version 3 profiles no longer carry this unqualified attribute. A profile without it
			// is left unchanged.
			var anonFeedbackIsShowed = profile.Attribute("IsAnonymousFeedbackAgreementShowed");
			if (anonFeedbackIsShowed != null)
				anonFeedbackIsShowed.Remove();
			
			return source;
		}
		#endregion IDataXmlDomMigrator
	}
 }
