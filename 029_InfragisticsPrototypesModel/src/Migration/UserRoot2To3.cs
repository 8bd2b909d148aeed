/*
 * Upgrades a user-root document from version 2 to 3 by deleting the
 * IsAnonymousFeedbackAgreementShowed attribute from the first Profile element. With no Profile, or
 * no such attribute, the document is returned as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Prototypes.Model.Migration
{
    public class UserRoot2To3 : IDataXmlDomMigrator
    {
        #region IDataXmlDomMigrator Members
        public string TypeName
        {
            get { return "http://prototypes.infragistics.com/UserRoot"; }
        }

        public string SourceVersion
        {
            get { return "2"; }
        }

        public string TargetVersion
        {
            get { return "3"; }
        }
        
        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {
            XNamespace ns = "http://prototypes.infragistics.com/";
            
            // Descendants searches the whole tree rather than walking UserRoot then Profile, and
            // only the first match is changed.
            XElement profile = source.Descendants(ns + "Profile").FirstOrDefault();
            if (profile == null) { return source; }

            XAttribute attrIsFbAgreementShowed = profile.Attribute("IsAnonymousFeedbackAgreementShowed");
            if (attrIsFbAgreementShowed != null)
            {
                attrIsFbAgreementShowed.Remove();
            }

            return source;
        }
        #endregion       
    }
}
