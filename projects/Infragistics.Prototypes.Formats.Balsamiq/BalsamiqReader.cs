using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Services;
using ResourceFile = Infragistics.Prototypes.Model.Views.ResourceFile;
using Group = Infragistics.Prototypes.Model.Views.Group;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// Reader for .bmml files (Balsamiq format). 
    /// <para>Mapping file should always be supplied and this file is used to map between Balsamiq and Indigo.</para>
    /// </summary>
    public class BalsamiqReader : IFormat
    {
        private const string UndefinedTargetName = "Infragistics.Prototypes.Model.Views.Controls.Undefined";
        private readonly IImageServices _imageServices;
        private readonly IMockupPositioning _markupPositioning;
        private readonly IEnvironmentServices _environmentServices;
        private readonly IBalsamiqImageService _balsamiqImageService;
        private IList<ControlMapping> _controlMappings;
        private DataCollection<Control> _dataObjects;
        private Dictionary<string, BalsamiqPropertyConverter> _propertyConverters;
        private Dictionary<string, IBoundAdjustmentPolicy> _boundsAdjustmentPolicies;
        private Dictionary<string, PropertyMapping> _propertyMappings;
        private Dictionary<KeyValuePair<Type, Type>, BalsamiqTypeConverter> _typeConverters;
        private Dictionary<string, BalsamiqControlConverter> _controlConverters;
        private string _fileName;

        /// <summary>
        /// Constructor for a mockup reader.
        /// </summary>
        /// <param name="imageServices">Provides image services for serialization purposes.</param>
        /// <param name="environmentServices">Provides file resources if available.</param>
        /// <param name="markupPositioning">Provides positioning implementation.</param>
        public BalsamiqReader(IImageServices imageServices, IEnvironmentServices environmentServices, IMockupPositioning markupPositioning)
        {
            _imageServices = imageServices;
            _markupPositioning = markupPositioning;
            _environmentServices = environmentServices;
        }

        /// <summary>
        /// Constructor for a mockup reader whose referenced images are added through the given service.
        /// </summary>
        public BalsamiqReader(IBalsamiqImageService imageService, IMockupPositioning markupPositioning)
        {
            _balsamiqImageService = imageService;
            _markupPositioning = markupPositioning;
        }

        private List<string> ImportLog { get; set; }

        /// <summary>
        /// Returns true if text can be processed by this reader
        /// </summary>
        /// <param name="value">string value to test</param>
        /// <returns>
        /// true if balsamiq document
        /// </returns>
        public bool Supports(string value)
        {
            // Leading whitespace is ignored, and the root element must begin with "<mockup " in
            // any letter case.
            return value != null && value.Trim().StartsWith("<mockup ", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Deserialize the object form the specified path.
        /// </summary>
        /// <param name="fileName">File to deserialize the object information from.</param>
        /// <param name="viewSize">Size of the view that can be used for element positioning calculations.</param>
        /// <returns>The deserialized object.</returns>
        public DataCollection<DataObject> LoadFromFile(string fileName, Dimensions viewSize)
        {
            _fileName = fileName;
            var result = LoadFromString(File.ReadAllText(fileName), viewSize);
            // The file name is cleared so that later string or stream loads do not resolve
            // resources against a previous path.
            _fileName = null;
            return result;
        }

        /// <summary>
        /// Deserialize the object form the specified stream.
        /// </summary>
        /// <param name="reader">StreamReader to deserialize the object information from.</param>
        /// <param name="viewSize">Size of the view that can be used for element positioning calculations.</param>
        /// <returns>The deserialized object.</returns>
        /// <summary>
        /// Deserialize the object from the specified string, resolving relative images and symbols against fileName.
        /// </summary>
        public DataCollection<DataObject> LoadFromString(string value, Dimensions viewSize, string fileName)
        {
            _fileName = fileName;
            try { return LoadFromString(value, viewSize); }
            finally { _fileName = null; }
        }

        public DataCollection<DataObject> LoadFromStream(StreamReader reader, Dimensions viewSize)
        {
            return LoadFromString(reader.ReadToEnd(), viewSize);
        }

        /// <summary>
        /// Deserialize the object form the specified string.
        /// </summary>
        /// <param name="value">String to deserialize the object information from.</param>
        /// <param name="viewSize">Size of the view that can be used for element positioning calculations.</param>
        /// <returns>The deserialized object.</returns>
        public DataCollection<DataObject> LoadFromString(string value, Dimensions viewSize)
        {
            InitalizeMappings();

            // The log and the result collection are recreated on every load, so each holds entries
            // from the current document only.
            ImportLog = new List<string>();
            _dataObjects = new DataCollection<Control>();

            using (StringReader stringReader = new StringReader(value))
            {
                XDocument doc = XDocument.Load(stringReader);

                // Symbols are replaced before the controls are queried, so symbol instances are
                // imported as the controls they expand to.
                var merger = new SymbolMerger(_fileName, doc.Root);
                merger.ReplaceSymbols();

                // Elements are imported in ascending zOrder so that later items are added on top;
                // every top-level element must carry a numeric zOrder attribute, because it is
                // parsed while ordering.
                IEnumerable<XElement> controls = doc.Descendants("controls").Elements().OrderBy(x => int.Parse(x.Attribute("zOrder").Value, CultureInfo.InvariantCulture));
                foreach (XElement control in controls)
                {
                    try
                    {
                        Import(_dataObjects, control, false);
                    }
                    catch (Exception ex)
                    {
                        Log("Could not convert Balsamiq object -> [" + ex.Message + "\n" + control + "]");
                    }
                }
            }

            // Positioning runs once after every control has been imported, so it can account for
            // the complete set of bounds.
            _markupPositioning.AdjustControlPosition(_dataObjects, viewSize);

            return new DataCollection<DataObject>(_dataObjects.Cast<DataObject>().ToArray());
        }


        /// <summary>
        /// Gets the properties for a specified xml element.
        /// </summary>
        /// <param name="control">The xml element for which to get properties.</param>
        /// <param name="propertyMappings">Set of properties that can map specified element properties.</param>
        /// <returns>Property values for the specified xml element.</returns>
        private IEnumerable<KeyValuePair<string, string>> GetProperties(XElement control, DataCollection<PropertyMapping> propertyMappings)
        {
            // control properties or element attributes
            var baseProperties = control.Elements("controlProperties").Elements().Select(e => new KeyValuePair<string, string>(e.Name.ToString(), e.Value.UrlDecode())).ToList();
            // Precedence runs as follows: values under controlProperties come first; the control
            // mapping's defaults fill in source names that are missing; the XML attributes (x, y,
            // zOrder, controlID, ...) are then added as properties as well.
            var specificProperties = baseProperties.Union(propertyMappings
                    .Where(pm =>
                        !string.IsNullOrEmpty(pm.SourceName) &&
                        pm.DefaultValue != null &&
                        baseProperties.All(t => t.Key != pm.SourceName))
                    .Select(pm => new KeyValuePair<string, string>(pm.SourceName, pm.DefaultValue.UrlDecode()))).Union(control.Attributes().Select(a => new KeyValuePair<string, string>(a.Name.LocalName, a.Value))).ToList();

            // Global property mapping defaults are appended last, only when no property with that
            // source name exists yet. Distinct removes only identical key/value pairs, so one key
            // with two different values stays twice.
            return specificProperties.Union(
                            _propertyMappings
                                .Where(p =>
                                    !string.IsNullOrWhiteSpace(p.Value.DefaultValue) &&
                                    specificProperties.All(t => t.Key != p.Value.SourceName))
                                .Select(pm => new KeyValuePair<string, string>(pm.Key, pm.Value.DefaultValue.UrlDecode())))
                .Distinct();
        }

        /// <summary>
        /// Gets a control mapping for the given XElement control.
        /// </summary>
        /// <param name="control">Element to create model object for.</param>
        /// <returns>ControlMapping. If none could be found an undefined control mapping is returned.</returns>
        private ControlMapping GetControlMapping(XElement control)
        {
            XAttribute controlType = control.Attribute("controlTypeID");
            if (controlType == null)
            {
                throw new ArgumentException("Balsamiq Control type was not defined on element " + control);
            }

            // Several mappings may share one source name. The first one whose converter accepts
            // the control's properties wins, so the order in the mapping file decides the outcome.
            // A mapping without a converter always matches.
            foreach (var controlMapping in _controlMappings.Where(c => c.SourceName == controlType.Value))
            {
                // If the mapping doesn't have a converter we can safely assume that it is correct we can return it.
                if (!String.IsNullOrEmpty(controlMapping.Converter))
                {
                    // need to validate with control converting
                    var converter = _controlConverters[controlMapping.Converter];
                    var controlProperties = GetProperties(control, controlMapping.PropertyMappings);
                    // ToDictionary throws on a duplicate key. That exception reaches the catch in
                    // LoadFromString, so the whole top-level element is logged and skipped.
                    if (!converter.ShouldApplyConverter(new BalsamiqControlProperties(controlProperties.ToDictionary(x => x.Key, x => x.Value))))
                    {
                        continue;
                    }
                }
                return controlMapping;
            }

            // No mapping matched. The Undefined target makes GetControlInstance produce a red
            // placeholder rectangle instead of failing.
            return new ControlMapping { SourceName = controlType.Value, TargetName = UndefinedTargetName };
        }

        /// <summary>
        /// Create custom data object.
        /// </summary>
        /// <param name="dataObjects">The collection of data objects to add object in.</param>
        /// <param name="control">The XElement control to create for data object.</param>
        /// <param name="insideGroup">Flag that indicates weither the specified node is a group node.</param>
        /// <param name="deltaX">The value that X should be adjusted with</param>
        /// <param name="deltaY">The value that Y should be adjusted with</param>
        private void Import(DataCollection<Control> dataObjects, XElement control, bool insideGroup, int deltaX = 0, int deltaY = 0)
        {
            ControlMapping controlMapping = GetControlMapping(control);
            var toimport = ToModelsControl(control, insideGroup, dataObjects, controlMapping, deltaX, deltaY);

            if (toimport != null)
            {
                // Defaults are loaded before bounds and properties are assigned, so the values
                // taken from the file override them.
                if (controlMapping.RunLoadDefaults)
                {
                    var metadata = toimport.GetDataType().GetMetadata<ControlDesignMetadata>(true);

                    if (metadata != null && metadata.LoadDefault != null)
                    {
                        metadata.LoadDefault(toimport);
                    }
                }

                Bounds assignableBounds = ToModelsBounds(controlMapping, control, toimport, deltaX, deltaY);
                toimport.SetBounds(assignableBounds);

                toimport.SetBounds(assignableBounds);

                var propsList = GetProperties(control, controlMapping.PropertyMappings).ToList();
                AdjustColors(propsList, controlMapping);

                // validate and assign properties
                foreach (var prop in propsList)
                {
                    PropertyMapping mapping;
                    DataProperty property = ToModelsProperty(prop.Key, control, toimport, controlMapping, out mapping);
                    // A property is processed when either a target property or a mapping exists. A
                    // mapping alone is enough for a named property converter that writes to the
                    // object directly.
                    if (property != null || mapping != null)
                    {
                        ConvertAndAssignValue(toimport, control, prop, mapping, property);
                    }
                }
                if (!String.IsNullOrEmpty(controlMapping.Converter))
                {
                    // The control converter runs after all individual properties, so it sees and
                    // may overwrite their results. It receives the colour-adjusted property list.
                    _controlConverters[controlMapping.Converter].ConvertAndAssign(toimport, new BalsamiqControlProperties(propsList.ToDictionary(x => x.Key, x => x.Value)));
                }

                // Group children are added during ToModelsControl, so they appear in the
                // collection before any later sibling.
                dataObjects.Add(toimport);
            }
        }

        /// <summary>
        /// Prepares color config based on the control mapping requirements.
        /// </summary>
        private void AdjustColors(List<KeyValuePair<string, string>> props, ControlMapping controlMapping)
        {
            foreach (var prop in props.Where(x => x.Key.ToLowerInvariant().Contains("color")).ToList())
            {
                long rgb = long.Parse(prop.Value);
                // Colour properties hold a 24-bit RGB integer, and adding 0xFF000000 makes the
                // colour opaque. For example, 16711680 (0xFF0000) becomes 4294901760 (0xFFFF0000).
                // A value that already has alpha bits would carry into a larger number.
                rgb += 4278190080; // full alpha (0xFF000000)
                props.Remove(prop);
                props.Add(new KeyValuePair<string, string>(prop.Key, rgb.ToString(CultureInfo.InvariantCulture)));
            }

            // Opacity must run after the full-alpha step. It discards the alpha byte set above and
            // keeps only the low 24 bits of the target colour.
            AdjustOpacity(props, controlMapping);

            if (controlMapping.AutomaticallyAdjustForeground)
            {
                // A mapping that asks for automatic foreground requires a "color" property here,
                // because First throws if it is absent. The contrast colour is computed from the
                // already alpha-adjusted value.
                var baseColor = props.First(p => p.Key == "color").Value;
                var foreground = new ContrastColorMapper().Map(long.Parse(baseColor));
                props.Add(new KeyValuePair<string, string>("foreground", foreground.ToString(CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// Adjusts the opacity of the color configuration.
        /// </summary>
        private void AdjustOpacity(List<KeyValuePair<string, string>> props, ControlMapping controlMapping)
        {
            if (!String.IsNullOrWhiteSpace(controlMapping.MapOpacityToProperty))
            {
                var backgroundAlpha = props.FirstOrDefault(x => x.Key == "backgroundAlpha");
                double dBackgroundAlpha = double.Parse(backgroundAlpha.Value, CultureInfo.InvariantCulture);
                props.Remove(backgroundAlpha);

                // backgroundAlpha is a fraction from 0 to 1 that is scaled to a byte and shifted
                // into the alpha position. For example, 0.5 gives (long)127.5 = 127, which becomes
                // 0x7F000000. The result is truncated, not rounded.
                var alpha = (long)(255 * dBackgroundAlpha) << 24;

                var propertyToAlter = props.FirstOrDefault(x => x.Key == controlMapping.MapOpacityToProperty);
                var propertyValueToAlter = long.Parse(propertyToAlter.Value);
                props.Remove(propertyToAlter);
                // The alpha comes from backgroundAlpha and the RGB from the mapped property. For
                // example, 0x7F000000 + (0xFFFF0000 & 0x00FFFFFF) = 0x7FFF0000.
                var newVal = alpha + (propertyValueToAlter & 0x00FFFFFF);
                props.Add(new KeyValuePair<string, string>(propertyToAlter.Key, newVal.ToString(CultureInfo.InvariantCulture)));
            }
        }

        private void ConvertAndAssignValue(Control dataObject, XElement control, KeyValuePair<string, string> property, PropertyMapping propertyMapping, DataProperty targetProperty)
        {
            try
            {
                // A named property converter takes precedence and runs even when the target
                // property does not exist on the control.
                if (!string.IsNullOrEmpty(propertyMapping.Converter))
                {
                    var converter = _propertyConverters[propertyMapping.Converter];
                    converter.ConvertAndAssign(dataObject, property.Value);
                }
                else
                {
                    if (targetProperty == null)
                    {
                        return;
                    }
                    // Property values are always strings here, so a converter is looked up by the
                    // pair (string, target type). A missing pair throws KeyNotFoundException,
                    // which is logged below.
                    if (property.Value.GetType() != targetProperty.Type.InstanceType)
                    {
                        var converter = _typeConverters[new KeyValuePair<Type, Type>(property.Value.GetType(), targetProperty.Type.InstanceType)];
                        converter.ConvertAndAssign(dataObject, targetProperty, property.Key, property.Value);
                    }
                    else
                    {
                        targetProperty.SetValue(dataObject, property.Value);
                    }
                }
            }
            catch (Exception)
            {
                // Any conversion failure is logged and skipped, so one bad property never stops
                // the rest of the control.
                Log("Could not convert property Balsamiq -> [" + control.Attribute("controlID") + " Property: " + property.Key + "] Indigo -> [" + dataObject + " Target property: " + targetProperty + "]");
            }
        }

        /// <summary>
        /// Convert Balsamiq polygon bounds to Indigo bounds.
        /// </summary>
        /// <param name="mapping">The control mapping containing prototypes mapping for this bounds (mostly related to circles).</param>
        /// <param name="control">The polygon being converted.</param>
        ///<param name="targetControl"> A data object that is the base of the element.</param>
        /// <returns>
        /// The controls Bounds.
        /// </returns>
        private Bounds ToModelsBounds(ControlMapping mapping, XElement control, DataObject targetControl, int deltaX = 0, int deltaY = 0)
        {
            // Coordinates may be fractional and are truncated toward zero, so 12.9 becomes 12.
            // Group offsets are added here, but not to width or height.
            int x = (int)Convert.ToDouble(control.Attribute("x").Value, CultureInfo.InvariantCulture) + deltaX;
            int y = (int)Convert.ToDouble(control.Attribute("y").Value, CultureInfo.InvariantCulture) + deltaY;
            int w = (int)Convert.ToDouble(control.Attribute("w").Value, CultureInfo.InvariantCulture);
            int h = (int)Convert.ToDouble(control.Attribute("h").Value, CultureInfo.InvariantCulture);
            // A width or height of -1 means the size is automatic. The measured size recorded in
            // the file is used instead, and it must then be present.
            if (w == -1)
            {
                w = (int)Convert.ToDouble(control.Attribute("measuredW").Value, CultureInfo.InvariantCulture);
            }
            if (h == -1)
            {
                h = (int)Convert.ToDouble(control.Attribute("measuredH").Value, CultureInfo.InvariantCulture);
            }

            // A mapping with an unknown policy name falls back to a policy that leaves the
            // computed bounds as they are.
            return GetAdjustmentPolicy(mapping.BoundAdjustmentPolicy).ToModelsBounds(control, targetControl, Bounds.Create(x, y, w, h));
        }

        /// <summary>
        /// Convert a Balsamiq control to the control from the mapping.
        /// </summary>
        /// <param name="control">Balsamiq control to convert.</param>
        /// <param name="insideGroup">Flag that indicates weither the specified node is a group node.</param>
        /// <param name="currentDataObjects">The data objects to be assigned in.</param>
        /// <param name="mapping">A ControlMapping instance the control in question</param>
        /// <param name="deltaX">The value that X should be adjusted with</param>
        /// <param name="deltaY">The value that Y should be adjusted with</param>
        /// <returns>
        /// The control to import.
        /// </returns>
        private Control ToModelsControl(XElement control, bool insideGroup, DataCollection<Control> currentDataObjects, ControlMapping mapping, int deltaX = 0, int deltaY = 0)
        {
            XAttribute controlType = control.Attribute("controlTypeID");
            if (controlType == null)
            {
                throw new ArgumentException("Balsamiq Control type was not defined on element " + control);
            }

            // Any type ID containing "group" is expanded rather than instantiated. Its children
            // are imported with the group's origin as offset, and null is returned so the group
            // itself adds no object.
            if (controlType.Value.Contains("group"))
            {
                var groupChildren = control.Elements("groupChildrenDescriptors").Elements().OrderBy(x => int.Parse(x.Attribute("zOrder").Value, CultureInfo.InvariantCulture));
                // The deltas accumulate, so nested groups place their children at the sum of all
                // enclosing origins. For example, a group at 10,20 inside a group at 100,50 gives
                // its children an offset of 110,70.
                int groupX = (int)Convert.ToDouble(control.Attribute("x").Value, CultureInfo.InvariantCulture) + deltaX;
                int groupY = (int)Convert.ToDouble(control.Attribute("y").Value, CultureInfo.InvariantCulture) + deltaY;
                foreach (var child in groupChildren)
                {
                    // An exception from any child propagates out of this loop, so the remaining
                    // children of the same top-level element are not imported.
                    Import(currentDataObjects, child, true, groupX, groupY);
                }

                return null;
            }

            return GetControlInstance(mapping.SourceName, mapping.TargetName);
        }

        private DataType GetControlDataType(string targetName)
        {
            // The Undefined target has no data type, which signals GetControlInstance to build a
            // placeholder.
            if (targetName == UndefinedTargetName)
                return null;
            // Target names in the mapping file are type names without an assembly, so the model
            // assembly is appended here.
            return DataTypeCatalog.GetDataType(targetName + ", Infragistics.Prototypes.Model.Views", false);
        }

        /// <summary>
        /// Retrieves a new instance of the control configured for the given targetName.
        /// </summary>
        /// <param name="sourceName">The source name of the control.</param>
        /// <param name="targetName">The targetted control name.</param>
        /// <returns>A new instance of a control.</returns>
        private Control GetControlInstance(string sourceName, string targetName)
        {
            var dataType = GetControlDataType(targetName);
            if (dataType == null)
            {
                // Unknown controls become a thick red rectangle named after the source type, so
                // they stay visible and identifiable in the designer.
                Infragistics.Prototypes.Model.Views.Controls.Shapes.Rectangle rect = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Rectangle
                {
                    Color = Colors.Red
                };
                rect.Thickness = new Thickness(4d);
                rect.Name = ToFriendlySourceName(sourceName);
                return rect;
            }

            return dataType.CreateInstance() as Control;
        }

        private string ToFriendlySourceName(string balsamiqSourceName)
        {
            // Only the part after the last colon is kept. When there is no colon, LastIndexOf
            // returns -1 and the whole name is used.
            return balsamiqSourceName.Substring(balsamiqSourceName.LastIndexOf(":", StringComparison.InvariantCulture) + 1);
        }

        /// <summary>
        /// Convert balsamiq control property to indigo property object.
        /// </summary>
        /// <param name="propertyName">Balsamiq property name.</param>
        /// <param name="control"> The Balsamiq control that the specified property belongs to.</param>
        /// <param name="dataObject">Indigo data object being assigned to.</param>
        /// <param name="controlMapping">The control mapping instance for the current control in question</param>
        /// <param name="mapping">The prototypes mapping instance for the current property in question</param>
        /// <returns>
        /// Instance of indigo property.
        /// </returns>
        private DataProperty ToModelsProperty(string propertyName, XElement control, DataObject dataObject, ControlMapping controlMapping, out PropertyMapping mapping)
        {
            var controlMappings = controlMapping.PropertyMappings.FirstOrDefault(pm => pm.SourceName == propertyName);
            mapping = null;

            // A property is resolved first in the control's own mappings and then in the global
            // mappings. If neither has it, the property is logged and ignored.
            if (controlMappings == null && !_propertyMappings.ContainsKey(propertyName))
            {
                Log("Could not find corresponding property. Balsamiq -> [" + control.Attribute("controlID") + " Property: " + propertyName + "] Indigo -> [" + dataObject + "]");
                return null;
            }

            DataProperty property;

            mapping = controlMappings ?? _propertyMappings[propertyName];
            string targetName = mapping.TargetName;
            try
            {
                // Existence is checked first so that an unknown target name yields null instead of
                // an exception from GetProperty.
                property = dataObject.GetDataType().GetProperties(true, false).Any(p => p.Name == targetName) ? dataObject.GetDataType().GetProperty(targetName) : null;
            }
            catch (Exception)
            {
                Log("Could not find the property " + targetName + " in " + dataObject.GetDataType() + " Balsamiq [" + control.Attribute("controlID") + " Property: " + propertyName + "]");
                property = null;
            }

            return property;
        }

        #region Initialize
        private void InitalizeMappings()
        {
            // Mappings and converters are loaded once per reader instance and reused on every
            // later load.
            if (_controlMappings == null)
            {
                string balsamiqMapping;
                using (Stream mappingFile = typeof(BalsamiqReader).Assembly.GetManifestResourceStream("Infragistics.Prototypes.Formats.Balsamiq.BalsamiqMappings.xml"))
                {
                    if (mappingFile == null)
                    {
                        throw new InvalidOperationException(EX.MappingResourceFileNotFound);
                    }
                    using (StreamReader reader = new StreamReader(mappingFile))
                    {
                        balsamiqMapping = reader.ReadToEnd();
                    }
                }

                Mappings mappings = DataXmlReader.LoadFromString<Mappings>(balsamiqMapping);

                _controlMappings = new List<ControlMapping>();
                _propertyMappings = new Dictionary<string, PropertyMapping>();

                foreach (var controlMapping in mappings.ControlMappings)
                {
                    // Mappings are kept only when their target type resolves and either appears in
                    // the toolbox or is a core type such as Group. The others end up as the
                    // Undefined placeholder.
                    if (IsValidControlMapping(controlMapping))
                        _controlMappings.Add(controlMapping);
                }

                foreach (var propertyMapping in mappings.PropertyMappings)
                {
                    // Global property source names must be unique, because Dictionary.Add throws
                    // on a duplicate.
                    _propertyMappings.Add(propertyMapping.SourceName, propertyMapping);
                }
                InitializeConverters();
            }
        }

        private bool IsValidControlMapping(ControlMapping controlMapping)
        {
            var controlDataType = GetControlDataType(controlMapping.TargetName);
            return controlDataType != null &&
                   (controlDataType.GetMetadata<ControlDesignMetadata, bool>(m => m.DisplayInToolbox, false) || _CoreTypes.Contains(controlDataType));
        }
        private void InitializeConverters()
        {
            _typeConverters = new Dictionary<KeyValuePair<Type, Type>, BalsamiqTypeConverter>();
            _typeConverters.Add(new KeyValuePair<Type, Type>(typeof(string), typeof(System.Windows.Controls.Dock)), new BalsamiqDockConverter());
            _typeConverters.Add(new KeyValuePair<Type, Type>(typeof(string), typeof(bool)), new BalsamiqBoolConverter());
            _typeConverters.Add(new KeyValuePair<Type, Type>(typeof(string), typeof(Color)), new BalsamiqColorConverter());
            _typeConverters.Add(new KeyValuePair<Type, Type>(typeof(string), typeof(int)), new BalsamiqIntConverter());
            _typeConverters.Add(new KeyValuePair<Type, Type>(typeof(string), typeof(Orientation)), new BalsamiqEnumConverter<Orientation>());
            _typeConverters.Add(new KeyValuePair<Type, Type>(typeof(string), typeof(double)), new BalsamiqDoubleConverter());
            _typeConverters.Add(new KeyValuePair<Type, Type>(typeof(string), typeof(TextAlignment)), new BalsamiqAlignmentConverter());
            _typeConverters.Add(new KeyValuePair<Type, Type>(typeof(string), typeof(ResourceFile)), new BalsamiqFileConverter());
            _typeConverters.Add(new KeyValuePair<Type, Type>(typeof(string), typeof(Infragistics.Prototypes.Model.Views.Controls.FontStyle)), new BalsamiqFontStyleConverter());
            _typeConverters.Add(new KeyValuePair<Type, Type>(typeof(string), typeof(Thickness)), new BalsamiqThicknessConverter());
            _typeConverters.Add(new KeyValuePair<Type, Type>(typeof(string), typeof(DateTime)), new BalsamiqDateTimeConverter());

            _propertyConverters = new Dictionary<string, BalsamiqPropertyConverter>();
            _propertyConverters.Add("MultilineTextConverter", new MultilineTextConverter());
            _propertyConverters.Add("CheckBoxSelectedConverter", new CheckBoxSelectedConverter());
            _propertyConverters.Add("CanvasBorderStyleConverter", new CanvasBorderStyleConverter());
            _propertyConverters.Add("ListBoxBorderStyleConverter", new ListBoxBorderStyleConverter());
            _propertyConverters.Add("ListBoxTextConverter", new ListBoxTextConverter());
            _propertyConverters.Add("MarkupTextConverter", new MarkupTextConverter());
            _propertyConverters.Add("RadioButtonTextConverter", new RadioButtonTextConverter());
            _propertyConverters.Add("RadioButtonGroupTextConverter", new RadioButtonGroupTextConverter());

            _controlConverters = new Dictionary<string, BalsamiqControlConverter>();
            // The file name is read through a delegate at conversion time, so images resolve
            // relative to the file currently being loaded, if there is one.
            _controlConverters.Add("ImageConverter", new ImageConverter(() => _fileName, _imageServices, _environmentServices, _balsamiqImageService));
            _controlConverters.Add("ArrowToLineConverter", new ArrowToLineConverter());
            _controlConverters.Add("TreeConverter", new TreeConverter());
            _controlConverters.Add("ComboBoxConverter", new ComboBoxConverter());
            _controlConverters.Add("TooltipConverter", new TooltipConverter());
            _controlConverters.Add("FormattingToolbarConverter", new FormattingToolbarConverter());
            _controlConverters.Add("VolumeSliderConverter", new VolumeSliderConverter());
            _controlConverters.Add("ColorPickerConverter", new ColorPickerConverter());
            _controlConverters.Add("LinkBarConverter", new LinkBarConverter());
            _controlConverters.Add("PlaybackConverter", new PlaybackConverter());
            _controlConverters.Add("RedXConverter", new RedXConverter());
            _controlConverters.Add("AlertConverter", new AlertConverter());
            _controlConverters.Add("RadioButtonGroupConverter", new RadioButtonGroupConverter());
            _controlConverters.Add("FieldSetConverter", new FieldSetConverter());
            _controlConverters.Add("RoundButtonConverter", new RoundButtonConverter());
            _controlConverters.Add("LabelConverter", new LabelConverter());
            _controlConverters.Add("LineConverter", new LineConverter());
            _controlConverters.Add("BreadCrumbConverter", new BreadCrumbConverter());
            _controlConverters.Add("ArrowConverter", new ArrowConverter());
            _controlConverters.Add("CurlyLineConverter", new CurlyLineConverter());
            _controlConverters.Add("ControlsMappedToIconsConverter", new ControlsMappedToIconsConverter());
            _controlConverters.Add("TitleWindowConverter", new TitleWindowConverter());
            _controlConverters.Add("MenuBarConverter", new MenuBarConverter());
            _controlConverters.Add("MultilineButtonConverter", new MultilineButtonConverter());
            _controlConverters.Add("ButtonBarConverter", new ButtonBarConverter());
            _controlConverters.Add("TabBarConverter", new TabBarConverter());
            _controlConverters.Add("ScratchOutConverter", new ScratchOutConverter());
            _controlConverters.Add("AccordionConverter", new AccordionConverter());
            _controlConverters.Add("DataGridConverter", new DataGridConverter());
            _controlConverters.Add("CheckBoxGroupControlConverter", new CheckBoxGroupControlConverter());
            _controlConverters.Add("IconConverter", new IconConverter());
            _controlConverters.Add("IconTextConverter", new IconTextConverter());

            _boundsAdjustmentPolicies = new Dictionary<string, IBoundAdjustmentPolicy>();
            _boundsAdjustmentPolicies.Add("IncreaseWidthByOne", new IncreaseWidthByOneBoundAdjustmentPolicy());
            _boundsAdjustmentPolicies.Add("AutoSizedWidth", new AutoSizedWidthBoundAdjustmentPolicy());
            _boundsAdjustmentPolicies.Add("AutoSizedHeight", new AutoSizedHeightBoundAdjustmentPolicy());
            _boundsAdjustmentPolicies.Add("AutoSized", new AutoSizedBoundAdjustmentPolicy());   
        }
        #endregion //Initialize

        private IBoundAdjustmentPolicy GetAdjustmentPolicy(string policyName)
        {
            // Policy names that are not registered map to a policy that does nothing.
            if (_boundsAdjustmentPolicies.ContainsKey(policyName))
            {
                return _boundsAdjustmentPolicies[policyName];
            }
            return new VoidBoundAdjustmentPolicy();
        }

        /// <summary>
        /// Core data types which are accepted even when not shown in the toolbox.
        /// </summary>
        private static readonly DataType[] _CoreTypes =
		{
			Group.DataTypeInstance, OptionGroup.DataTypeInstance, Infragistics.Prototypes.Model.Views.Controls.Shapes.Rectangle.DataTypeInstance, Infragistics.Prototypes.Model.Views.Controls.Shapes.Polyline.DataTypeInstance
		};

        private void Log(string message)
        {
            ImportLog.Add(message);
        }
    }
}
