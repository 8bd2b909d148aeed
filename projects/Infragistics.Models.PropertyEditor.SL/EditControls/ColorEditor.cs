/*
 * Lets the user edit a color property through an inline color picker taken from the control
 * template. It writes the picker's choices back to the property and keeps a most-recent-first list
 * of used colors. OnApplyTemplate finds the picker, attaches the drop-down handlers and copies the
 * current Value into it. ValueChanged keeps the picker in step with the property and reports the
 * color unless Initializing is set. Opening the drop-down begins an edit and attaches the
 * SelectedColorChanged handler. Closing it ends the edit; the end-edit hooks then update the
 * recent colors and detach that handler again. A null color is always reported as
 * DataPropertyEditor.NotSetValue rather than as null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Infragistics.Collections;
using Infragistics.Controls.Editors;
using Infragistics.Models.PropertyEditor.EditControls.ColorPicker;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    public class ColorEditor : PropertyEditorControl
    {
        /// <summary>
        /// None of these four dependency properties has a default value or a change callback, so
        /// each reads as null until something sets it.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof (ImageSource), typeof (ColorEditor), null);
        public static readonly DependencyProperty SuggestedColorsProperty = DependencyProperty.Register("SuggestedColors", typeof (List<Color>), typeof (ColorEditor), null);
        public static readonly DependencyProperty ToolTipTextProperty = DependencyProperty.Register("ToolTipText", typeof (string), typeof (ColorEditor), null);
        /// <summary>
        /// Palette that UpdateRecentColors reorders on every ended edit, newest color first and
        /// capped at ten entries.
        /// </summary>
        public static readonly DependencyProperty RecentColorsProperty = DependencyProperty.Register("RecentColors", typeof (ColorPalette), typeof (ColorEditor), null);
        /// <summary>
        /// Picker found under the template part name "ColorPicker"; it stays null until a template
        /// with that part is applied, which is why most members check it before use.
        /// </summary>
        private InlineXamColorPicker _colorPicker;

        public ColorEditor()
        {
            DefaultStyleKey = typeof (ColorEditor);
        }

        public InlineXamColorPicker ColorPicker
        {
            get { return _colorPicker; }
        }

        public string ToolTipText
        {
            get { return (string) GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }

        public ImageSource Icon
        {
            get { return (ImageSource) GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public List<Color> SuggestedColors
        {
            get { return (List<Color>) GetValue(SuggestedColorsProperty); }
            set { SetValue(SuggestedColorsProperty, value); }
        }

        public ColorPalette RecentColors
        {
            get { return (ColorPalette) GetValue(RecentColorsProperty); }
            set { SetValue(RecentColorsProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Detaching from the previous picker before the new lookup keeps a re-applied template
            // from leaving handlers on an old picker or attaching them twice to the same one.
            Unsubscribe();

            _colorPicker = GetTemplateChild("ColorPicker") as InlineXamColorPicker;

            if (_colorPicker != null)
            {
                Subscribe();
                // Value is unboxed straight to Color, so a non-null Value must already be a Color,
                // which is the type GetControlExpectedType declares.
                if (Value != null)
                {
                    _colorPicker.SelectedColor = (Color) Value;
                }
                else
                {
                    _colorPicker.SelectedColor = null;
                }
            }
        }

        public override System.Type GetControlExpectedType()
        {
            return typeof (Color);
        }

        /// <summary>
        /// Left empty because edits here begin and end from the picker's drop-down events rather
        /// than from focus events.
        /// </summary>
        protected override void ConfigureEditEvents()
        {
        }

        protected override void ValueChanged()
        {
            // Forces the template to apply when the picker isn't known yet; if the part still
            // can't be found, the method does nothing, and no change is reported.
            if (_colorPicker == null)
            {
                ApplyTemplate();
            }

            if (_colorPicker != null)
            {
                if (Value != null)
                {
                    _colorPicker.SelectedColor = (Color) Value;
                }
                else
                {
                    _colorPicker.SelectedColor = null;
                }

                // While Initializing, the picker is only updated silently; otherwise the color
                // read back from the picker is reported, with null mapped to NotSetValue.
                if (Initializing == false)
                {
                    if (_colorPicker.SelectedColor == null)
                    {
                        InvokePropertyChanged(DataPropertyEditor.NotSetValue);
                    }
                    else
                    {
                        InvokePropertyChanged(_colorPicker.SelectedColor);
                    }
                }
            }
        }

        protected virtual void LoadRecentColors()
        {
            if (_colorPicker != null && RecentColors != null)
            {
                // The recent strip shows as many swatches as the palette currently holds, e.g. a
                // palette of 4 colors gives a visible count of 4.
                _colorPicker.RecentColorsStripVisibleItemCount = RecentColors.Colors.Count;
            }
        }

        private void OnColorPickerOnDropDownOpened(object sender, System.EventArgs args)
        {
            LoadRecentColors();
            RaiseBeginEdit();
            // Removing before adding ensures exactly one SelectedColorChanged subscription even if
            // the drop-down opens several times before an edit ends; AfterEndEdit detaches it
            // again.
            _colorPicker.SelectedColorChanged -= OnSelectedColorChanged;
            _colorPicker.SelectedColorChanged += OnSelectedColorChanged;
        }

        private void OnColorPickerOnDropDownClosed(object sender, System.EventArgs args)
        {
            // The InsideEdit check keeps a close with no matching begin from ending an edit.
            if (InsideEdit)
            {
                RaiseEndEdit();
            }
        }

        /// <summary>
        /// Moves the current Value to the front of RecentColors. Example: with ten colors and a new
        /// one, the last entry is removed (9 left), the visible count is set to 10, then the new
        /// color goes in at index 0. A color already at index 3 is instead removed from there and
        /// reinserted at 0, leaving the size unchanged.
        /// </summary>
        private void UpdateRecentColors()
        {
            // The `as Color?` conversion yields null when Value is null or not a Color, and then
            // the palette is left untouched.
            var color = Value as Color?;
            if (color != null)
            {
                if (RecentColors != null)
                {
                    if (!RecentColors.Colors.Any(c => c.Color.Equals(color)))
                    {
                        if (RecentColors.Colors.Count == 10)
                        {
                            RecentColors.Colors.Remove(RecentColors.Colors.Last());
                        }
                    }
                    else
                    {
                        // Single relies on each color appearing only once, which this method
                        // maintains by always removing an existing entry before inserting.
                        RecentColors.Colors.Remove(RecentColors.Colors.Single(c => c.Color.Equals(color)));
                    }
                    // Set to Count + 1 before the insert so it already matches the palette size
                    // after the new entry is added.
                    _colorPicker.RecentColorsStripVisibleItemCount = RecentColors.Colors.Count + 1;
                    RecentColors.Colors.Insert(0, new ColorPatch(color.Value));
                }
            }
        }

        /// <summary>
        /// Attached only between drop-down open and edit end, so only picker changes made during an
        /// open edit reach the property from here.
        /// </summary>
        private void OnSelectedColorChanged(object sender, SelectedColorChangedEventArgs args)
        {
            if (Initializing)
            {
                return;
            }

            if (args.NewColor == null)
            {
                InvokePropertyChanged(DataPropertyEditor.NotSetValue);
            }
            else
            {
                InvokePropertyChanged(args.NewColor);
            }
        }

        protected override void BeforeEndEdit()
        {
            // Recent colors are updated from Value before the base end-edit logic runs.
            UpdateRecentColors();
            base.BeforeEndEdit();
        }

        protected override void AfterEndEdit()
        {
            base.AfterEndEdit();
            // Detaching after the edit ends means SelectedColor assignments made later by
            // ValueChanged don't trigger a second report through OnSelectedColorChanged.
            _colorPicker.SelectedColorChanged -= OnSelectedColorChanged;
        }
        
        /// <summary>
        /// Only the drop-down events are attached here; SelectedColorChanged is attached and
        /// detached per edit.
        /// </summary>
        private void Subscribe()
        {
            if (_colorPicker != null)
            {
                _colorPicker.DropDownOpened += OnColorPickerOnDropDownOpened;
                _colorPicker.DropDownClosed += OnColorPickerOnDropDownClosed;
            }
        }

        private void Unsubscribe()
        {
            if (_colorPicker != null)
            {
                _colorPicker.DropDownOpened -= OnColorPickerOnDropDownOpened;
                _colorPicker.DropDownClosed -= OnColorPickerOnDropDownClosed;
            }
        }
    }
}
