using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Infragistics.Controls.Editors;
using Infragistics.Models.PropertyEditor.EditControls.ColorPicker;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    /// <summary>
    /// Representation of PropertyEditorControl based on InlineXamColorPicker control.
    /// </summary>
    public class ColorEditor : PropertyEditorControl
    {
        private InlineXamColorPicker _colorPicker;

        /// <summary>
        /// Gets the color picker used by ColorEditor.
        /// </summary>
        /// <value>The color picker.</value>
        public InlineXamColorPicker ColorPicker
        {
            get
            {
                // Null until the template has been applied.
                return _colorPicker;
            }
        }

        /// <summary>
        /// Gets or sets the tool tip text.
        /// </summary>
        /// <value>The tool tip text.</value>
        public string ToolTipText
        {
            get { return (string)this.GetValue(ColorEditor.ToolTipTextProperty); }
            set { this.SetValue(ColorEditor.ToolTipTextProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ToolTipText"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ToolTipTextProperty = DependencyProperty.Register("ToolTipText", typeof(string), typeof(ColorEditor), null);

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        /// <value>The icon.</value>
        public ImageSource Icon
        {
            get { return (ImageSource)this.GetValue(ColorEditor.IconProperty); }
            set { this.SetValue(ColorEditor.IconProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="IconProperty"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(ColorEditor), null);

        /// <summary>
        /// Gets or sets the suggested colors.
        /// </summary>
        /// <value>The suggested colors.</value>
        public List<Color> SuggestedColors
        {
            get { return (List<Color>)this.GetValue(ColorEditor.SuggestedColorsProperty); }
            set { this.SetValue(ColorEditor.SuggestedColorsProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="SuggestedColorsProperty"/> dependency property
        /// </summary>
        public static readonly DependencyProperty SuggestedColorsProperty = DependencyProperty.Register("SuggestedColors", typeof(List<Color>), typeof(ColorEditor), null);

        /// <summary>
        /// Creates an instance of the <see cref="ColorEditor"/>
        /// </summary>
        public ColorEditor()
        {
            this.DefaultStyleKey = typeof(ColorEditor);
        }

        /// <summary>
        /// Invoked when the Template's tree has been generated.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _colorPicker = this.GetTemplateChild("ColorPicker") as InlineXamColorPicker;
            if (_colorPicker != null)
            {
                _colorPicker.SelectedColorChanged += new System.EventHandler<SelectedColorChangedEventArgs>(SelectedColorChanged);
                // Begin and end edit bracket the drop-down, so colour changes made while it is
                // open fall within one edit.
                _colorPicker.DropDownOpened += (sender, args) => this.RaiseBeginEdit();
                _colorPicker.DropDownClosed += (sender, args) => this.RaiseEndEdit();
                if (Value != null)
                {
                    // When set, Value must be a Color, because it is unboxed directly.
                    this._colorPicker.SelectedColor = (Color)Value;
                }
            }
        }

        private void SelectedColorChanged(object sender, SelectedColorChangedEventArgs args)
        {
			// Colour changes made while loading a value are not written back.
			if (Initializing)
				return;

            InvokePropertyChanged(args.NewColor);
        }

		/// <summary>
		/// Gets the expected type of the control.
		/// </summary>
		/// <returns></returns>
        public override System.Type GetControlExpectedType()
        {
            return typeof(Color);
        }

		/// <summary>
		/// Configures the edit events.
		/// </summary>
        protected override void ConfigureEditEvents()
        {
        }

		/// <summary>
		/// Values the property changed.
		/// </summary>
        protected override void ValueChanged()
        {
            // ValueChanged can arrive before the template, so the template is forced to obtain the
            // picker.
            if (_colorPicker == null)
                this.ApplyTemplate();

            if (_colorPicker != null)
            {
                if (Value != null)
                {
                    this._colorPicker.SelectedColor = (Color)Value;
                }
                else
                {
                    // A null value is shown as Transparent.
                    this._colorPicker.SelectedColor = Colors.Transparent;
                }
                // Outside initialization, the colour now shown, Transparent for null, is reported.
                if (!Initializing)
                {
                    NotifyPropertyChanged(this._colorPicker.SelectedColor);
                }
            }
        }
    }
}
