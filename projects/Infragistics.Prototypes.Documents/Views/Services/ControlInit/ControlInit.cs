using System;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;
using Infragistics.Prototypes.Model.Design;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections;

namespace Infragistics.Prototypes.Documents.Views.Services.ControlInit
{
    /// <summary>
    /// Represents a way to initialize a control specifically for the selected <see cref="Device"/> on a design surface.
    /// </summary>
    public class ControlInit : DataObject
    {
        /// <summary>
        /// Initializes the specified <see cref="DataObject"/> for a given viewport.
        /// </summary>
        /// <param name="obj">The <see cref="DataObject"/> to initialize.</param>
        /// <param name="viewportSize">The current viewport size.</param>
        /// <param name="insertKind">The insert kind of the <see cref="DataObject"/>.</param>
        /// <param name="defaultCreationSize">The default size of the DataObject.</param>
        /// <returns>A Size representing the adjusted size, if any, to the provided creation size.</returns>
        public virtual Size InitForDevice(DataObject obj, Device device, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize)
        {
            // The base keeps the default creation size; subclasses adjust it per device.
            return defaultCreationSize;
        }

        /// <summary>
        /// Initializes the specified <see cref="DataObject"/> for the fluid viewport.
        /// </summary>
        /// <param name="obj">The <see cref="DataObject"/> to initialize.</param>
        /// <param name="screenSupportsFluid">If the current screen supports fluid viewports.</param>
        public virtual void InitForFluid(DataObject obj, bool screenSupportsFluid)
        {
            if (screenSupportsFluid)
            {
                DesignMetadata metadata = obj.GetDataType().GetMetadata<DesignMetadata>(true);

                // Only controls that cannot be resized horizontally are pinned to the left in a
                // fluid layout; resizable ones keep their alignment.
                if ((metadata.ResizeDirection & ResizeDirection.Horizontal) == ResizeDirection.None)
                {
                    BootstrapContainer.SetHorizontalAlignment(obj, HorizontalAlignment.Left);
                }
            }
        }

        /// <summary>
        /// Sets the previously used project font on the properties of the <see cref="DataObject"/> that
        /// initialize with the default project font value.
        /// </summary>
        /// <param name="obj">The <see cref="DataObject"/> which needs the default font.</param>
        /// <param name="previouslyUsedFont">The font that was previously set in the default project font setting.</param>
        public virtual void SetDefaultFont(DataObject obj, string previouslyUsedFont)
        {
            // A null or empty font leaves every property at its own default.
            if (string.IsNullOrEmpty(previouslyUsedFont))
            {
                return;
            }

            var dataProperties = obj.GetDataType().GetProperties(true, false);

            foreach (var property in dataProperties)
            {
                var propertyMetadata = property.GetMetadata<PropertyDesignMetadata>();
                if (propertyMetadata != null && propertyMetadata.InitsWithDefaultProjectFontValue)
                {
                    // The font name is set as a string, so flagged properties must accept a string
                    // value.
                    property.SetValue(obj, previouslyUsedFont);
                }
            }
        }

        /// <summary>
        /// Applies the current theme unless the control uses the default blue colors.
        /// </summary>
        /// <param name="obj">The data object to set default colors on.</param>
        /// <param name="currentTheme">The <see cref="ResourceDictionary"/> that contains the current theme.</param>
        public virtual void SetDefaultColors(DataObject obj, ResourceDictionary currentTheme)
        {
            ThemedControlDesignMetadata controlThemeMetadata = obj.GetDataType().GetMetadata<ThemedControlDesignMetadata>(true);

            if (controlThemeMetadata == null)
            {
                return;
            }

            // Controls marked DefaultBlue keep their own colours and are not themed.
            if (!controlThemeMetadata.DefaultBlue)
            {
                SetTheme(obj, currentTheme);
            }
        }

        /// <summary>
        /// Sets a theme on a specific control.
        /// </summary>
        /// <param name="obj">The data object to be themed.</param>
        /// <param name="currentTheme">The resource dictionary for the current theme.</param>
        public virtual void SetTheme(DataObject obj, ResourceDictionary currentTheme)
        {
            ThemedControlDesignMetadata themedMetadata = obj.GetDataType().GetMetadata<ThemedControlDesignMetadata>(false);

            if (themedMetadata == null)
            {
                return;
            }

            // Only keys present in the theme dictionary are applied; keys that are missing, or
            // that map to null, are skipped.
            foreach (ThemePropertyValue propertyValue in themedMetadata.PropertyValues.Where(propertyValue => currentTheme.Contains(propertyValue.Value)))
            {
                var value = currentTheme[propertyValue.Value];
                if (value != null)
                {
                    object convertedValue = null;

                    Type sourceType = propertyValue.Property.Type.InstanceType;
                    var targetType = value.GetType();
                    // When the resource's runtime type differs from the property's instance type,
                    // ConvertBack turns the resource value into the property's type.
                    if (targetType != sourceType)
                    {
                        var converter = Models.Data.Bindings.DataConverterCatalog.GetConverter(sourceType, targetType, true);
                        convertedValue = converter.ConvertBack(value, null);
                    }
                    else
                    {
                        convertedValue = value;
                    }

                    propertyValue.Property.SetValue(obj, convertedValue);
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="ControlInit"/> specific control name for a give model. 
        /// This can customize the default naming behavior of the toolbar, allowing overrides of the text box placeholder for example.
        /// </summary>
        /// <param name="model">The model to get the display view model for.</param>
        public virtual ControlNameViewModel GetControlNameViewModel(ViewElement model)
        {
            return new ControlNameViewModel { Control = model };
        }

        protected bool IsLandscapeIPhone6Plus(Device device, DeviceInfo deviceInfo, Dimensions viewportSize)
        {
            // Matches the device description exactly against this string and only in landscape
            // orientation.
            return deviceInfo.Orientation == DeviceOrientation.Landscape && device.GetDeviceDescriptionForViewport(viewportSize) == "iPhone 6 Plus";
        }
    }
}
