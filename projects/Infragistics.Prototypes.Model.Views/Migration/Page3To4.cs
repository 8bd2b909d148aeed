/*
 * Upgrades page XML from version 3 to 4 by flattening every OptionGroup and rewriting its bounds
 * text. The Option children move to the end of the group, the Options wrapper is dropped, and the
 * rebuilt bounds string is stored in Panel.Bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data.Serialization.Migration;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    public class Page3To4 : IDataXmlDomMigrator
    {
        #region IDataXmlDomMigrator

        public string TypeName { get { return "http://prototypes.infragistics.com/Page"; } }
        public string SourceVersion { get { return "3"; } }
        public string TargetVersion { get { return "4"; } }
        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {
            XNamespace pageNS = "http://prototypes.infragistics.com/";

            IEnumerable<XElement> optionGroups = source.Descendants(pageNS + "OptionGroup");

            foreach (var optionGroup in optionGroups)
            {
                var options = optionGroup.Element(pageNS + "Options");
                if (null != options)
                {
                    // ToArray copies the options first, because removing each one would otherwise
                    // cut short the live Elements sequence.
                    foreach (var option in options.Elements(pageNS + "Option").ToArray())
                    {
                        option.Remove();
                        optionGroup.Add(option);
                    }

                    options.Remove();
                }

                // Panel.Bounds is read in preference to _Bounds. One of the two must exist and
                // hold at least two '{' characters, each with a comma somewhere before it. Any
                // _Bounds attribute is left in place.
                string bounds = (optionGroup.Attribute("Panel.Bounds") ?? optionGroup.Attribute("_Bounds")).Value;

                int open = bounds.IndexOf('{');
                int close = bounds.IndexOf('{', open + 1);
                int firstComma = bounds.LastIndexOf(',', open);
                int secondComma = bounds.LastIndexOf(',', close);

                // The text between each brace and the comma before it becomes ",0*". For example,
                // "a,b,x{1},c,y{2}" becomes "a,b,0*{1},c,0*{2}".
                bounds = bounds.Substring(0, firstComma) +
                    ",0*" + bounds.Substring(open, secondComma - open) +
                    ",0*" + bounds.Substring(close);

                optionGroup.SetAttributeValue("Panel.Bounds", bounds);

            }

            return source;
        }

        #endregion
    }
}
