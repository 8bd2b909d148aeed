/*
 * Brings an unversioned project document to version 1 by rebuilding its Project.StartScreens
 * element. Every descendant's text is collected and the descendant removed, then only values
 * ending in "screen" are added back as flat DocRef elements in the same namespace. Documents
 * without that element pass through untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization.Migration;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Model.Migration
{
    public class ProjectTo1 : IDataXmlDomMigrator
    {
        #region IDataXmlDomMigrator Members
        public string TypeName
        {
            get { return "http://prototypes.infragistics.com/Project"; }
        }

        public string SourceVersion
        {
            get { return ""; }
        }

        public string TargetVersion
        {
            get { return "1"; }
        }
        
        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {
            XNamespace ns = "http://prototypes.infragistics.com/";
            XElement startScreens = source.Descendants(ns + "Project.StartScreens").FirstOrDefault();
            if (startScreens == null) { return source; }
            
            List<string> docRefs = new List<string>();
            // ToList snapshots the descendants so that removing them inside the loop cannot
            // disturb enumeration; nested elements are included, so their text is collected too.
            foreach (XElement docRef in startScreens.Descendants().ToList())
            {
                docRefs.Add(docRef.Value);
                docRef.Remove();
            }

            foreach (string val in docRefs)
            {
                // The test is case-sensitive on the whole value: "Home.screen" is kept, while
                // "Logo.png" is dropped for good.
                if (val.EndsWith("screen"))
                {
                    var item = new XElement(XName.Get(typeof(DocRef).Name, ns.NamespaceName)) { Value = val };
                    startScreens.Add(item);
                }
            }
            return source;
        }
        #endregion          
    }
}
