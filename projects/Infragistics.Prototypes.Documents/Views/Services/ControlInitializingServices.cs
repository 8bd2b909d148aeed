/*
 * A registry that maps data types to ControlInitializingActions and theme keys to
 * ResourceDictionary themes, with one shared default instance for types that have no registration.
 * InitializeControl sets a new control's default colors before computing its size for the device.
 * CurrentThemeKey works backwards from a control's themed property values to the registered theme
 * they match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model.Views;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class ControlInitializingServices
    {
        readonly Dictionary<DataType, ControlInitializingActions> _initializingActions = new Dictionary<DataType, ControlInitializingActions>();
        readonly Dictionary<string, ResourceDictionary> _themes = new Dictionary<string, ResourceDictionary>();
        private readonly ControlInitializingActions _defaultActions = new ControlInitializingActions();

        /// <summary>
        /// Dictionary.Add throws ArgumentException when a data type or theme key is registered
        /// twice.
        /// </summary>
        public void RegisterInitializingActions(DataType dataType, ControlInitializingActions initializingActions)
        {
            _initializingActions.Add(dataType, initializingActions);
        }

        public void RegisterTheme(string key, ResourceDictionary colorsAndBrushes)
        {
            _themes.Add(key, colorsAndBrushes);
        }

        public void SetThemeForControl(string key, Control control)
        {
            var initializingActions = GetControlInitializingActions(control);
            // An unknown theme key leaves the control unchanged.
            if (_themes.ContainsKey(key))
            {
                initializingActions.SetTheme(control, _themes[key]);
            }
        }
        
        public bool HasThemeApplied(DataObject obj)
        {
            // CurrentThemeKey returns an empty string when the type has no theme metadata and null
            // when no theme matches; both count as no theme.
            return !string.IsNullOrEmpty(CurrentThemeKey(obj));
        }

        public bool IsThemedProperty(DataType dataType, DataProperty property)
        {
            Prototypes.Model.Views.Design.ThemedControlDesignMetadata metadata = dataType.GetMetadata<Prototypes.Model.Views.Design.ThemedControlDesignMetadata>(true);
            if (metadata == null)
                return false;

            return metadata.PropertyValues.Any((p) => { return p.Property == property; });
        }

        public string CurrentThemeKey(DataObject obj)
        {
            Prototypes.Model.Views.Design.ThemedControlDesignMetadata metadata = obj
                .GetDataType()
                .GetMetadata<Prototypes.Model.Views.Design.ThemedControlDesignMetadata>(true);

            if (metadata == null)
                return string.Empty;

            // First keeps only the themes that define every resource key in the metadata, so the
            // lookups below always find their key.
            List<KeyValuePair<string, ResourceDictionary>> possibleThemes = _themes
                .Where((theme) =>
                    metadata.PropertyValues.All((pv) => theme.Value.Contains(pv.Value)))
                .ToList();

            // Then drops each theme whose resource differs from the property's current value.
            // Example: Background maps to key K; if the control's Background equals theme A's K
            // but not theme B's, only A is left.
            foreach (var pv in metadata.PropertyValues)
            {
                object value = pv.Property.GetValue(obj);

                foreach (var theme in possibleThemes.ToList())
                {
                    if (!theme.Value[pv.Value].Equals(value))
                    {
                        possibleThemes.Remove(theme);
                    }
                }
            }
            // If several themes match, the first one left in dictionary order wins. If none match,
            // the default pair's Key is null.
            return possibleThemes.FirstOrDefault().Key;
        }

        internal ResourceDictionary GetRegisteredTheme(string key)
        {
            // The indexer throws KeyNotFoundException for an unregistered key.
            return _themes[key];
        }

        internal Size InitializeControl(Control control, Size defaultSize, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind, ResourceDictionary theme)
        {
            var initializingActions = GetControlInitializingActions(control);
            // Colors are set before sizing; the returned size is whatever InitForDevice decides.
            initializingActions.SetDefaultColors(control, theme);
            return initializingActions.InitForDevice(control, deviceInfo, viewportSize, insertKind, defaultSize);
        }

        internal void SetDefaultColors(Control control, ResourceDictionary theme)
        {
            var initializingActions = GetControlInitializingActions(control);
            initializingActions.SetDefaultColors(control, theme);
        }

        internal ControlNameViewModel GetControlNameViewModel(Control model)
        {
            return GetControlInitializingActions(model).GetControlNameViewModel(model);
        }

        private ControlInitializingActions GetControlInitializingActions(Control control)
        {
            ControlInitializingActions initializingActions;
            // Looks up the control's data type as the dictionary key and falls back to the shared
            // default actions when it is missing.
            if (!_initializingActions.TryGetValue(control.GetDataType(), out initializingActions))
            {
                initializingActions = _defaultActions;
            }
            return initializingActions;
        }

    }
}
