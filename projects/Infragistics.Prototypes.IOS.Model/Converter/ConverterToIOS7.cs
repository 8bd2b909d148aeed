/*
 * Turns controls of one namespace into the same-named data types of the IOS7 namespace, using a
 * single ControlConverter built in the constructor. CreateControlConverter scans the source
 * assembly by reflection and maps each writable, non-calculated property onto a target property
 * with the same name and type. Themed properties go through MapThemedProperty when a theme
 * strategy was supplied. Icons keep their type, but MapCatalogId remaps their CatalogId. Convert
 * handles a whole view through ViewConverter or a single control, and CanConvert checks whether a
 * view holds any non-icon object the converter can handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Converter;
using ControlConverter = Infragistics.Prototypes.Model.Views.Converter.ControlConverter;


namespace Infragistics.Prototypes.IOS.Model.Converter {
    /// <summary>
    /// Converts iOS controls of a view to their iOS 7 counterparts.
    /// </summary>
    public class ConverterToIOS7
    {
        private const string CatalogIdPrefix = "iOS 7 ";

        private readonly IConverterThemeStrategy _themeStrategy;
        private readonly ControlConverter _converter;
        private readonly Dictionary<object, object> _catalogIdMap;

        public ConverterToIOS7()
            : this(null)
        {
        }

        public ConverterToIOS7(IConverterThemeStrategy themeStrategy)
        {
            // The strategy is stored before CreateControlConverter runs because
            // ConfigureDefaultConverter reads it to choose which properties get the themed
            // mapping; with null, every property is copied plainly.
            _themeStrategy = themeStrategy;
            _converter = CreateControlConverter();
            _catalogIdMap = new Dictionary<object, object>();
        }

        /// <summary>
        /// Gets or sets the callback that tells whether an object uses the default theme.
        /// </summary>
        public Func<DataObject, bool> HasDefaultTheme { get; set; }

        /// <summary>
        /// Converts all convertible controls of the view.
        /// </summary>
        public void Convert(View view)
        {
            var viewConverter = new ViewConverter(_converter);
            viewConverter.Convert(view);
        }

        /// <summary>
        /// Converts a single control; returns the control itself when it can't be converted.
        /// </summary>
        public Control Convert(Control control)
        {
            // A null result means no mapping applied, so the caller gets the original control back
            // instead.
            DataObject converted = _converter.Convert(control, false);
            if (converted == null)
                converted = control;
            return (Control)converted;
        }

        /// <summary>
        /// Tells whether the view holds anything to convert.
        /// </summary>
        public bool CanConvert(View view)
        {
            // ShouldConvert excludes icons, so a view holding only icons reports nothing to
            // convert even though icon catalog ids are mapped.
            return DataVisitor.GetObjects(view).Any(ShouldConvert);
        }

        private ControlConverter CreateControlConverter()
        {
            var converter = new ControlConverter();
            ConfigureDefaultConverter(converter, typeof(Button).Assembly, typeof(Button).Namespace, typeof(IOS7.Button).Assembly, typeof(IOS7.Button).Namespace);

            var iconType = global::Infragistics.Prototypes.Model.Views.Controls.Icon.DataTypeInstance;
            var catalogIdProperty = global::Infragistics.Prototypes.Model.Views.Controls.Icon.CatalogIdProperty;
            converter.Add(iconType).Map(catalogIdProperty, new Func<object, object>(MapCatalogId), true, true);
            return converter;
        }

        /// <summary>
        /// Registered only when _themeStrategy is non-null. When the source has a theme applied and
        /// the property still holds this value, the default is read from a freshly created target
        /// instance, so themed values are not carried over; otherwise the source value is kept.
        /// </summary>
        private object MapThemedProperty(DataObject source, DataProperty sourceProperty, object sourceValue, DataType targetType, DataProperty targetProperty)
        {
            if (_themeStrategy.HasThemeApplied(source) && Equals(sourceProperty.GetValue(source), sourceValue))
                return targetProperty.GetDefaultValue((DataObject)targetType.CreateInstance());

            return sourceValue;
        }

        private bool ShouldConvert(DataObject obj)
        {
            if (obj == null)
                return false;

            var dataType = obj.GetDataType();
            return dataType != global::Infragistics.Prototypes.Model.Views.Controls.Icon.DataTypeInstance && _converter.CanConvert(dataType);
        }

        private object MapCatalogId(object sourceValue)
        {
            object mappedValue;
            // An entry in _catalogIdMap takes precedence over the prefix rule.
            if (_catalogIdMap.TryGetValue(sourceValue, out mappedValue))
                return mappedValue;

            var catalogId = sourceValue as string;
            if (catalogId != null)
            {
                // For example, the id Search becomes iOS 7 Search only if the icon catalog has
                // that key; otherwise, and for non-string values, the original value is returned.
                var prefixedId = CatalogIdPrefix + catalogId;
                if (IconCatalog.GetDictionaryInstance().ContainsKey(prefixedId))
                    return prefixedId;
            }

            return sourceValue;
        }

        private void ConfigureDefaultConverter(ControlConverter converter, Assembly sourceAssembly, string fromNamespace, Assembly targetAssembly, string toNamespace)
        {
            foreach (var sourceClrType in sourceAssembly.GetTypes())
            {
                // Skips types outside the source namespace and types that don't derive from
                // DataObject.
                if (sourceClrType.Namespace != fromNamespace || !typeof(DataObject).IsAssignableFrom(sourceClrType))
                    continue;

                var sourceType = DataTypeCatalog.GetDataType(sourceClrType, false);
                if (sourceType == null)
                    continue;

                // Pairs types by simple name, so fromNamespace.Switch goes to toNamespace.Switch;
                // the false argument makes Assembly.GetType return null instead of throwing when
                // no such type exists.
                var targetClrType = targetAssembly.GetType(toNamespace + "." + sourceClrType.Name, false);
                if (targetClrType == null)
                    continue;

                var targetType = DataTypeCatalog.GetDataType(targetClrType, false);
                if (targetType == null)
                    continue;

                var mapping = converter.Add(sourceType, targetType);
                foreach (DataProperty sourceProperty in sourceType.GetProperties(true, true))
                {
                    // Calculated and read-only properties are never copied.
                    if (sourceProperty.IsCalculated || sourceProperty.IsReadOnly)
                        continue;

                    var targetProperty = targetType.GetProperty(sourceProperty.Name, true, false);
                    // A property is mapped only when the target has one with the same name and
                    // exactly the same type.
                    if (targetProperty == null || targetProperty.Type != sourceProperty.Type)
                        continue;

                    if (_themeStrategy != null && _themeStrategy.IsThemedProperty(sourceType, sourceProperty))
                        mapping.Map(sourceProperty, targetProperty, new CustomConverter(MapThemedProperty), true, false);
                    else
                        mapping.Map(sourceProperty, targetProperty, true, false);
                }
            }
        }
    }
}
