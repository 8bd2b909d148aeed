/*
 * Expands component controls in a parsed mockup tree, in place, into the controls they reference
 * in symbol files. ReplaceSymbols finds each control whose type ID marks a component and reads its
 * src. If src has no '#', it pulls in every control of that file under a new group. Otherwise it
 * substitutes the single symbol control named after the '#'. Both paths apply the component's
 * override elements to nested controls addressed by colon-separated ID paths. Symbol files are
 * resolved relative to the file name given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    public class SymbolMerger
    {
        /// <summary>
        /// Path of the document being processed; src values in components are resolved against its
        /// directory.
        /// </summary>
        private readonly string _fileName;
        private readonly XElement _root;

        public SymbolMerger(string fileName, XElement root)
        {
            _fileName = fileName;
            _root = root;
        }

        public void ReplaceSymbols()
        {
            // Materialized before the loop because each replacement removes a component and adds
            // new controls; the snapshot keeps inserted controls, including any components they
            // contain, from being visited.
            var control = _root.Descendants("control").ToList();
            foreach (var symbol in control.Where(c => c.Attribute("controlTypeID").Value == "com.balsamiq.mockups::Component"))
            {
                // A component with no src descendant throws InvalidOperationException from First.
                var src = symbol.Descendants("src").First().Value;
                // For example, "symbols.bmml" includes the whole file, while "symbols.bmml#Button"
                // substitutes the control named Button.
                if (ShouldIncludeWholeFile(src))
                {
                    IncludeFile(symbol, GetWholeFile(src), symbol.Attribute("controlID").Value);
                }
                else
                {
                    ReplaceControl(symbol, GetSymbolControl(src), symbol.Attribute("controlID").Value);
                }
            }
        }

        /// <summary>
        /// Builds a "__group__" control that takes the component's ID and all its other attributes,
        /// so position and size carry over. It puts the group in the component's place, rebases and
        /// attaches the included controls, and then applies the component's overrides to them.
        /// </summary>
        public static void IncludeFile(XElement control, IList<XElement> symbolControls, string groupControlId)
        {
            var group = new XElement("control", new XAttribute("controlID", groupControlId), new XAttribute("controlTypeID", "__group__"));
            foreach (var attribute in control.Attributes().Where(a => a.Name != "controlID" && a.Name != "controlTypeID"))
            {
                group.SetAttributeValue(attribute.Name, attribute.Value);
            }

            var groupDescriptors = new XElement("groupChildrenDescriptors");
            group.Add(groupDescriptors);

            // Parent is captured before Remove, which detaches the element; the group is appended
            // at the end of the parent's children, not at the component's old position.
            var parent = control.Parent;
            control.Remove();
            parent.Add(group);

            // Rebasing before attaching makes child coordinates relative to the group's origin.
            AdjustGroupCoordinates(symbolControls);
            foreach (var ctrl in symbolControls)
            {
                ctrl.SetAttributeValue("isInGroup", groupControlId);
                groupDescriptors.Add(ctrl);
            }
            // The component is already detached but still holds its override elements, so they are
            // read from it.
            ReplaceControlForIncludeFile(control, group);
        }

        /// <summary>
        /// Overrides whose ID path matches no control are silently ignored.
        /// </summary>
        public static void ReplaceControlForIncludeFile(XElement control, XElement symbol)
        {
            foreach (var overridee in control.Descendants("override"))
            {
                var controlToOverride = FindControlToOverride(symbol, overridee.Attribute("controlID").Value);
                if (controlToOverride != null)
                {
                    SetOverridenProperties(overridee, controlToOverride);
                }
            }
        }

        /// <summary>
        /// The symbol takes the component's controlID, and the component's remaining attributes,
        /// such as position, overwrite the symbol's own. Override targets are marked with
        /// isInGroup. Because the symbol still belongs to its loaded document, Add attaches a copy;
        /// every change is made before that copy is taken.
        /// </summary>
        private void ReplaceControl(XElement control, XElement symbol, string groupControlId)
        {
            symbol.SetAttributeValue("controlID", groupControlId);
            foreach (var overridee in control.Descendants("override"))
            {
                var controlToOverride = FindControlToOverride(symbol, overridee.Attribute("controlID").Value);
                if (controlToOverride != null)
                {
                    controlToOverride.SetAttributeValue("isInGroup", groupControlId);
                    SetOverridenProperties(overridee, controlToOverride);
                }
            }
            foreach (var attribute in control.Attributes().Where((a) => a.Name != "controlID" && a.Name != "controlTypeID" && a.Name != "isInGroup"))
            {
                symbol.SetAttributeValue(attribute.Name, attribute.Value);
            }
            control.Parent.Add(symbol);
            control.Remove();
        }

        /// <summary>
        /// Walks a colon-separated ID path one level per call. For "a:b", it finds child "a" under
        /// groupChildrenDescriptors, then searches that control for "b". It returns null as soon as
        /// a segment is not found.
        /// </summary>
        public static XElement FindControlToOverride(XElement group, string controlId)
        {
            var ids = controlId.Split(':');
            var firstControl = ids[0];
            var controlToOverride = group.Element("groupChildrenDescriptors").Elements("control").FirstOrDefault(d => d.Attribute("controlID").Value == firstControl);

            if (ids.Length != 1 && controlToOverride != null)
            {
                return FindControlToOverride(controlToOverride, string.Join(":", ids.Skip(1)));
            }

            return controlToOverride;
        }

        /// <summary>
        /// Every descendant element of the override, at any depth, becomes a property in the
        /// target's first controlProperties element, which is created if absent. An existing
        /// property with the same name has its value replaced; otherwise a new one is appended.
        /// Override attributes other than controlID then overwrite the target's attributes.
        /// </summary>
        private static void SetOverridenProperties(XElement overrides, XElement controlToOverride)
        {
            foreach (var property in overrides.Descendants())
            {
                var controlProps = controlToOverride.Descendants("controlProperties").FirstOrDefault();
                if (controlProps == null)
                {
                    controlProps = new XElement("controlProperties");
                    controlToOverride.Add(controlProps);
                }
                // Matches at any depth, so a same-named nested element is updated rather than a
                // new one added.
                var propertyToOverride = controlProps.Descendants(property.Name).FirstOrDefault();
                if (propertyToOverride != null)
                {
                    propertyToOverride.Value = property.Value;
                }
                else
                {
                    controlProps.Add(new XElement(property.Name, property.Value));
                }
            }

            foreach (var attribute in overrides.Attributes().Where(a => a.Name != "controlID"))
            {
                controlToOverride.SetAttributeValue(attribute.Name, attribute.Value);
            }
        }

        /// <summary>
        /// True when src contains no '#', meaning the whole file is wanted.
        /// </summary>
        private bool ShouldIncludeWholeFile(string symbolFileName)
        {
            return symbolFileName.LastIndexOf("#", StringComparison.InvariantCulture) < 0;
        }

        /// <summary>
        /// Cuts at the last '#': "a/b.bmml#X" gives "a/b.bmml"; a name without '#' is returned
        /// unchanged.
        /// </summary>
        private string GetSymbolFileName(string fileName)
        {
            var pos = fileName.LastIndexOf("#", StringComparison.InvariantCulture);
            if (pos < 0)
            {
                return fileName;
            }
            return fileName.Substring(0, pos);
        }

        private string GetFileContent(string symbolFileName)
        {
            // A null path (non-file absolute URI) or a missing file both fail File.Exists, so
            // resolution falls back to "symbols.bmml" in the working directory.
            var fileName = new Uri(symbolFileName, UriKind.RelativeOrAbsolute).GetFileNameFromRelativeUri(_fileName);
            if (!File.Exists(fileName))
            {
                // if we are restoring from some other then file, we can't find the relative using the current file name, 
                //  in that case default to the expected symbol namespace
                fileName = "symbols.bmml";
            }

            return File.ReadAllText(fileName);
        }

        private IList<XElement> GetWholeFile(string src)
        {
            // Takes the control elements directly under the first "controls" element of the symbol
            // file.
            return XDocument.Load(new StringReader(GetFileContent(GetSymbolFileName(src)))).Descendants("controls").First().Elements("control").ToList();
        }

        private XElement GetSymbolControl(string src)
        {
            var symbolFile = XDocument.Load(new StringReader(GetFileContent(GetSymbolFileName(src))));
            var symbolControlName = GetSymbolControlName(src);
            // Returns the control owning the first controlProperties whose first controlName
            // matches after URL-decoding both sides; First throws if there is no match.
            return symbolFile.Descendants("controlProperties").Where(x => x.Elements("controlName").Any() && x.Elements("controlName").First().Value.UrlDecode() == symbolControlName.UrlDecode()).Select(x => x.Parent).First();
        }

        //balsamiq:///new_symbol_template/Design/Image#_ashy-pH2-irmwT6W7rl-Q from new_symbol_template.bmml file
        private string GetSymbolControlName(string src)
        {
            var pos = src.LastIndexOf("#", StringComparison.InvariantCulture);
            // Requiring pos > 0 means a '#' at index 0, or no '#', yields an empty name;
            // "file#Card" yields "Card".
            if (pos > 0)
            {
                return src.Substring(src.LastIndexOf("#", StringComparison.InvariantCulture) + 1);
            }
            return string.Empty;
        }

        /// <summary>
        /// Shifts all controls so the smallest x and smallest y become zero. For controls at
        /// (100,50) and (40,80), the top-left is (40,50), giving (60,0) and (0,30). The two
        /// minimums may come from different controls.
        /// </summary>
        private static void AdjustGroupCoordinates(IList<XElement> elements)
        {
            var topLeft = CalculateTopLeft(elements);

            foreach (var element in elements)
            {
                var x = int.Parse(element.Attribute("x").Value);
                var y = int.Parse(element.Attribute("y").Value);

                element.SetAttributeValue("x", x - topLeft.X);
                element.SetAttributeValue("y", y - topLeft.Y);
            }
        }

        /// <summary>
        /// For an empty list this returns int.MaxValue for both, but then the caller's loop has
        /// nothing to shift.
        /// </summary>
        private static Point CalculateTopLeft(IEnumerable<XElement> elements)
        {
            var left = int.MaxValue;
            var top = int.MaxValue;

            foreach (var element in elements)
            {
                var x = int.Parse(element.Attribute("x").Value);
                var y = int.Parse(element.Attribute("y").Value);

                if (x < left)
                    left = x;

                if (y < top)
                    top = y;
            }

            return new Point(left, top);
        }
    }
}
