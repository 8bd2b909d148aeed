using System.Linq;
using System.Windows.Input;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Documents.Views.Tasks {
    public class TextFormattingTask : BaseTask {
        /// <summary>
        /// Name of the property checked on each data object before the properties its metadata
        /// lists.
        /// </summary>
        private const string DefaultFontStylePropertyName = "FontStyle";
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Constructor
        /// </summary>
        public TextFormattingTask(ViewDesignerServices services) {
            _services = services;

            // Each shortcut is registered twice, once with Control and once with Windows as the
            // modifier, and both map to the same handler.
            SubscribeAndActivate(Key.B, ModifierKeys.Control, OnSetBold);
            SubscribeAndActivate(Key.B, ModifierKeys.Windows, OnSetBold);
            SubscribeAndActivate(Key.I, ModifierKeys.Control, OnSetItalic);
            SubscribeAndActivate(Key.I, ModifierKeys.Windows, OnSetItalic);
            SubscribeAndActivate(Key.U, ModifierKeys.Control, OnSetUnderline);
            SubscribeAndActivate(Key.U, ModifierKeys.Windows, OnSetUnderline);
        }

        #region Methods
        private void OnSetUnderline(object sender, ExecutedToolEventArgs e) {
            SetFontStyleToSelection(FontStyle.Underline);
            var gesture = (GestureData)e.Parameter;
            // The gesture is marked handled even when nothing in the selection could be changed.
            gesture.Handled = true;
        }

        private void OnSetItalic(object sender, ExecutedToolEventArgs e) {
            SetFontStyleToSelection(FontStyle.Italic);
            var gesture = (GestureData)e.Parameter;
            gesture.Handled = true;
        }

        private void OnSetBold(object sender, ExecutedToolEventArgs e) {
            SetFontStyleToSelection(FontStyle.Bold);
            var gesture = (GestureData)e.Parameter;
            gesture.Handled = true;
        }

        private void SetFontStyleToSelection(FontStyle fontStyleValue) {
            // The direction is computed from current values before anything is written. For
            // example, if one selected label is bold and another is not, both become bold; if both
            // are already bold, both lose bold.
            bool addValueToCurrentFontStyle = AnyDataObjectHasNotFontStyleValue(fontStyleValue);
            // When no selected object has a non-null font style value, for example with an empty
            // selection, no transaction is opened.
            if (AppliesToSelection(fontStyleValue)) {
                _services.ExecuteInsideTransaction(SR.ChangeFontStyle,
                    () => ChangeFontStyleToSelection(addValueToCurrentFontStyle, fontStyleValue));
            }
        }

        /// <summary>
        /// Returns true at the first selected object that has a non-null value in FontStyle or in
        /// any property its metadata lists. The metadata is read without a null check, so every
        /// selected type is expected to supply DesignMetadata.
        /// </summary>
        private bool AppliesToSelection(FontStyle fontStyleValue) {
            foreach (DataObject dataObject in _services.SelectionServices.Selection) {
                DesignMetadata metadata = dataObject.GetDataType().GetMetadata<DesignMetadata>();
                // The type's properties are scanned by name first, so GetProperty is only called
                // for a name the type actually has; otherwise the property stays null.
                DataProperty fontStyleProperty = dataObject.GetDataType().GetProperties().Any(p => p.Name == DefaultFontStylePropertyName)? dataObject.GetDataType().GetProperty(DefaultFontStylePropertyName) : null;

                if (fontStyleValue == FontStyle.Underline && !metadata.AllowsUnderline)
                    continue;

                if (fontStyleProperty != null) {
                    var value = fontStyleProperty.GetValue(dataObject);
                    if (value != null) {
                        return true;
                    }
                }
                
                foreach (string fontStylePropertyName in metadata.FontStylePropertyNames) {
                    fontStyleProperty = dataObject.GetDataType().GetProperties().Any(p => p.Name == fontStylePropertyName) ? dataObject.GetDataType().GetProperty(fontStylePropertyName) : null;
                    if (fontStyleProperty != null) {
                        var value = fontStyleProperty.GetValue(dataObject);
                        if (value != null) {
                            return true;
                        }
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// Applies the same add or remove to every non-null font style property of every selected
        /// object. Adding a flag that is already present leaves that value as it was, because OR is
        /// idempotent.
        /// </summary>
        private void ChangeFontStyleToSelection(bool addValueToCurrentFontStyle, FontStyle fontStyleValue) {
            foreach (DataObject dataObject in _services.SelectionServices.Selection) {
                DesignMetadata metadata = dataObject.GetDataType().GetMetadata<DesignMetadata>();
                DataProperty fontStyleProperty = dataObject.GetDataType().GetProperties().Any(p => p.Name == DefaultFontStylePropertyName) ? dataObject.GetDataType().GetProperty(DefaultFontStylePropertyName) : null;

                if (fontStyleValue == FontStyle.Underline && !metadata.AllowsUnderline)
                    continue;

                if (fontStyleProperty != null) {
                    var value = fontStyleProperty.GetValue(dataObject);
                    if (value != null) {
                        // The stored value is unboxed directly, so these properties must hold
                        // FontStyle values.
                        var fontStyle = (FontStyle) value;
                        if (addValueToCurrentFontStyle) {
                            fontStyle = AddValueToFontStyle(fontStyle, fontStyleValue);
                        } else {
                            fontStyle = RemoveValueFromFontStyle(fontStyle, fontStyleValue);
                        }
                        fontStyleProperty.SetValue(dataObject, fontStyle);
                    }
                }

                foreach (string fontStylePropertyName in metadata.FontStylePropertyNames) {
                    fontStyleProperty = dataObject.GetDataType().GetProperties().Any(p => p.Name == fontStylePropertyName) ? dataObject.GetDataType().GetProperty(fontStylePropertyName) : null;
                    if (fontStyleProperty != null) {
                        var value = fontStyleProperty.GetValue(dataObject);
                        if (value != null) {
                            var fontStyle = (FontStyle) value;
                            if (addValueToCurrentFontStyle) {
                                fontStyle = AddValueToFontStyle(fontStyle, fontStyleValue);
                            } else {
                                fontStyle = RemoveValueFromFontStyle(fontStyle, fontStyleValue);
                            }
                            fontStyleProperty.SetValue(dataObject, fontStyle);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any participating value is missing the requested flag. In both
        /// branches the disallowed-underline check causes that object to be ignored: in the
        /// FontStyle branch it skips to the next object, and inside the loop it skips each listed
        /// property.
        /// </summary>
        private bool AnyDataObjectHasNotFontStyleValue(FontStyle fontStyleValue) {
            foreach (DataObject dataObject in _services.SelectionServices.Selection) {
                var fontStyleProperty = dataObject.GetDataType().GetProperties().Any(p => p.Name == DefaultFontStylePropertyName) ? dataObject.GetDataType().GetProperty(DefaultFontStylePropertyName) : null;
                DesignMetadata metadata = dataObject.GetDataType().GetMetadata<DesignMetadata>();

                
                if (fontStyleProperty != null) {
                    var value = fontStyleProperty.GetValue(dataObject);
                    if (value != null) {
                        if(fontStyleValue == FontStyle.Underline && !metadata.AllowsUnderline)
                            continue;

                        var fontStyle = (FontStyle)value;
                        // Bitwise test: for a value of Bold|Italic and a request for Underline,
                        // the AND gives 0, so the flag counts as missing and the method returns
                        // true.
                        if ((fontStyle & fontStyleValue) == 0) {
                            return true;
                        }
                    }
                }

                foreach (string fontStylePropertyName in metadata.FontStylePropertyNames) {
                    fontStyleProperty = dataObject.GetDataType().GetProperties().Any(p => p.Name == fontStylePropertyName)
                        ? dataObject.GetDataType().GetProperty(fontStylePropertyName)
                        : null;
                    if (fontStyleProperty != null) {
                        var value = fontStyleProperty.GetValue(dataObject);
                        if (value != null) {
                            if (fontStyleValue == FontStyle.Underline && !metadata.AllowsUnderline)
                                continue;

                            var fontStyle = (FontStyle)value;
                            if ((fontStyle & fontStyleValue) == 0) {
                                return true;
                            }
                                
                        }
                    }
                }
            }
            return false;
        }

        private static FontStyle AddValueToFontStyle(FontStyle fontStyle, FontStyle value) {
            // Normal is treated as having no flags, so it is replaced rather than combined: Normal
            // plus Bold gives Bold, while Bold plus Italic gives Bold|Italic.
            return fontStyle != FontStyle.Normal ? fontStyle | value : value;
        }

        private static FontStyle RemoveValueFromFontStyle(FontStyle fontStyle, FontStyle value) {
            fontStyle &= ~value;
            // Clearing the last flag leaves 0, which is mapped back to Normal. Bold minus Bold
            // gives Normal, and Bold|Italic minus Bold gives Italic.
            return fontStyle == 0 ? FontStyle.Normal : fontStyle;
        }
        #endregion Methods  
    }
}
