/*
 * Holds the selected theme key and its resolved resource dictionary, and passes that dictionary to
 * ControlInitializingServices whenever a control is initialized or gets default colors. Until
 * SetDefaultTheme is called, both values are null and null is passed along.
 */
using System.Windows;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class CurrentThemeServices
    {
        private readonly ControlInitializingServices _initalizing;
        private ResourceDictionary _selectedTheme;
        private string _selectedThemeKey;

        public CurrentThemeServices(ControlInitializingServices initalizing)
        {
            _initalizing = initalizing;
        }

        public string SelectedThemeKey
        {
            get { return _selectedThemeKey; }
        }

        public void SetDefaultTheme(string key)
        {
            _selectedThemeKey = key;
            // The dictionary is resolved once here, so later calls reuse it rather than looking up
            // the key again.
            _selectedTheme = _initalizing.GetRegisteredTheme(key);
        }

        internal Size InitializeControl(Control control, Size defaultSize, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind)
        {
            return _initalizing.InitializeControl(control, defaultSize, deviceInfo, viewportSize, insertKind, _selectedTheme);
        }

        internal void SetDefaultColors(Control control)
        {
            _initalizing.SetDefaultColors(control, _selectedTheme);
        }
    }
}
