/*
 * Upgrades a serialized Page document from version 24 to version 25 by writing the listed
 * per-control values as explicit attributes wherever a control element omits them. Migrate first
 * calls LoadDefaults so the lookup table in _previousDefaults exists. It then walks every element
 * of the document and looks up the element's qualified name in that table. For each listed
 * attribute the element lacks, it adds the listed value. Attributes already present are left
 * untouched, and the same document is changed in place and returned.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data.Serialization.Migration;
using System.Xml.Linq;

namespace Infragistics.Prototypes.IOS.Model.Migration
{
    /// <summary>
    /// Migrates Page from version 24 to version 25.
    /// </summary>
    public class Page24To25 : IDataXmlDomMigrator
    {
        /// <summary>
        /// Maps a namespaced element name to ordered pairs of unqualified attribute name and value.
        /// It stays null until LoadDefaults runs and is then reused for every later Migrate call on
        /// this instance.
        /// </summary>
        Dictionary< XName, List<Tuple<XName, object>> > _previousDefaults = null;

        /// <summary>
        /// The type data type of the model supports migration.
        /// </summary>
        public string TypeName
        {
            get
            {
                // The fixed identifier of the serialized type this migrator handles; it must match
                // the type string written into Page documents.
                return "http://prototypes.infragistics.com/Page";
            }
        }

        /// <summary>
        /// When migrating from what source version should migration happen.
        /// </summary>
        public string SourceVersion
        {
            get
            {
                // Kept as a string, like TargetVersion, so the pair describes a single version
                // step from this string to the target string.
                return "24";
            }
        }

        /// <summary>
        /// When migrating to what target version should migration happen.
        /// </summary>
        public string TargetVersion
        {
            get
            {
                // The version a document is at after Migrate has filled in the missing attributes.
                return "25";
            }
        }

        /// <summary>
        /// Checks if the data model serialized as XML document matches the source version and has data migration instructions passes it to the data migration implementation that is updates the XML to match the new target version.
        /// </summary>
        /// <param name="source">The data model serialized as XML document that is possibly out of date and needs updating.</param>
        /// <param name="provider">The owner of the DataObject being migrated.</param>
        /// <returns>The migrated data model serialized as XML document that matches the target version of the data model.</returns>
        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {
            // Must run before the loop, because TryGetValue on a still-null _previousDefaults
            // would throw NullReferenceException.
            LoadDefaults();

            

            // Reassigned by TryGetValue for each element; it is only read when the lookup
            // succeeds.
            List<Tuple<XName, object>> attributes;
            int i;
            XAttribute attribute;

            // On an XDocument, Descendants yields the root element and every nested element in
            // document order, so controls at any depth are reached. Only attributes are added,
            // never elements, so this live enumeration is not disturbed.
            foreach (XElement element in source.Descendants())
            {
                // Matching uses the full XName, so both namespace and local name must agree.
                // Elements in any other namespace, or with unlisted names, are skipped. Dictionary
                // keys are unique, so each element matches at most one list.
                if (_previousDefaults.TryGetValue(element.Name, out attributes))
                {
                    // Missing attributes are appended in the order they appear in the list.
                    for(i=0; i<attributes.Count; i++)
                    {
                        // The names were built from plain strings, so they have no namespace and
                        // match only unqualified attributes.
                        attribute = element.Attribute(attributes[i].Item1);
                        // Only absent attributes are filled, so any value already stored wins.
                        // Example: a Button that already has a Background attribute but nothing
                        // else gets BorderColor, Foreground, CornerRadius and FontStyle added, and
                        // its Background stays as it was.
                        if (attribute == null)
                        {
                            // Every table value is non-null, so this adds the attribute rather
                            // than removing it. Non-string values such as the int, Color,
                            // Thickness and enum entries are turned into text by LINQ to XML's
                            // value conversion, which falls back to the value's ToString.
                            element.SetAttributeValue(attributes[i].Item1, attributes[i].Item2);
                        }
                        
                    }

                }

                
            }
            // Returns the same instance it received, so any caller holding the source reference
            // sees the new attributes.
            return source;
        }

        /// <summary>
        /// Builds the element-to-values table that Migrate reads. Each key is added through the
        /// collection initializer. If the same element name is listed twice, Dictionary.Add throws
        /// ArgumentException the first time the table is built, which happens on the first Migrate
        /// call.
        /// </summary>
        private void LoadDefaults()
        {
            // Prefixed to every local name with the + operator to form the table keys. It must
            // equal the namespace of control elements in saved documents character for character,
            // or no element will match.
            XNamespace ns = "http://prototypes.infragistics.com/ios/";

            // The table is built once per instance; later calls reuse the existing dictionary.
            if (_previousDefaults == null)
            {
                // all visual elements that have changes in default values for certain properties for Page control version 25.
                _previousDefaults = new Dictionary<XName, List<Tuple<XName, object>>>()
                {
                    { ns + "Header",
                        new List<Tuple<XName, object>>()
                        {
                            new Tuple<XName, object>("FontSize", 13),
                            new Tuple<XName, object>("Foreground", System.Windows.Media.Color.FromArgb(255, 40, 40, 40)),
                            new Tuple<XName, object>("FontStyle", Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold)
                            
            }},
                        { ns + "Button",
                            new List<Tuple<XName, object>>()
                            {
                                new Tuple<XName, object>("BorderColor", System.Windows.Media.Color.FromArgb(255, 185, 185, 185)),
                                new Tuple<XName, object>("Background", System.Windows.Media.Color.FromArgb(255, 249, 249, 249)),
                                new Tuple<XName, object>("Foreground", System.Windows.Media.Color.FromArgb(255, 40, 40, 40)),
                                new Tuple<XName, object>("CornerRadius", new System.Windows.Thickness()),
                                new Tuple<XName, object>("FontStyle", Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold)

            }},
                        { ns + "ActionButton", 
                            new List<Tuple<XName, object>>()
                            {
                                new Tuple<XName, object>("FontSize", 13),
                                new Tuple<XName, object>("BorderColor", System.Windows.Media.Color.FromArgb(255, 185, 185, 185)),
                                new Tuple<XName, object>("Background", System.Windows.Media.Color.FromArgb(255, 249, 249, 249)),
                                new Tuple<XName, object>("Foreground", System.Windows.Media.Color.FromArgb(255, 40, 40, 40))
            }},
                        { ns + "NavigationButton", 
                            new List<Tuple<XName, object>>()
                            {
                                new Tuple<XName, object>("FontSize", 13),
                                new Tuple<XName, object>("BorderColor", System.Windows.Media.Color.FromArgb(255, 185, 185, 185)),
                                new Tuple<XName, object>("Background", System.Windows.Media.Color.FromArgb(255, 249, 249, 249)),
                                new Tuple<XName, object>("Foreground", System.Windows.Media.Color.FromArgb(255, 40, 40, 40))
            }},
                        { ns + "ActionSheetButton", 
                            new List<Tuple<XName, object>>()
                            {
                                new Tuple<XName, object>("FontSize", 13),
                                new Tuple<XName, object>("Background", System.Windows.Media.Color.FromArgb(255, 249, 249, 249)),
                                new Tuple<XName, object>("Foreground", System.Windows.Media.Color.FromArgb(255, 40, 40, 40)),
                                new Tuple<XName, object>("FontStyle", Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold)
            }},
                        { ns + "Badge",
                            new List<Tuple<XName, object>>()
                            {
                                new Tuple<XName, object>("FontSize", 13),
                                new Tuple<XName, object>("Background", System.Windows.Media.Color.FromArgb(255, 249, 249, 249)),
                                new Tuple<XName, object>("Foreground", System.Windows.Media.Color.FromArgb(255, 40, 40, 40)),
                                new Tuple<XName, object>("BorderColor", System.Windows.Media.Color.FromArgb(255, 185, 185, 185)),
                                new Tuple<XName, object>("FontStyle", Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold)
            }},
                        { ns + "Title", 
                            new List<Tuple<XName, object>>()
                            {
                                new Tuple<XName, object>("FontStyle", Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold)
            }},
                        { ns + "Link", 
                            new List<Tuple<XName, object>>()
                            {
                                new Tuple<XName, object>("Foreground", System.Windows.Media.Color.FromArgb(255, 40, 40, 40)),
                                new Tuple<XName, object>("FontStyle", Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold)
            }},
                        { ns + "SearchBar", 
                            new List<Tuple<XName, object>>() 
                            {
                                new Tuple<XName, object>("Foreground", System.Windows.Media.Color.FromArgb(255, 40, 40, 40)),
                                new Tuple<XName, object>("Border", System.Windows.Media.Color.FromArgb(255, 185, 185, 185))    
            }},
                         { ns + "TextField", 
                            new List<Tuple<XName, object>>() 
                            {
                                new Tuple<XName, object>("Foreground", System.Windows.Media.Color.FromArgb(255, 40, 40, 40)),
                                new Tuple<XName, object>("Border", System.Windows.Media.Color.FromArgb(255, 185, 185, 185))    
            }},
                        { ns + "PasswordField",
                            new List<Tuple<XName, object>>() 
                            {
                                new Tuple<XName, object>("Foreground", System.Windows.Media.Color.FromArgb(255, 40, 40, 40)),
                                new Tuple<XName, object>("Border", System.Windows.Media.Color.FromArgb(255, 185, 185, 185))    
            }},
                        { ns + "TextArea",
                            new List<Tuple<XName, object>>() 
                            {
                                new Tuple<XName, object>("Foreground", System.Windows.Media.Color.FromArgb(255, 40, 40, 40)),
                                new Tuple<XName, object>("Border", System.Windows.Media.Color.FromArgb(255, 185, 185, 185))    
            }},
                        { ns + "Slider", 
                            new List<Tuple<XName, object>>() 
                            {
                                new Tuple<XName, object>("ThumbBackground", System.Windows.Media.Color.FromArgb(255, 133, 133, 133))
            }},
                        { ns + "ProgressView", 
                            new List<Tuple<XName, object>>() 
                            {
                                new Tuple<XName, object>("Background", System.Windows.Media.Color.FromArgb(255, 218, 218, 218))
            }},
                        { ns + "SegmentedToggle", 
                            new List<Tuple<XName, object>>() 
                            {
                                new Tuple<XName, object>("FontSize", 13),
                                new Tuple<XName, object>("FontStyle", Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold),
                                new Tuple<XName, object>("Foreground", System.Windows.Media.Color.FromArgb(255, 40, 40, 40))
            }},
                        { ns + "TabBar", 
                            new List<Tuple<XName, object>>() 
                            {
                                new Tuple<XName, object>("FontSize", 13),
                                new Tuple<XName, object>("Background", System.Windows.Media.Color.FromArgb(255, 255, 255, 255)),
                                new Tuple<XName, object>("Foreground", System.Windows.Media.Color.FromArgb(255, 40, 40, 40))
            }},
                        { ns + "DatePicker", 
                            new List<Tuple<XName, object>>() 
                            {
                                new Tuple<XName, object>("FontSize", 13),
                                new Tuple<XName, object>("FontStyle", Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold),
                                new Tuple<XName, object>("Foreground", System.Windows.Media.Color.FromArgb(255, 40, 40, 40))
            }},
                        { ns + "Picker", 
                            new List<Tuple<XName, object>>() 
                            {
                                new Tuple<XName, object>("FontSize", 13),
                                new Tuple<XName, object>("FontStyle", Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold),
                                new Tuple<XName, object>("Foreground", System.Windows.Media.Color.FromArgb(255, 40, 40, 40))
            }},
                        { ns + "SegmentedControlButtons", 
                            new List<Tuple<XName, object>>() 
                            {
                                new Tuple<XName, object>("FontSize", 13),
                                new Tuple<XName, object>("FontStyle", Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold),
                                new Tuple<XName, object>("Foreground", System.Windows.Media.Color.FromArgb(255, 40, 40, 40))
                            }
                        }
                        
                };


            }

        }

    }
}
