/*
 * Edits a control's Bounds value through two numeric text boxes and two auto-size radio buttons
 * that it takes from its control template. OnApplyTemplate fills these parts from Value, falling
 * back to the model's bounds when a dimension is zero. It then hooks their events and enables or
 * hides each part according to the design metadata. Key presses, focus loss, text changes and
 * radio checks all lead to ProcessChangeAndInvokeChanged, which parses the text, applies the
 * auto-size and proportional-resize rules and runs the resize inside a transaction. The handlers
 * share the _editing and _throwValueChanged flags, which pair begin-edit and end-edit
 * notifications and let a move from width to height put off the commit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public class ControlSizeEditor : PropertyEditorControl
    {
        #region DependencyProperties

        /// <summary>
        /// Defaults to false. When true, every TextChanged commits a resize at once, and
        /// EndTextEditorEdit then stops committing on Enter or focus loss.
        /// </summary>
        public static readonly DependencyProperty UpdateOnTextChangeProperty = DependencyProperty.Register(
            "UpdateOnTextChange",
            typeof(bool),
            typeof(ControlSizeEditor),
            new PropertyMetadata(false));

        /// <summary>
        /// Defaults to true; TextBoxGotFocus then selects the whole number, so typing replaces it.
        /// </summary>
        public static readonly DependencyProperty SelectAllOnFocusProperty = DependencyProperty.Register(
            "SelectAllOnFocus",
            typeof(bool),
            typeof(ControlSizeEditor),
            new PropertyMetadata(true));


        #endregion

        #region Members

        private TextBox _widthEditor;
        private TextBox _heightEditor;
        private RadioButton _verticalAutoSizeEditor;
        private RadioButton _horizontalAutoSizeEditor;

        /// <summary>
        /// True from the first key press or radio check (RaiseBeginEdit) until RaiseEndEdit. It
        /// keeps begin-edit from being raised twice and gates the commit in TextBoxLostFocus.
        /// </summary>
        private bool _editing;
        /// <summary>
        /// Set once ConfigureEditEvents has run. ReadValues detaches and reattaches the Checked
        /// handlers only after that, so it never adds a handler that ConfigureEditEvents would add
        /// a second time.
        /// </summary>
        private bool _editEventsConfigured;
        #endregion

        /// <summary>
        /// Passes null services. ViewServices is dereferenced by the model-bounds fallback, by the
        /// auto-size branches of the Get*FromValue methods, by the commit and by
        /// SetEditorsBehavior, so services are needed before any of those run.
        /// </summary>
        public ControlSizeEditor()
            : this(null)
        {
        }

        public bool UpdateOnTextChange
        {
            get
            {
                return (bool)this.GetValue(UpdateOnTextChangeProperty);
            }
            set
            {
                this.SetValue(UpdateOnTextChangeProperty, value);
            }
        }

        public bool SelectAllOnFocus
        {
            get
            {
                return (bool)this.GetValue(SelectAllOnFocusProperty);
            }

            set
            {
                this.SetValue(SelectAllOnFocusProperty, value);
            }
        }

        /// <summary>
        /// Set to true in the constructor. When true, moving from width to height clears
        /// _throwValueChanged, so the width box losing focus does not commit and a single resize
        /// happens when the height edit ends.
        /// </summary>
        public bool ConfirmOperationOnHeightChanged { get; set; }

        protected ViewDesignerServices ViewServices { get; private set; }

        protected TextBox WidthEditor
        {
            get { return this._widthEditor; }
        }

        protected TextBox HeightEditor
        {
            get { return this._heightEditor; }
        }

        protected RadioButton HorizontalAutoSizeEditor
        {
            get { return this._horizontalAutoSizeEditor; }
        }

        protected RadioButton VerticalAutoSizeEditor
        {
            get { return this._verticalAutoSizeEditor; }
        }

        /// <summary>
        /// Keys that TextBoxKeyDown always marks handled, so Delete and the arrow keys never reach
        /// the text boxes.
        /// </summary>
        private readonly List<Key> _handledKeys = new List<Key>
        {
            Key.Delete,
            Key.Up,
            Key.Left,
            Key.Right,
            Key.Down
        };
        /// <summary>
        /// When false, the width box's focus loss and end of edit skip the commit;
        /// EndTextEditorEdit, Escape and RadioAutoSizeChecked reset it to true.
        /// </summary>
        private bool _throwValueChanged = true;

        public ControlSizeEditor(ViewDesignerServices services)
        {
            this.ViewServices = services;
            this.DefaultStyleKey = typeof(ControlSizeEditor);
            this.ConfirmOperationOnHeightChanged = true;
            this.SizeChanged += this.OnSizeChanged;
            this.ShouldKeepFocus = true;
        }

        /// <summary>
        /// Each resize of this control puts focus back on the width box once the template has
        /// supplied it.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.WidthEditor != null)
            {
                this.WidthEditor.Focus();
            } 
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this._widthEditor = this.GetTemplateChild("WidthEditor") as TextBox;
            this._heightEditor = this.GetTemplateChild("HeightEditor") as TextBox;
            this._horizontalAutoSizeEditor = this.GetTemplateChild("HorizontalAutoSizeEditor") as RadioButton;
            this._verticalAutoSizeEditor = this.GetTemplateChild("VerticalAutoSizeEditor") as RadioButton;

            // Without both text boxes nothing is wired. The code below uses both radio buttons
            // without checks, so the template must provide them whenever it provides the text
            // boxes.
            if (this._widthEditor == null || this._heightEditor == null)
            {
                return;
            }

            this._widthEditor.TextChanged += this.TextBoxTextChanged;
            this._widthEditor.KeyDown += this.TextBoxKeyDown;
            this._heightEditor.TextChanged += this.TextBoxTextChanged;
            this._heightEditor.KeyDown += this.TextBoxKeyDown;

            var width = this.GetWidthFromValue();
            var height = this.GetHeightFromValue();

            // If either dimension reads as zero, both boxes show the model bounds from
            // TreeServices instead. For example, a Value of 0x80 with auto width off shows the
            // tree bounds for both boxes.
            if (width == 0 || height == 0)
            {
                var item = this.ValueSources[0] as DataObject;
                var rect = ViewServices.TreeServices.GetModelBounds(item);
                this._widthEditor.Text = rect.Width.ToString(CultureInfo.InvariantCulture);
                this._heightEditor.Text = rect.Height.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                this._widthEditor.Text = width.ToString(CultureInfo.InvariantCulture);
                this._heightEditor.Text = height.ToString(CultureInfo.InvariantCulture);
            }
            this._verticalAutoSizeEditor.IsChecked = this.GetAutoHeightFromValue();
            this._horizontalAutoSizeEditor.IsChecked = this.GetAutoWidthFromValue();
            // Turns the horizontal auto-size button 90 degrees about its own center.
            this._horizontalAutoSizeEditor.RenderTransformOrigin = new Point(0.5, 0.5);
            this._horizontalAutoSizeEditor.RenderTransform = new RotateTransform { Angle = 90 };
            
            // Runs after the initial IsChecked assignments, so filling the radios does not raise
            // RadioAutoSizeChecked and trigger a resize.
            this.ConfigureEditEvents();
            this.SetEditorsBehavior();
        }

        public override Type GetControlExpectedType()
        {
            return typeof(Bounds);
        }

        /// <summary>
        /// Applies the template first if it has not run yet. Returns false when there is no width
        /// box or the box refuses focus.
        /// </summary>
        public override bool FocusInnerEditor()
        {
            if (this._widthEditor == null)
            {
                this.ApplyTemplate();
                this._widthEditor = this.GetTemplateChild("WidthEditor") as TextBox;
            }
            return this._widthEditor != null && this._widthEditor.Focus();
        }

        public void ReloadValues()
        {
            this.ReadValues();
        }

        /// <summary>
        /// Adds the focus and Checked handlers; TextChanged and KeyDown are attached separately in
        /// OnApplyTemplate.
        /// </summary>
        protected override void ConfigureEditEvents()
        {
            if (this._widthEditor != null)
            {
                this._widthEditor.GotFocus += TextBoxGotFocus;
                this._widthEditor.LostFocus += TextBoxLostFocus;
            }

            if (this._heightEditor != null)
            {
                this._heightEditor.GotFocus += TextBoxGotFocus;
                this._heightEditor.LostFocus += TextBoxLostFocus;
            }

            if (this._horizontalAutoSizeEditor != null)
            {
                this._horizontalAutoSizeEditor.Checked += RadioAutoSizeChecked;
            }

            if (this._verticalAutoSizeEditor != null)
            {
                this._verticalAutoSizeEditor.Checked += RadioAutoSizeChecked;
            }

            this._editEventsConfigured = true;
        }

        /// <summary>
        /// Refreshes the boxes and the enabled or visible state at once, then queues a second
        /// ReadValues through RunOnUi, which reads the values again at that later point, including
        /// a visual's ActualWidth for auto sizes.
        /// </summary>
        protected override void ValueChanged()
        {
            this.ReadValues();
            this.SetEditorsBehavior();
            UIElementExtensions.RunOnUi(this.ReadValues, true);
        }

        /// <summary>
        /// A null Value reads as Bounds.Zero. A zero width with AutoWidth returns the rendered
        /// visual's ActualWidth truncated, so 120.7 becomes 120.
        /// </summary>
        protected virtual int GetWidthFromValue()
        {
            var bounds = this.Value != null ? ((Bounds)this.Value) : Bounds.Zero;
            if (bounds.Width == 0 && bounds.AutoWidth)
            {
                var ds = (DataObject)this.ValueSources[0];
                var visual = (FrameworkElement)this.ViewServices.ToVisual(ds);
                return (int)visual.ActualWidth;
            }
            return bounds.Width;
        }

        protected virtual bool GetAutoWidthFromValue()
        {
            var bounds = this.Value != null ? ((Bounds)this.Value) : Bounds.Zero;
            return bounds.AutoWidth;
        }

        protected virtual int GetHeightFromValue()
        {
            var bounds = this.Value != null ? ((Bounds)this.Value) : Bounds.Zero;
            if (bounds.Height == 0 && bounds.AutoHeight)
            {
                var ds = (DataObject)this.ValueSources[0];
                var visual = (FrameworkElement)this.ViewServices.ToVisual(ds);
                return (int)visual.ActualHeight;
            }
            return bounds.Height;
        }

        protected virtual bool GetAutoHeightFromValue()
        {
            Bounds bounds = this.Value != null ? ((Bounds)this.Value) : Bounds.Zero;
            return bounds.AutoHeight;
        }

        /// <summary>
        /// Does nothing when Value is null or ResizeTo yields bounds equal to the current ones.
        /// Otherwise it stores the new Value first, then asks the first source's IResizePeer to
        /// resize from the old bounds to the new ones inside one transaction.
        /// </summary>
        protected virtual void CreateValueAndInvokePropertyChanged(int newWidth, int newHeight, bool autoWidth, bool autoHeight)
        {
            var bounds = (Bounds)this.Value;
            if (bounds != null)
            {
                Bounds newBounds = bounds.ResizeTo(newWidth, newHeight, autoWidth, autoHeight);
                if (newBounds != bounds)
                {
                    this.Value = newBounds;
                    this.ViewServices.ExecuteInsideTransaction(SR.TransactionResizeExplicit, 
                        () => ViewServices.AdapterService.Require<IResizePeer>(this.ValueSources[0]).Resize(bounds, newBounds));
                }
            }
        }

        /// <summary>
        /// Text that fails int.TryParse (empty, letters or overflow) falls back to the current
        /// value. Auto size is kept only while its radio is checked and the number is unchanged, so
        /// typing a new width drops auto width. An auto dimension is sent as 0.
        /// </summary>
        protected virtual void ProcessChangeAndInvokeChanged(object senderEditor)
        {
            int newWidth;
            if (!int.TryParse(this._widthEditor.Text, out newWidth))
            {
                newWidth = this.GetWidthFromValue();
            }
            int newHeight;
            if (!int.TryParse(this._heightEditor.Text, out newHeight))
            {
                newHeight = this.GetHeightFromValue();
            }

            var oldWidth = this.GetWidthFromValue();
            var oldHeight = this.GetHeightFromValue();
            bool autoWidth = this._horizontalAutoSizeEditor.IsChecked == true && newWidth == oldWidth;
            newWidth = autoWidth ? 0 : newWidth;
            bool autoHeight = this._verticalAutoSizeEditor.IsChecked == true && newHeight == this.GetHeightFromValue();
            newHeight = autoHeight ? 0 : newHeight;

            // With proportional resizing, auto on one axis forces auto on the other. A width
            // change takes precedence over a height change: from 200x100, a new width of 300 gives
            // a height of 100*(300/200)=150. A zero old width copies the new width into the
            // height.
            bool keepResizeProportions = this.ViewServices.ControlDesignServices.GetMetadata(this.ValueSources[0] as DataObject).ResizeKeepsProportions;
            if (keepResizeProportions)
            {
                if (autoWidth)
                {
                    autoHeight = true;
                    newHeight = 0;
                }
                else if (autoHeight)
                {
                    autoWidth = true;
                    newWidth = 0;
                }
                else if (oldWidth != newWidth)
                {
                    newHeight = oldWidth == 0 ? newWidth : (int)(oldHeight * ((double)newWidth / oldWidth));
                }
                else if (oldHeight != newHeight)
                {
                    newWidth = oldHeight == 0 ? newHeight : (int)(oldWidth * ((double)newHeight / oldHeight));
                }
            }

            this.CreateValueAndInvokePropertyChanged(newWidth, newHeight, autoWidth, autoHeight);
            // Refills the boxes from the stored Value through two nested RunOnUi calls, so the
            // typed text is replaced by the value actually applied.
            UIElementExtensions.RunOnUi(() =>
                {
                    UIElementExtensions.RunOnUi(this.ReadValues, true);
                }, true);
        }

        /// <summary>
        /// Returns early if the first source is not a DataObject or any template part is missing. A
        /// text box is disabled when the resize direction lacks its axis or the model is a Group,
        /// and a radio is collapsed when the metadata has no auto size for its axis.
        /// </summary>
        protected virtual void SetEditorsBehavior()
        {
            var model = this.ValueSources[0] as DataObject;

            if (model == null || this._widthEditor == null || this._heightEditor == null || this._horizontalAutoSizeEditor == null || this._verticalAutoSizeEditor == null)
            {
                return;
            }

            IDesignMetadata metadata = this.ViewServices.ControlDesignServices.GetMetadata(model);

            bool isGroup = model is Group;

            this._heightEditor.IsEnabled = (metadata.ResizeDirection & ResizeDirection.Vertical) != 0 && !isGroup;
            this._widthEditor.IsEnabled = (metadata.ResizeDirection & ResizeDirection.Horizontal) != 0 && !isGroup;

            this._horizontalAutoSizeEditor.Visibility = metadata.HasHorizontalAutoSize ? Visibility.Visible : Visibility.Collapsed;
            this._verticalAutoSizeEditor.Visibility = metadata.HasVerticalAutoSize ? Visibility.Visible : Visibility.Collapsed;
        }

        private void ReadValues()
        {
            if (this._widthEditor == null || this._heightEditor == null)
            {
                return;
            }
            // The Checked handlers are detached while IsChecked is set, so this refresh does not
            // itself start a resize.
            if (this._editEventsConfigured)
            {
                this._horizontalAutoSizeEditor.Checked -= RadioAutoSizeChecked;
                this._verticalAutoSizeEditor.Checked -= RadioAutoSizeChecked;
            }

            this._horizontalAutoSizeEditor.IsChecked = this.GetAutoWidthFromValue();
            this._verticalAutoSizeEditor.IsChecked = this.GetAutoHeightFromValue();
            if (this._editEventsConfigured)
            {
                this._horizontalAutoSizeEditor.Checked += RadioAutoSizeChecked;
                this._verticalAutoSizeEditor.Checked += RadioAutoSizeChecked;
            }
            this._widthEditor.Text = this.GetWidthFromValue().ToString(CultureInfo.InvariantCulture);
            this._heightEditor.Text = this.GetHeightFromValue().ToString(CultureInfo.InvariantCulture);
        }

        private void TextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            if (this.SelectAllOnFocus)
            {
                ((TextBox)sender).SelectAll();
            }
        }

        private void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            // Commits only during an edit, and not when it is the width box losing focus after a
            // deferred width-to-height move.
            if (this._editing && (this._throwValueChanged || sender != this._widthEditor))
            {
                this.EndTextEditorEdit(sender);
            }
        }

        /// <summary>
        /// Always clears both flags and raises end-edit, even when the commit is skipped.
        /// </summary>
        private void EndTextEditorEdit(object sender)
        {
            if (!this.UpdateOnTextChange && (this._throwValueChanged || sender != this._widthEditor))
            {
                this.ProcessChangeAndInvokeChanged(sender);
            }

            this._throwValueChanged = true;
            this._editing = false;
            this.RaiseEndEdit();
        }

        private void TextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.UpdateOnTextChange)
            {
                this.ProcessChangeAndInvokeChanged(sender);
            }
        }

        /// <summary>
        /// The first key press starts an edit. Enter ends it, then falls through to the filtering
        /// below, which marks Enter handled.
        /// </summary>
        private void TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (!this._editing)
            {
                this.RaiseBeginEdit();
                this._editing = true;
            }

            if (e.Key == Key.Enter)
            {
                this.EndTextEditorEdit(sender);
            }
            
            // Escape ends the edit without committing, but leaves the typed text in the box.
            if (e.Key == Key.Escape)
            {
                this._editing = false;
                this._throwValueChanged = true;
                this.RaiseEndEdit();
                return;
            }
            // X, Tab or Key.Unknown with PlatformKeyCode 188 in the width box moves focus to
            // height when height is enabled. Otherwise focus goes to this control, unless
            // horizontal auto size is checked, in which case the key is swallowed and focus stays.
            if (sender == this._widthEditor && (e.Key == Key.X || e.Key == Key.Tab || (e.Key == Key.Unknown && e.PlatformKeyCode == 188)))
            {
                if (this._heightEditor.IsEnabled)
                {
                    if (this.ConfirmOperationOnHeightChanged)
                    {
                        this._throwValueChanged = false;    
                    }
                    this._heightEditor.Focus();
                }
                else
                {
                    if (this._horizontalAutoSizeEditor.IsChecked.Value)
                    {
                        e.Handled = true;
                        return;
                    }
                    this.Focus();
                }
            }

            // Shift+Tab in the height box goes back to width; a plain Tab moves focus to this
            // control.
            if (sender == this._heightEditor && e.Key == Key.Tab)
            {
                bool isShiftPressed = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;

                if (isShiftPressed)
                {
                    this._widthEditor.Focus();
                    e.Handled = true;
                    return;
                }
                this.Focus();    
            }

            // Marks every key other than digit, numpad digit and Backspace keys as handled, so no
            // minus sign or decimal point can be typed, and Tab and X are also consumed after
            // moving focus.
            if (!e.Handled)
            {
                if (e.Key < Key.D0 || e.Key > Key.D9)
                {
                    if (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)
                    {
                        if (e.Key != Key.Back)
                        {
                            e.Handled = true;
                        }
                    }
                }
            }

            // Also blocks shortcuts when Control is the only modifier held.
            if (this._handledKeys.Contains(e.Key) || Keyboard.Modifiers == ModifierKeys.Control)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// A radio being checked commits at once and closes the edit. Only Checked is handled, so
        /// unchecking a radio does not trigger a resize here.
        /// </summary>
        private void RadioAutoSizeChecked(object sender, RoutedEventArgs e)
        {
            if (!this._editing)
            {
                this.RaiseBeginEdit();
                this._editing = true;
            }

            this.ProcessChangeAndInvokeChanged(sender);
            this._throwValueChanged = true;
            this._editing = false;
            this.RaiseEndEdit();
        }
    }
}
