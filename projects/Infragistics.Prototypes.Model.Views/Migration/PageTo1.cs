/*
 * Upgrades unversioned Page documents to version 1 by editing the XDocument in place. Scenes
 * carrying a TargetState attribute are deleted. Every other Scene has all its children moved into
 * one new KeyFrame with a fresh GUID Id, and that KeyFrame becomes the scene's only child. The
 * KeyFrame's Duration is the sum of the children's Duration values, and the To attributes of Move
 * elements are rewritten along the way.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    public class PageTo1 : IDataXmlDomMigrator
    {
        #region IDataXmlDomMigrator Members

        public string TypeName { get { return "http://prototypes.infragistics.com/Page"; } }
        public string SourceVersion { get { return string.Empty; } }
        public string TargetVersion { get { return "1"; } }

        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {
            XNamespace defaultNamespace = "http://prototypes.infragistics.com/";

            // The scenes are snapshotted with ToArray because they are removed or restructured
            // while looping.
            foreach (XElement scene in source.Descendants(defaultNamespace + "Scene").ToArray())
            {
                if (scene.Attribute("TargetState") != null)
                {
                    scene.Remove();
                    continue;
                }

                var keyFrame = new XElement(defaultNamespace + "KeyFrame", 
                    new XAttribute("Id", System.Guid.NewGuid().ToString()));

                int keyFrameDuration = 0;

                foreach (var element in scene.Elements().ToArray())
                {
                    var durationAttribute = element.Attribute("Duration");
                    if (durationAttribute != null)
                    {
                        // Named speeds map to milliseconds and any other value is parsed as an
                        // integer, so children with fast, "150" and slow give 950; non-numeric
                        // text makes int.Parse throw.
                        if (durationAttribute.Value == "fast")
                            keyFrameDuration += 200;
                        else if (durationAttribute.Value == "medium")
                            keyFrameDuration += 400;
                        else if (durationAttribute.Value == "slow")
                            keyFrameDuration += 600;
                        else
                            keyFrameDuration += int.Parse(durationAttribute.Value);
                    }

                    // This scans every Move in the whole document, once per child: "true,10,20"
                    // becomes "10,20", and anything starting with "false" becomes empty.
                    foreach (var moveElement in source.Descendants(defaultNamespace + "Move").ToArray())
                    {
                        var toAttribute = moveElement.Attribute("To");
                        if (toAttribute != null)
                        {
                            string to = toAttribute.Value;
                            if (to.StartsWith("true,", System.StringComparison.InvariantCultureIgnoreCase))
                            {
                                toAttribute.SetValue(to.Substring("true,".Length));
                            }
                            else if (to.StartsWith("false", System.StringComparison.InvariantCultureIgnoreCase))
                            {
                                toAttribute.SetValue(string.Empty);
                            }
                        }
                    }

                    // Detaching the element first makes Add move it rather than copy it.
                    element.Remove();
                    keyFrame.Add(element);
                }

                // Invariant culture keeps the number free of locale formatting.
                keyFrame.Add(new XAttribute("Duration", keyFrameDuration.ToString(CultureInfo.InvariantCulture)));
                scene.Add(keyFrame);
            }

            return source;
        }

        #endregion
    }
}
