/*
 * Default per-type steps for a new control: a creation size for the device and theme colors taken
 * from a ResourceDictionary. Subclasses, registered per data type with
 * ControlInitializingServices, override the steps they need.
 */
using System;
using System.Linq;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class ControlInitializingActions
    {
        public virtual Size InitForDevice(DataObject obj, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize)
        {
            return defaultCreationSize;
        }

        /// <summary>
        /// Applies the theme only when the type has ThemedControlDesignMetadata (looked up with
        /// true) and DefaultBlue is false.
        /// </summary>
        public virtual void SetDefaultColors(DataObject obj, ResourceDictionary currentTheme)
        {
            ThemedControlDesignMetadata metadata = obj
                .GetDataType()
                .GetMetadata<ThemedControlDesignMetadata>(true);

            if (metadata == null)
                return;

            if (!metadata.DefaultBlue)
            {
                SetTheme(obj, currentTheme);
            }
        }

        public virtual void SetTheme(DataObject obj, ResourceDictionary currentTheme)
        {
            // Looks up the metadata with false, unlike SetDefaultColors, which passes true.
            var metadata = obj
               .GetDataType()
               .GetMetadata<ThemedControlDesignMetadata>(false);

            if (metadata == null)
                return;

            // Sets only the properties whose resource key exists in the theme; the rest keep their
            // values.
            foreach (var propertyValue in metadata
                 .PropertyValues
                 .Where((p) => currentTheme.Contains(p.Value)))
            {
                propertyValue.Property.SetValue(obj, currentTheme[propertyValue.Value]);
            }
        }

        public virtual ControlNameViewModel GetControlNameViewModel(Control model)
        {
            return new ControlNameViewModel() { Control = model};
        }
    }
}
