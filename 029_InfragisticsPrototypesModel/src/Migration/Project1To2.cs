/*
 * Upgrades a serialized project document from version 1 to 2 by rewriting backslashes in the
 * Project element's StartScreens attribute as forward slashes. A document without a Project
 * element, or without that attribute, is returned unchanged.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization.Migration;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Model.Migration
{
    public class Project1To2 : IDataXmlDomMigrator
    {
        #region IDataXmlDomMigrator Members
        public string TypeName
        {
            get { return "http://prototypes.infragistics.com/Project"; }
        }

        public string SourceVersion
        {
            get { return "1"; }
        }

        public string TargetVersion
        {
            get { return "2"; }
        }
        
        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {
            XNamespace ns = "http://prototypes.infragistics.com/";
            // Only the first Project element found anywhere in the document is rewritten.
            XElement project = source.Descendants(ns + "Project").FirstOrDefault();
            if (project == null) { return source; }

            XAttribute attrStartScreens = project.Attribute("StartScreens");
            if (attrStartScreens != null)
            {    
                // The doubled backslash is replaced first so that it collapses to one slash: a
                // value with "\\" between two names ends up with a single "/", and any remaining
                // lone "\" then also becomes "/".
                project.SetAttributeValue("StartScreens", attrStartScreens.Value.Replace(@"\\", "/").Replace("\\", "/"));         
            }
          
            return source;
        }
        #endregion       
    }
}
