/*
 * Edits a canvas's width and height through two text boxes in a toolbar property editor. The
 * control binds the boxes to a BoundValues object, which holds the two integers and rejects a
 * value below a minimum size. Text from a box is pushed into BoundValues only when an edit ends,
 * on Enter or on losing focus. The resulting Dimensions value is then reported upward, and
 * CanvasSizeEditableProperty reads Dimensions from a Content and applies new ones through the page
 * viewport services. Handlers and bindings are detached from the old template's text boxes before
 * the new ones are read.
 */
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.PropertyEditor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Globalization;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public class CanvasSizeEditor : PropertyEditorControl
    {
        #region Members

        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Delete and the arrow keys are marked handled in TextBoxKeyDown, so they never edit or
        /// move the caret inside either box.
        /// </summary>
        private readonly List<Key> _handledKeys = new List<Key>
                                                      {
                                                          Key.Delete,
                                                          Key.Up,
                                                          Key.Left,
                                                          Key.Right,
                                                          Key.Down
                                                      };

        private BoundValues _values;

        private TextBox _widthEditor;
        private TextBox _heightEditor;
        /// <summary>
        /// True from the first key press in a box until the edit ends through Enter, Escape or
        /// losing focus; it keeps RaiseBeginEdit to one call per edit.
        /// </summary>
        private bool _editing;
        /// <summary>
        /// Keeps BindTo from running again on every ValueChanged or Loaded; it is reset only when
        /// the bindings are cleared.
        /// </summary>
        private bool _bound;

        #endregion // Members

        #region Properties

        /// <summary>
        /// Created lazily through the virtual BuildBoundsValues, so a subclass can supply its own
        /// error messages.
        /// </summary>
        protected BoundValues Values
        {
            get { return _values ?? (_values = BuildBoundsValues()); }
        }

        #endregion // Properties

        public CanvasSizeEditor(ViewDesignerServices services)
        {
            DefaultStyleKey = typeof(CanvasSizeEditor);

            _services = services;
            ShouldKeepFocus = true;

            SizeChanged += OnSizeChanged;
            Loaded += OnLoaded;
        }

        #region Methods

        public override Type GetControlExpectedType()
        {
            return typeof(Dimensions);
        }

        public override void OnApplyTemplate()
        {
            // Detaches from the old template's text boxes before the fields are overwritten;
            // otherwise the old boxes would keep their handlers and bindings. Bindings are
            // restored later by Loaded or ValueChanged, not here.
            ConfigureEvents(false);
            ConfigureBindings(false);

            _widthEditor = (TextBox)GetTemplateChild("WidthEditor");
            _heightEditor = (TextBox)GetTemplateChild("HeightEditor");

            ConfigureEvents(true);
        }

        public override bool FocusInnerEditor()
        {
            // The template may not have been applied yet, so it is forced here before the width
            // box can take focus.
            if (_widthEditor == null)
            {
                ApplyTemplate();

                _widthEditor = GetTemplateChild("WidthEditor") as TextBox;
            }

            return _widthEditor != null && _widthEditor.Focus();
        }

        protected virtual BoundValues BuildBoundsValues()
        {
            return new BoundValues(SR.CanvasWidthTooSmall, SR.CanvasHeightTooSmall);
        }

        protected virtual void UpdateSource(bool width)
        {
            // The minimum is taken from the view's viewbox size only when chromes are supported;
            // otherwise OptionalDimensions.Empty is passed in its place. Only the box named by
            // width pushes its text.
            Values.UpdateSource(Features.SupportsChromes() ? _services.View.Content.Viewbox.Size : OptionalDimensions.Empty, width);
        }

        protected virtual object CreateValue()
        {
            return new Dimensions(Values.Width, Values.Height);
        }

        /// <summary>
        /// A null Value yields 0. Any other Value is cast to Dimensions, the type reported by
        /// GetControlExpectedType.
        /// </summary>
        protected virtual int GetWidthFromValue()
        {
            if (Value == null)
            {
                return 0;
            }

            return ((Dimensions)Value).Width;
        }

        protected virtual int GetHeightFromValue()
        {
            if (Value == null)
            {
                return 0;
            }

            return ((Dimensions)Value).Height;
        }

        protected override void ValueChanged()
        {
            // Services are injected and the boxes rebound only when the property carries services;
            // this happens before the base class handles the change.
            var editable = Property as EditablePropertyWithServices;

            if (editable != null)
            {
                editable.Services = _services;
                ConfigureBindings(true);
            }

            base.ValueChanged();
        }

        private void ConfigureBindings(bool bind)
        {
            if (_widthEditor == null)
            {
                return;
            }

            if (bind)
            {
                // DontCheck suspends the minimum-size check while the model's current values are
                // copied in, so a stored size below the minimum cannot throw here.
                Values.DontCheck = true;
                Values.Width = GetWidthFromValue();
                Values.Height = GetHeightFromValue();

                if (!_bound)
                {
                    Values.BindTo(_widthEditor, _heightEditor);
                    _bound = true;
                }

                Values.DontCheck = false;
            }
            else
            {
                _bound = false;
                Values.ClearBindings();
            }
        }

        private void ConfigureEvents(bool subscribe)
        {
            if (_widthEditor == null)
            {
                return;
            }

            if (subscribe)
            {
                _widthEditor.KeyDown += TextBoxKeyDown;
                _widthEditor.GotFocus += TextBoxGotFocus;
                _widthEditor.LostFocus += TextBoxLostFocus;
                _heightEditor.KeyDown += TextBoxKeyDown;
                _heightEditor.GotFocus += TextBoxGotFocus;
                _heightEditor.LostFocus += TextBoxLostFocus;
            }
            else
            {
                _widthEditor.KeyDown -= TextBoxKeyDown;
                _widthEditor.GotFocus -= TextBoxGotFocus;
                _widthEditor.LostFocus -= TextBoxLostFocus;
                _heightEditor.KeyDown -= TextBoxKeyDown;
                _heightEditor.GotFocus -= TextBoxGotFocus;
                _heightEditor.LostFocus -= TextBoxLostFocus;
            }
        }

        #endregion // Methods

        #region Event Handlers

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            ConfigureBindings(true);
        }

        /// <summary>
        /// Every change in the control's size moves focus to the width box, when the template has
        /// supplied it.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_widthEditor != null)
            {
                _widthEditor.Focus();
            }
        }

        private void TextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            // An emptied box is refilled with the last accepted value, for example a Width of 800
            // restores "800", so an empty string is never pushed to the source.
            if (_widthEditor.Text == string.Empty)
            {
                _widthEditor.Text = Values.Width.ToString(CultureInfo.InvariantCulture);
            }

            if (_heightEditor.Text == string.Empty)
            {
                _heightEditor.Text = Values.Height.ToString(CultureInfo.InvariantCulture);
            }

            // Focus leaving a box ends an edit only if a key was pressed during it; merely tabbing
            // or clicking through raises no end edit.
            if (_editing)
            {
                EndTextEditorEdit(sender);
            }
        }

        private void EndTextEditorEdit(object activeTextbox)
        {
            // The box that lost focus or got Enter decides which dimension is pushed. If its text
            // is below the minimum, the setter throws and the binding records a validation error,
            // so the old Width or Height stays in Values and is what CreateValue reports.
            UpdateSource(activeTextbox == _widthEditor);
            InvokePropertyChanged(CreateValue());
            _editing = false;
            RaiseEndEdit();
        }

        private void TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Any key, even one filtered out below, opens an edit.
            if (!_editing)
            {
                RaiseBeginEdit();
                _editing = true;
            }

            if (e.Key == Key.Enter)
            {
                // Enter falls through after ending the edit; since it is not a digit, the filter
                // below marks it handled.
                EndTextEditorEdit(sender);
            }

            if (e.Key == Key.Escape)
            {
                // Escape closes the edit without pushing any text and returns before the filter,
                // so the key is left unhandled.
                _editing = false;
                RaiseEndEdit();
                return;
            }

            if (sender == _widthEditor)
            {
                // X, Tab, or the unknown key with platform code 188 jumps from the width box to
                // the height box.
                if (e.Key == Key.X || e.Key == Key.Tab || e.Key == Key.Unknown && e.PlatformKeyCode == 188)
                {
                    _heightEditor.Focus();
                }
            }

            if (sender == _heightEditor && e.Key == Key.Tab)
            {
                var shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;

                if (shift)
                {
                    _widthEditor.Focus();
                    e.Handled = true;
                    return;
                }

                // Plain Tab from the height box moves focus to the control itself instead of
                // letting the text box handle it.
                Focus();
            }

            if (!e.Handled)
            {
                // Only digits and backspace reach the text box.
                if ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) && e.Key != Key.Back)
                {
                    e.Handled = true;
                }
            }

            // Also blocks any key pressed while Control alone is held, including digits; Control
            // combined with another modifier does not match this test.
            if (_handledKeys.Contains(e.Key) || Keyboard.Modifiers == ModifierKeys.Control)
            {
                e.Handled = true;
            }
        }

        #endregion // Event Handlers

        #region Nested Types

        #region Nested Type: BoundValues

        /// <summary>
        /// Holds the two integers that the text boxes bind to, and raises PropertyChanged so the
        /// boxes show values set in code.
        /// </summary>
        public class BoundValues : INotifyPropertyChanged
        {
            private readonly string _invalidHeightMessage;
            private readonly string _invalidWidthMessage;
            private TextBox _widthTextBox;
            private TextBox _heightTextBox;
            private int _width;
            private int _height;
            private BindingExpression _widthExpression;
            private BindingExpression _heightExpression;
            private OptionalDimensions _minSize;

            public BoundValues(string invalidWidthMessage, string invalidHeightMessage)
            {
                _invalidWidthMessage = invalidWidthMessage;
                _invalidHeightMessage = invalidHeightMessage;
            }

            public int Width
            {
                get
                {
                    return _width;
                }

                set
                {
                    // With a minimum known, a value below it throws; for example a minimum width
                    // of 320 rejects 200 and leaves _width unchanged. Because the bindings set
                    // ValidatesOnExceptions, the exception becomes a validation error on the box.
                    if (!DontCheck && _minSize.HasValue)
                    {
                        if (_minSize.Value.Width > value)
                        {
                            throw new ArgumentException(_invalidWidthMessage);
                        }
                    }

                    _width = value;
                    OnPropertyChanged("Width");
                }
            }

            public int Height
            {
                get
                {
                    return _height;
                }

                set
                {
                    if (!DontCheck && _minSize.HasValue)
                    {
                        if (_minSize.Value.Height > value)
                        {
                            throw new ArgumentException(_invalidHeightMessage);
                        }
                    }

                    _height = value;
                    OnPropertyChanged("Height");
                }
            }

            public bool DontCheck { get; set; }

            public void UpdateSource(OptionalDimensions minSize, bool width)
            {
                // The minimum is stored before the push so the setter run by UpdateSource checks
                // against the current size; it stays in force for later sets too.
                _minSize = minSize;

                if (width)
                {
                    _widthExpression.UpdateSource();
                }
                else
                {
                    _heightExpression.UpdateSource();
                }
            }

            public void ClearBindings()
            {
                // Both boxes are set together by BindTo, so checking the width box covers the
                // height box.
                if (_widthTextBox != null)
                {
                    System.Windows.Data.BindingOperations.ClearBinding(_widthTextBox, TextBox.TextProperty);
                    System.Windows.Data.BindingOperations.ClearBinding(_heightTextBox, TextBox.TextProperty);
                }
            }

            public void BindTo(TextBox width, TextBox height)
            {
                // Removes any earlier bindings first, so rebinding to new boxes leaves none on the
                // old ones.
                ClearBindings();

                _widthTextBox = width;

                var binding = new Binding("Width")
                {
                    Source = this,
                    Mode = BindingMode.TwoWay,
                    ValidatesOnExceptions = true,
                    UpdateSourceTrigger = UpdateSourceTrigger.Explicit
                };

                _widthExpression = (BindingExpression)_widthTextBox.SetBinding(TextBox.TextProperty, binding);

                _heightTextBox = height;

                binding = new Binding("Height")
                {
                    Source = this,
                    Mode = BindingMode.TwoWay,
                    ValidatesOnExceptions = true,
                    UpdateSourceTrigger = UpdateSourceTrigger.Explicit
                };

                _heightExpression = (BindingExpression)_heightTextBox.SetBinding(TextBox.TextProperty, binding);
            }

            private void OnPropertyChanged(string propertyName)
            {
                // The handler is copied to a local so a subscriber leaving between the null check
                // and the call cannot cause a null invocation.
                var temp = PropertyChanged;

                if (temp != null)
                {
                    temp(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;
        }

        #endregion // Nested Type: BoundValues

        #region Nested Type: CanvasSizeEditableProperty

        public class CanvasSizeEditableProperty : EditablePropertyWithServices
        {
            public const string PropertyName = "CanvasSizeEditableProperty";

            public CanvasSizeEditableProperty()
            {
                // Links this property to CanvasSizeEditor as its editor.
                Editor = new Models.PropertyEditor.PropertyAttributes.EditorAttribute(typeof(CanvasSizeEditor));
            }

            public override bool UpdatesMultipleProperties
            {
                get
                {
                    // Returns true because one Dimensions value carries both width and height.
                    return true;
                }
            }

            public override string Name
            {
                get
                {
                    return PropertyName;
                }
            }

            public override Type PropertyType
            {
                get
                {
                    return typeof(Dimensions);
                }
            }

            public override object GetValue(object obj)
            {
                // Reads the size from a Content only; any other object yields null.
                var content = obj as Infragistics.Prototypes.Model.Views.Content;

                if (content == null)
                {
                    return null;
                }

                return new Dimensions(content.Width, content.Height);
            }

            public override void SetValue(object obj, object value)
            {
                var content = obj as Infragistics.Prototypes.Model.Views.Content;
                var dimensions = (Dimensions)value;

                if (content == null || Services == null)
                {
                    return;
                }

                // The size is not written to the Content directly; both dimensions go to
                // ChangeCanvasSize on the page viewport services. Nothing happens for a
                // non-Content object or when no services were injected by the editor's
                // ValueChanged.
                Services.PageViewportServices.ChangeCanvasSize(dimensions.Width, dimensions.Height, false);
            }

            public override bool IsDefinedFor(object obj)
            {
                return obj is Infragistics.Prototypes.Model.Views.Content;
            }

            public override object ConvertFrom(object value, Infragistics.Models.PropertyEditor.IMetadataService metadataService)
            {
                // Passes a Dimensions value through unchanged; any other input becomes null.
                if (value is Dimensions)
                {
                    return value;
                }

                return null;
            }
        }

        #endregion // Nested Type: CanvasSizeEditableProperty

        #endregion // Nested Types
    }
}
