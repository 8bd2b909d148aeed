namespace Infragistics.Prototypes.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// The label.
    /// </summary>
    public class Label : Control
    {
        #region Constants

        /// <summary>
        /// Identifies the TextAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register(
                "TextAlignment",
                typeof(TextAlignment),
                typeof(Label),
                new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// Identifies the TextDecorations dependency property.
        /// </summary>
        public static readonly DependencyProperty TextDecorationsProperty =
            DependencyProperty.Register(
                "TextDecorations",
                typeof(TextDecorationCollection),
                typeof(Label),
                new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// Identifies the Text dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(Label), new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// Identifies the IsEditable dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register(
                "IsEditable",
                typeof(bool),
                typeof(Label),
                new PropertyMetadata(OnPropertyChanged));
        #endregion

        #region Fields

        /// <summary>
        /// The _text block.
        /// </summary>
        private TextBlock _textBlock;

        /// <summary>
        /// The _input element.
        /// </summary>
        private UIElement _inputElement;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Label"/> class. 
        /// </summary>
        public Label()
        {
            this.DefaultStyleKey = typeof(Label);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the label text.
        /// </summary>
        public string Text
        {
            get
            {
                return (string)this.GetValue(TextProperty);
            }

            set
            {
                this.SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the TextAlignment of the text.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get
            {
                return (TextAlignment)this.GetValue(TextAlignmentProperty);
            }

            set
            {
                this.SetValue(TextAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the TextDecorations applied to the text.
        /// </summary>
        public TextDecorationCollection TextDecorations
        {
            get
            {
                return (TextDecorationCollection)this.GetValue(TextDecorationsProperty);
            }

            set
            {
                this.SetValue(TextDecorationsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsEditable.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return (bool)this.GetValue(IsEditableProperty);
            }

            set
            {
                this.SetValue(IsEditableProperty, value);
                // Bindings, styles and direct SetValue calls bypass this setter. The visual state
                // follows IsEditable only here and in OnApplyTemplate; OnPropertyChanged does not
                // switch states.
                VisualStateManager.GoToState(this, this.IsEditable ? "Editable" : "ReadOnly", true);
            }
        }

        /// <summary>
        /// Gets InnerTextBlock.
        /// </summary>
        public TextBlock InnerTextBlock
        {
            get
            {
                return this._textBlock;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template must provide a TextBlock named TextBlock. The cast throws for any other
            // type, and the next line dereferences the result.
            this._textBlock = (TextBlock)this.GetTemplateChild("TextBlock");
            // Wrapping is forced on whatever the template sets.
            this._textBlock.TextWrapping = TextWrapping.Wrap;

            // InputElement is optional; without it, InputKeyDown is never raised.
            this._inputElement = (UIElement)this.GetTemplateChild("InputElement");
            if (this._inputElement != null)
            {
                this._inputElement.KeyDown += this.OnInputKeyDown;
            }

            this.UpdateTextBox();
            VisualStateManager.GoToState(this, this.IsEditable ? "Editable" : "ReadOnly", true);
        }
        #endregion

        #region Methods

        /// <summary>
        /// The on property changed.
        /// </summary>
        /// <param name="d">
        /// The d.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var label = (Label)d;
            // Changes made before the template is applied are skipped here; OnApplyTemplate
            // applies them through UpdateTextBox.
            if (label._textBlock != null)
            {
                label.UpdateTextBox();
            }
        }

        /// <summary>
        /// Raises the InputKeyDown event.
        /// </summary>
        private void OnInputKeyDown(object sender, KeyEventArgs e)
        {
            if (this.InputKeyDown != null)
            {
                // The event is forwarded with this label as the sender, not the input element.
                this.InputKeyDown(this, e);
            }
        }

        /// <summary>
        /// The update text box.
        /// </summary>
        private void UpdateTextBox()
        {
            // Only alignment and decorations are copied. Text is not set on the text block here,
            // even though a Text change also leads here.
            this._textBlock.TextAlignment = this.TextAlignment;
            this._textBlock.TextDecorations = this.TextDecorations;
        }
        #endregion

        /// <summary>
        /// The key event handler.
        /// </summary>
        public event KeyEventHandler InputKeyDown;
    }
}
