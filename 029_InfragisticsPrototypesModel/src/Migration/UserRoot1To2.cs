/*
 * Upgrades a user-root document from version 1 to 2. Each nested project-preferences entry has its
 * Project path attribute turned into a Project child element, and its comma-separated OpenItems
 * attribute turned into RecentlyUsedItems references. Entries whose project value begins with a
 * GUID are removed entirely. Paths are rewritten with forward slashes, and every new element
 * shares one LastOpened timestamp taken at the start of the call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Prototypes.Model.Migration
{
    public class UserRoot1To2 : IDataXmlDomMigrator
    {
        #region IDataXmlDomMigrator Members
        public string TypeName
        {
            get { return "http://prototypes.infragistics.com/UserRoot"; }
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
            int projectIndex = 0;
            DateTime now = DateTime.UtcNow;
            // A single UTC time is serialized once with the data framework's DateTime serializer,
            // so every migrated entry gets the identical LastOpened string.
            string lastOpened = DataBuiltInTypes.DateTime.Serializer.ObjectToString(DataBuiltInTypes.DateTime, now);
            XElement userRoot = source.Element(ns + "UserRoot");
            if (userRoot == null) { return source; }
            XElement profile = userRoot.Element(ns + "Profile");
            if (profile == null) { return source; }
            XElement projectPreferences = profile.Element(ns + "ProjectPreferences");
            if (projectPreferences != null)
            {
                // ToArray snapshots the matches because entries can be removed inside the loop.
                // Only elements nested below Profile's own ProjectPreferences child are visited,
                // not that child itself.
                foreach (var prefs in projectPreferences.Descendants(ns + "ProjectPreferences").ToArray())
                {                    
                    var project = prefs.Attribute("Project");
                    if (project != null)
                    {
                        string value = (string)project;
                        // The old attribute is dropped in every case. A GUID-prefixed entry is
                        // then removed whole and does not advance projectIndex.
                        prefs.Attribute("Project").Remove();
                        if (StartsWithGuid(value))
                        {
                            prefs.Remove();
                            continue;
                        }

                        // Example: for "C:\Work\Demo" the root is "C:\", which is later stripped
                        // from each open-item path.
                        string root = Path.GetPathRoot(value);
                        string refValue = value.Replace(@"\", "/");
                        var projectElement = new XElement(ns + "Project",
                            new XAttribute("Reference", refValue),
                            new XAttribute("LastOpened", lastOpened));

                        // The first project must be selected on the Projects screen  to obtain the appropriate model.
                        if (projectIndex == 0)
                        {
                            projectElement.Add(new XAttribute("IsOpened", true));
                        }
                        prefs.Add(projectElement);
                        var attrOpenItems = prefs.Attribute("OpenItems");
                        if (attrOpenItems != null)
                        {
                            var ruis = new XElement(ns + "RecentlyUsedItems");
                            // Example: with root "C:\", OpenItems
                            // "C:\Work\A.screen,C:\Work\B.screen" yields the references
                            // "Work/A.screen" and "Work/B.screen". Items that start with a GUID
                            // are skipped.
                            foreach (string path in ((string)attrOpenItems).Split(','))
                            {
                                if (StartsWithGuid(path))
                                { continue; }

                                var rui = new XElement(ns + "RecentlyUsedReference");
                                rui.Add(new XAttribute("LastOpened", lastOpened));
                                rui.Add(new XAttribute("Reference", RemovePrefix(root, path).Replace(@"\", "/")));
                                ruis.Add(rui);

                            }
                            // No empty container is added when every item was skipped, but the
                            // OpenItems attribute is removed either way.
                            if (ruis.HasElements) { prefs.Add(ruis); }
                            attrOpenItems.Remove();
                        }
                        // Counts only the entries that produced a Project element, so IsOpened
                        // lands on the first kept entry.
                        projectIndex++;
                    }                    
                }
            }
            return source;
        }

        private string RemovePrefix(string root, string path)
        {
            // A path on a different root is returned unchanged, keeping its full text.
            if (path.StartsWith(root))
            { return path.Substring(root.Length); }
            return path;
        }

        private bool StartsWithGuid(string str)
        {
            // A guid is 36 characters.
            if (str.Length < 36) { return false; }
            Guid guid;
            // Only the leading 36 characters are parsed, so any text after a valid GUID does not
            // affect the result.
            return Guid.TryParse(str.Substring(0, 36), out guid);            
        }
        #endregion       
    }
}
