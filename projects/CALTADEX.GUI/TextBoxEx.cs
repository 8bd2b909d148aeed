/*
 * Extends TextBox with a watermark that the template shows or hides through visual states, plus
 * two optional template buttons that run caller-supplied actions. Focus and text changes drive
 * UpdateState, which picks WatermarkVisible only when the text is empty and the box is unfocused.
 * OnApplyTemplate finds the buttons, wires their clicks, sets their visibility from
 * HasChooseButton and HasOpenButton, and widens the right padding so text does not run under them.
 * When no watermark is set, the Loaded handler tries to take one from the main binding.
 * IsUpdateImmediate makes every text change push the binding source rather than leaving it to the
 * binding's own trigger.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;


namespace CALTADEX.GUI
{
 #region style naming conventions
    // The template must supply these visual states and parts; missing buttons are tolerated.
    [TemplateVisualState(Name = "WatermarkHidden", GroupName = "WatermarkStates")]
    [TemplateVisualState(Name = "WatermarkVisible", GroupName = "WatermarkStates")]
    [TemplatePart(Name = "Watermark", Type = typeof(TextBlock))]
    [TemplatePart(Name = "ChooseButton", Type = typeof(Button))]
    [TemplatePart(Name = "OpenButton", Type = typeof(Button))]
    [StyleTypedProperty(Property = "WatermarkStyle", StyleTargetType = typeof(TextBlock))]
    [StyleTypedProperty(Property = "ButtonStyle", StyleTargetType = typeof(Button))]
 #endregion
    /// <summary>
    /// A TextBox with support for a watermark string
    /// Example:
    /// <local:TextBoxEx Watermark="Some watermark string" Width="100" Height="30" />
    /// </summary>
    public class TextBoxEx : TextBox
    {
     #region properties
        /// <summary>
        /// Gets or sets the watermark
        /// </summary>
        [Description("Gets or sets the watermark")]
        [Category("Watermark")]
        public string Watermark { get { return (string)GetValue(WatermarkProperty); } set { SetValue(WatermarkProperty, value); } }
        /// <summary>
        /// Exposed for the template to paint the watermark; defaults to an opaque mid-grey brush.
        /// </summary>
        [Description("Gets or sets the foreground brush for the watermark")]
        public Brush WatermarkForeground { get { return (Brush)GetValue(WatermarkForegroundProperty); } set { SetValue(WatermarkForegroundProperty, value); } }

        /// <summary>
        /// Gets or sets the watermark style
        /// </summary>
        [Description("Gets or sets the watermark style")]
        [Category("Watermark")]
        public Style WatermarkStyle { get { return (Style)GetValue(WatermarkStyleProperty); } set { SetValue(WatermarkStyleProperty, value); } }

        /// <summary>
        /// Gets or sets a value indicating whether the binding source is updated immediately as text changes, or on LostFocus
        /// </summary>
        [Description("Gets or sets a value indicating whether the binding source is updated immediately as text changes, or on LostFocus")]
        [Category("Watermark")]
        public bool IsUpdateImmediate { get { return (bool)GetValue(IsUpdateImmediateProperty); } set { SetValue(IsUpdateImmediateProperty, value); } }
        /// <summary>
        /// Inverse of IsReadOnly: the property's change callback writes the negated value into
        /// IsReadOnly.
        /// </summary>
        public bool IsTextEditable { get { return (bool)GetValue(IsTextEditableProperty); } set { SetValue(IsTextEditableProperty, value); } }
        [Description("Gets or sets the style for the buttons")]
        [Category("Watermark")]
        public Style ButtonStyle { get { return (Style)GetValue(ButtonStyleProperty); } set { SetValue(ButtonStyleProperty, value); } }
        /// <summary>
        /// Button visibility is read from this in OnApplyTemplate, so it takes effect when the
        /// template is applied.
        /// </summary>
        public bool HasChooseButton { get { return (bool)GetValue(HasChooseButtonProperty); } set { SetValue(HasChooseButtonProperty, value); } }
        /// <summary>
        /// Read in OnApplyTemplate in the same way to show or collapse the OpenButton.
        /// </summary>
        public bool HasOpenButton { get { return (bool)GetValue(HasOpenButtonProperty); } set { SetValue(HasOpenButtonProperty, value); } }
     #endregion properties

     #region properties implementations
        /// <summary>
        /// Defaults to an empty string, which lets the Loaded handler fill it from the binding.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(string), typeof(TextBoxEx), new PropertyMetadata(""));
        public static readonly DependencyProperty WatermarkForegroundProperty = DependencyProperty.Register("WatermarkForeground", typeof(Brush), typeof(TextBoxEx), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 134, 134, 134))));
        public static readonly DependencyProperty IsUpdateImmediateProperty = DependencyProperty.Register("IsUpdateImmediate", typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false));
        /// <summary>
        /// The default true matches TextBox's default IsReadOnly of false, so the callback, which
        /// runs only when the value changes, is not needed at construction.
        /// </summary>
        public static readonly DependencyProperty IsTextEditableProperty = DependencyProperty.Register("IsTextEditable", typeof(bool), typeof(TextBoxEx), new PropertyMetadata(true, (d, e) => { if (d is TextBoxEx) (d as TextBoxEx).IsReadOnly = !(bool)e.NewValue; }));
        public static readonly DependencyProperty HasChooseButtonProperty = DependencyProperty.Register("HasChooseButton", typeof(bool), typeof(TextBoxEx), new PropertyMetadata(true, (d, e) => { }));
        public static readonly DependencyProperty HasOpenButtonProperty = DependencyProperty.Register("HasOpenButton", typeof(bool), typeof(TextBoxEx), new PropertyMetadata(true, (d, e) => { }));
        // Using a DependencyProperty as the backing store for WatermarkStyle.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty WatermarkStyleProperty = DependencyProperty.Register("WatermarkStyle", typeof(Style), typeof(TextBoxEx), null);
        /// <summary>
        /// Registered without metadata, so the style stays null until one is set.
        /// </summary>
        public static readonly DependencyProperty ButtonStyleProperty = DependencyProperty.Register("ButtonStyle", typeof(Style), typeof(TextBoxEx), null);
     #endregion properties implementations  

     #region implementation
        /// <summary>
        /// Template parts from the current template; null when the template lacks them, and each
        /// use checks for null first.
        /// </summary>
        Button ChooseButton;
        Button OpenButton;
        /// <summary>
        /// Called by the matching button click when non-null; these are plain fields that callers
        /// assign directly.
        /// </summary>
        public Action OnChoose;
        public Action OnOpen;

        /// <summary>
        /// Set by the focus handlers so UpdateState keeps the watermark hidden while the user is in
        /// an empty box.
        /// </summary>
        private bool isFocused;
        /// <summary>
        /// DefaultStyleKey makes the themed style for TextBoxEx, not the plain TextBox style,
        /// supply the template with the named parts and states.
        /// </summary>
        public TextBoxEx()
        {
            DefaultStyleKey = typeof(TextBoxEx);

            this.GotFocus += new RoutedEventHandler(this.TextBoxGotFocus);
            this.LostFocus += new RoutedEventHandler(this.TextBoxLostFocus);
            this.TextChanged += new TextChangedEventHandler(this.TextBoxTextChanged);
            this.Loaded += new RoutedEventHandler(this.TextBoxEx_Loaded);
        }
        /// <summary>
        /// Virtual so a subclass can choose which binding the Loaded handler reads a watermark
        /// description from; TextBoxTextChanged reads the Text binding directly instead.
        /// </summary>
        public virtual System.Windows.Data.BindingExpression GetMainBinding()
        {
            return GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
        }
        /// <summary>
        /// An explicit watermark wins; only an empty or whitespace watermark is replaced, and any
        /// exception leaves it as it was.
        /// </summary>
        private void TextBoxEx_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(Watermark))
                {
                    var Bind= GetMainBinding();
                    if (Bind != null)
                    {
                        var desc= BindingExpressionHelper.GetDescription(Bind);
                        if (desc!= null)
                        {
                            Watermark = desc;
                        }
                    }
                }
            }
            catch
            {
            }
        }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
        }
        protected virtual void OnTextInputStart(TextCompositionEventArgs e)
        {
        }
        protected virtual void OnTextInputUpdate(TextCompositionEventArgs e)
        {
        }

        /// <summary>
        /// Right padding is 2 plus the width of each visible button; for example two visible
        /// 20-wide buttons give a right padding of 42, so text stops short of them.
        /// </summary>
        private void UpdatePadding()
        {
            var Padding = 2.0;
            if (ChooseButton != null) if (ChooseButton.Visibility == Visibility.Visible) Padding += ChooseButton.Width;
            if (OpenButton != null) if (OpenButton.Visibility == Visibility.Visible) Padding += OpenButton.Width;
            base.Padding = new Thickness(2.0, 2.0, Padding, 2.0);

        }
        /// <summary>
        /// Handlers are first detached from the previous template's buttons so a reapplied template
        /// leaves none on old parts, then the parts are looked up again.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (null != ChooseButton)
            {
                ChooseButton.Click -= new RoutedEventHandler(ChooseButtonClick);
            }
            if (null != OpenButton)
            {
                OpenButton.Click -= new RoutedEventHandler(OpenButtonClick);
            }
            ChooseButton = GetTemplateChild("ChooseButton") as Button;
            if (null != ChooseButton)
            {
                ChooseButton.Click += new RoutedEventHandler(ChooseButtonClick);
                ChooseButton.Visibility = HasChooseButton ? Visibility.Visible : Visibility.Collapsed;
            }
            OpenButton = GetTemplateChild("OpenButton") as Button;
            if (null != OpenButton)
            {
                OpenButton.Click += new RoutedEventHandler(OpenButtonClick);
                OpenButton.Visibility = HasOpenButton ? Visibility.Visible : Visibility.Collapsed;
            }

            // Padding depends on the visibility just set, and the new template needs its watermark
            // state set to match the current text.
            UpdatePadding();
            this.UpdateState();
        }

        /// <summary>
        /// Empty and unfocused shows the watermark with a transition; non-empty hides it at once;
        /// empty and focused leaves the state the GotFocus handler chose.
        /// </summary>
        private void UpdateState()
        {
            if (string.IsNullOrEmpty(this.Text))
            {
                if (!isFocused)
                {
                    VisualStateManager.GoToState(this, "WatermarkVisible", true);
                }
            }
            else
            {
               VisualStateManager.GoToState(this, "WatermarkHidden", false);
            }
        }
        /// <summary>
        /// Returns Text, or the watermark when Text is null or empty.
        /// </summary>
        public string ActualText { get { if (string.IsNullOrEmpty(this.Text)) return this.Watermark; else return this.Text; } }
        /// <summary>
        /// With IsUpdateImmediate the source is pushed on every text change; otherwise the
        /// binding's own update trigger decides when.
        /// </summary>
        void TextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            this.UpdateState();
            if (IsUpdateImmediate)
            {
                BindingExpression be = this.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
                if (be != null)
                {
                    be.UpdateSource();
                }
            }
        }
        /// <summary>
        /// The action runs first, then focus moves back to the text box.
        /// </summary>
        void ChooseButtonClick(object sender, RoutedEventArgs e)
        {
            if (OnChoose != null) OnChoose();
            this.Focus();
        }
        void OpenButtonClick(object sender, RoutedEventArgs e)
        {
            if (OnOpen != null) OnOpen();
            this.Focus();
        }
        /// <summary>
        /// The watermark is hidden before isFocused is set, so entering an empty box clears it;
        /// UpdateState then only acts when text is present.
        /// </summary>
        void TextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            VisualStateManager.GoToState(this, "WatermarkHidden", false);
            this.isFocused = true;
            this.UpdateState();
        }
        /// <summary>
        /// With isFocused cleared, UpdateState brings the watermark back if the box was left empty.
        /// </summary>
        void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            this.isFocused = false;
            this.UpdateState();
        } 
     #endregion implementation


    }
}
