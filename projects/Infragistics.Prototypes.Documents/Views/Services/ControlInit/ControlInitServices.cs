/*
 * Keeps a registry of ControlInit strategies by data type and of named theme resource
 * dictionaries. It uses them to initialize new controls and to find which theme a control
 * currently matches. Types with no registered strategy fall back to one shared default
 * ControlInit. SetDefaultTheme must name a theme already passed to RegisterTheme, and that theme
 * then supplies default colors in InitializeControl and SetDefaultColors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Control = Infragistics.Prototypes.Model.Views.Control;
using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Views.Services.ControlInit
{
    public class ControlInitServices
    {
        #region Members
        /// <summary>
        /// Filled with Dictionary.Add, so registering the same data type twice throws
        /// ArgumentException.
        /// </summary>
        private readonly Dictionary<DataType, ControlInit> _initializingActions =
            new Dictionary<DataType, ControlInit>();

        /// <summary>
        /// RegisterTheme also uses Add, so a duplicate theme key throws.
        /// </summary>
        private readonly Dictionary<string, ResourceDictionary> _themes =
            new Dictionary<string, ResourceDictionary>();

        private readonly ControlInit _defaultActions = new ControlInit();
        /// <summary>
        /// Stays null until SetDefaultTheme runs, and is passed unchanged to
        /// ControlInit.SetDefaultColors.
        /// </summary>
        private ResourceDictionary _selectedTheme;
        private string _selectedThemeKey;

        /// <summary>
        /// Returns the key of the theme currently selected
        /// </summary>
        public string SelectedThemeKey
        {
            get { return _selectedThemeKey; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the theme applied to controls on creation
        /// </summary>
        public void SetDefaultTheme(string key)
        {
            _selectedThemeKey = key;
            // GetRegisteredTheme indexes the dictionary directly, so an unregistered key throws
            // KeyNotFoundException.
            _selectedTheme = GetRegisteredTheme(key);
        }

        public void RegisterInitializingActions(DataType dataType, ControlInit initializingActions)
        {
            _initializingActions.Add(dataType, initializingActions);
        }

        public void RegisterTheme(string key, ResourceDictionary colorsAndBrushes)
        {
            _themes.Add(key, colorsAndBrushes);
        }

        public void SetThemeForControl(string key, Control control)
        {
            var initActions = this.GetControlInitializingActions(control);
            // Unlike SetDefaultTheme, an unknown key is ignored rather than throwing.
            if(_themes.ContainsKey(key))
            {
                initActions.SetTheme(control, _themes[key]);
            }
        }

        public bool HasThemeApplied(DataObject obj)
        {
            return !string.IsNullOrEmpty(CurrentThemeKey(obj));
        }

        public bool IsThemedProperty(DataType dataType, DataProperty property)
        {
            ThemedControlDesignMetadata meta = dataType.GetMetadata<ThemedControlDesignMetadata>(true);
            if (meta == null)
            {
                return false;
            }

            return meta.PropertyValues.Any(p => p.Property == property);
        }

        public string CurrentThemeKey(DataObject obj)
        {
            ThemedControlDesignMetadata meta = obj.GetDataType().GetMetadata<ThemedControlDesignMetadata>(true);
            if (meta == null)
            {
                return string.Empty;
            }


            // Keep only themes that contain a resource for every themed property key, so each
            // theme left has an entry for every lookup below. An empty PropertyValues list keeps
            // all themes.
            List<KeyValuePair<string, ResourceDictionary>> neededThemes = _themes.Where(
                theme => meta.PropertyValues.All(pv => theme.Value.Contains(pv.Value)))
                .ToList();

            // Example: themes Light and Dark both define Background and Foreground. If the
            // control's Background equals Dark's value, Light is removed; if Foreground also
            // matches, Dark is the result.
            foreach (ThemePropertyValue propertyValue in meta.PropertyValues)
            {
                object currentValue = propertyValue.Property.GetValue(obj);

                //check all the themes. 
                //remove the ones whose value differs from the current property value
                //finish with a result determining the current theme of the obj.
                foreach (KeyValuePair<string, ResourceDictionary> theme in neededThemes.ToList())
                {
                    // The enclosing loop walks a ToList copy of neededThemes, which is why
                    // removing from neededThemes inside it is allowed.
                    var csIndex = theme.Value[propertyValue.Value];
                    if (!EqualValues(csIndex, currentValue))
                    {
                        neededThemes.Remove(theme);
                    }
                }
            }

            // If no theme survives, the default KeyValuePair has a null Key, so the result is null
            // here but string.Empty when the type has no metadata. With several survivors, the
            // first in enumeration order wins.
            var currentTheme = neededThemes.FirstOrDefault();
            return currentTheme.Key;
        }

        #endregion

        #region Internal methods

        internal ResourceDictionary GetRegisteredTheme(string key)
        {
            return _themes[key];
        }

        /// <summary>
        /// Runs the strategy in a fixed order: default colors from the selected theme, then default
        /// font, fluid setup and device setup. The Size returned by InitForDevice is the result.
        /// </summary>
        internal Size InitializeControl(Control control, Size defaultSize, 
                                        Device device, DeviceInfo deviceInfo, Dimensions viewportSize,
                                        ViewDesignSurface.InsertKind insertKind, string defaultFont, bool screenSupportsFluid)
        {
            ControlInit actions = this.GetControlInitializingActions(control);
            
            actions.SetDefaultColors(control, _selectedTheme);
            actions.SetDefaultFont(control, defaultFont);

            actions.InitForFluid(control, screenSupportsFluid);
            return actions.InitForDevice(control, device, deviceInfo, viewportSize, insertKind, defaultSize);
        }

        internal void SetDefaultColors(Control control)
        {
            var actions = this.GetControlInitializingActions(control);
            actions.SetDefaultColors(control, _selectedTheme);
        }

        internal ControlNameViewModel GetControlNameViewModel(Model.Views.ViewElement model)
        {
            return GetControlInitializingActions(model).GetControlNameViewModel(model);
        }
        #endregion

        #region Private methods

        private ControlInit GetControlInitializingActions(ViewElement control)
        {
            ControlInit actions;
            // Unregistered data types all share the single _defaultActions instance.
            if (!_initializingActions.TryGetValue(control.GetDataType(), out actions))
            {
                actions = _defaultActions;
            }
            return actions;
        }

        /// <summary>
        /// Values match if they are the same reference; a single null is a mismatch. When the
        /// runtime types differ, the property value is converted to the theme value's type through
        /// DataConverterCatalog, and no converter means no match.
        /// </summary>
        private static bool EqualValues(object themeValue, object propertyValue)
        {
            if (themeValue == propertyValue)
            {
                return true;
            }

            if (themeValue == null || propertyValue == null)
            {
                return false;
            }
            Type themeType = themeValue.GetType();
            Type propertyType = propertyValue.GetType();

            if (themeType != propertyType)
            {
                IDataConverter converter = DataConverterCatalog.GetConverter(propertyType, themeType, false);

                if (converter == null)
                {
                    return false;
                }

                var convertedPropertyValue = converter.Convert(propertyValue, null);
                return themeValue.Equals(convertedPropertyValue);
            }

            return themeValue.Equals(propertyValue);
        }


        #endregion
    }
}
