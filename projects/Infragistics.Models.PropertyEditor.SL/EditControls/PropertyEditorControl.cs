using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Models;
using Infragistics.Models.PropertyEditor;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    /// <summary>
    /// Default state names for a property editor control.
    /// <para>Visual states:</para>
    /// <list type="">
    /// <item>ErrorGroup/WithoutError</item>
    /// <item>DefaultGroup/IsDefault</item>
    /// <item>DefaultGroup/IsNotDefault</item>
    /// <item>BindingGroup/Binded</item>
    /// <item>BindingGroup/NotBinded</item>
    /// <item>FocusedGroup/Focused</item>
    /// <item>MultipleSelectionValueGroup/ValueSetForSome</item>
    /// <item>FocusedGroup/Unfocused</item>
    /// <item>ErrorGroup/WithError</item>
    /// <item>MultipleSelectionValueGroup/ValueSetForAll</item>
    /// </list>
    /// </summary>
    [TemplateVisualState(Name = "WithoutError", GroupName = "ErrorGroup")]
    [TemplateVisualState(Name = "IsDefault", GroupName = "DefaultGroup")]
    [TemplateVisualState(Name = "IsNotDefault", GroupName = "DefaultGroup")]
    [TemplateVisualState(Name = "Binded", GroupName = "BindingGroup")]
    [TemplateVisualState(Name = "NotBinded", GroupName = "BindingGroup")]
    [TemplateVisualState(Name = "Focused", GroupName = "FocusedGroup")]
    [TemplateVisualState(Name = "ValueSetForSome", GroupName = "MultipleSelectionValueGroup")]
    [TemplateVisualState(Name = "Unfocused", GroupName = "FocusedGroup")]
    [TemplateVisualState(Name = "WithError", GroupName = "ErrorGroup")]
    [TemplateVisualState(Name = "ValueSetForAll", GroupName = "MultipleSelectionValueGroup")]
    public abstract class PropertyEditorControl : Control
    {
        /// <summary>
        /// Identifies the <see cref="Caption"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
            "Caption", typeof(string), typeof(PropertyEditorControl), null);

        /// <summary>
        /// Identifies the <see cref="HelpText"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HelpTextProperty = DependencyProperty.Register(
            "HelpText", typeof(string), typeof(PropertyEditorControl), null);

        /// <summary>
        /// Identifies the ErrorText dependency property.
        /// </summary>
        public static readonly DependencyProperty ErrorTextProperty = DependencyProperty.Register(
            "ErrorText",
            typeof(string),
            typeof(PropertyEditorControl),
            new PropertyMetadata("Error while setting the value"));

        /// <summary>
        /// Identifies the <see cref="HelpTextVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HelpTextVisibleProperty = DependencyProperty.Register(
            "HelpTextVisible", typeof(Visibility), typeof(PropertyEditorControl), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Identifies the <see cref="CaptionWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CaptionWidthProperty = DependencyProperty.Register(
            "CaptionWidth", typeof(double), typeof(PropertyEditorControl), null);

        /// <summary>
        /// Identifies the <see cref="Value"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(object),
            typeof(PropertyEditorControl),
            new PropertyMetadata(OnValueChanged));

        /// <summary>
        /// Identifies the <see cref="ValueSources"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueSourcesProperty = DependencyProperty.Register(
            "ValueSources",
            typeof(List<object>),
            typeof(PropertyEditorControl),
            null);

        /// <summary>
        /// Identifies the <see cref="Services"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty = DependencyProperty.Register(
            "Services",
            typeof(object),
            typeof(PropertyEditorControl),
            null);

        /// <summary>
        /// Identifies the <see cref="DataBindingDefinition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataBindingDefinitionProperty = DependencyProperty.Register(
            "DataBindingDefinition",
            typeof(object),
            typeof(PropertyEditorControl),
            null);

        /// <summary>
        /// Identifies the <see cref="BindingBrowser"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BindingBrowserProperty = DependencyProperty.Register(
            "BindingBrowser", typeof(IBindingBrowser), typeof(PropertyEditorControl), null);

        private ListBoxItem _bindItem;
        private ListBoxItem _resetValueItem;
        private Popup _menuPopup;
        private ListBox _menuOptions;
        private Grid _menuBindingGrid;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyEditorControl"/> class.
        /// </summary>
        protected PropertyEditorControl()
        {
            // Both defaults are set before the Unloaded hook so a derived constructor can override
            // them.
            ShouldKeepFocus = false;
            ShowOnDifferentValues = true;

            // Unloading during an edit still raises EndEdit; see PropertyEditorControlUnloaded.
            Unloaded += PropertyEditorControlUnloaded;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyEditorControl"/> class
        /// with an initial value.
        /// </summary>
        /// <param name="initialValue">The control's initial value.</param>
        protected PropertyEditorControl(object initialValue)
            : this()
        {
            // Goes through the dependency property, so OnValueChanged and the derived ValueChanged
            // run during construction.
            SetValue(ValueProperty, initialValue);
        }

        /// <summary>
        /// Gets the type of value expected by the editor control.
        /// </summary>
        /// <returns>The type of data.</returns>
        public abstract Type GetControlExpectedType();

        public Button EditorOptionsButton { get; set; }

        /// <summary>
        /// Gets or sets the information about the data binding.
        /// </summary>
        public object DataBindingDefinition
        {
            get { return GetValue(DataBindingDefinitionProperty); }
            set { SetValue(DataBindingDefinitionProperty, value); }
        }

        public IBindingBrowser BindingBrowser
        {
            get { return GetValue(BindingBrowserProperty) as IBindingBrowser; }
            set { SetValue(BindingBrowserProperty, value); }
        }

        /// <summary>
        /// Gets or sets the label at the left of this element.
        /// </summary>
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the help message.
        /// </summary>
        public string HelpText
        {
            get { return (string)GetValue(HelpTextProperty); }
            set
            {
                SetValue(HelpTextProperty, value);
                // Only this CLR setter keeps the balloon in step; setting HelpTextProperty
                // directly, for example through a binding, leaves HelpTextVisible unchanged.
                HelpTextVisible = string.IsNullOrEmpty(value) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        public string ErrorText
        {
            get { return (string)GetValue(ErrorTextProperty); }
            set { SetValue(ErrorTextProperty, value); }

        }

        /// <summary>
        /// Gets or sets the visibility of the help balloon.
        /// </summary>
        public Visibility HelpTextVisible
        {
            get { return (Visibility)GetValue(HelpTextVisibleProperty); }
            set { SetValue(HelpTextVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width of the caption.
        /// </summary>
        public double CaptionWidth
        {
            get { return (double)GetValue(CaptionWidthProperty); }
            set { SetValue(CaptionWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="IEditableProperty"/> for this editor.
        /// </summary>
        public IEditableProperty Property { get; set; }

        /// <summary>
        /// Gets the source <see cref="DataPropertyEditor"/> of this instance.
        /// </summary>
        public DataPropertyEditor PropertyEditor { get; set; }

        /// <summary>
        /// Determines whether the control shows the value when there are different values across the different selected objects.
        /// </summary>
        public bool ShowOnDifferentValues { get; set; }

        /// <summary>
        /// Determines whether the control should keep focus when the value is changed.
        /// </summary>
        public bool ShouldKeepFocus { get; set; }

        private object _originalValue;

        /// <summary>
        /// Gets the original value of this property, before editing.
        /// </summary>
        public object OriginalValue
        {
            get { return _originalValue; }
        }

        /// <summary>
        /// Gets or sets the value of this control.
        /// </summary>
        public object Value
        {
            get
            {
                return GetValue(ValueProperty);
            }

            set
            {
                SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the possible value source for this control.
        /// </summary>
        public List<object> ValueSources
        {
            get { return (List<object>)GetValue(ValueSourcesProperty); }
            set { SetValue(ValueSourcesProperty, value); }
        }

        /// <summary>
        /// Gets or sets any additional service for the control.
        /// </summary>
        public object Services
        {
            get { return GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }

        /// <summary>
        /// Returns the default style key.
        /// </summary>
        public object GetDefaultStyleKey()
        {
            return DefaultStyleKey;
        }

        /// <summary>
        /// Invokes the <see cref="PropertyChanged"/> event if the new value differs from the current one.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        public void InvokePropertyChanged(object newValue)
        {
            // Value is assigned before PropertyChanged is raised, so handlers already see the new
            // Value; an equal value raises nothing.
            if (!object.Equals(Value, newValue))
            {
                Value = newValue;
                NotifyPropertyChanged(newValue);
            }
        }

        /// <summary>
        /// Occurs when the value of the property changes.
        /// </summary>
        public event EventHandler<PropertyChangeEventArgs> PropertyChanged;

        /// <summary>
        /// Occurs when the endding of editing of the property is finalized.
        /// </summary>
        public event EventHandler EndEdit;

        /// <summary>
        /// Occurs when the editing of the property starts.
        /// </summary>
        public event EventHandler BeginEdit;

        /// <summary>
        /// Occurs when the property gets activated.
        /// </summary>
        public virtual void Activated()
        {
        }

        /// <summary>
        /// Occurs when the property gets deactivated.
        /// </summary>
        public virtual void Deactivated()
        {
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // A template without this button simply has no options menu.
            EditorOptionsButton = GetTemplateChild("EditorOptionsButton") as Button;
            if (EditorOptionsButton != null)
            {
                EditorOptionsButton.Click += EditorOptionsButtonClick;
            }

            _menuPopup = GetTemplateChild("MenuPopup") as Popup;
            _menuOptions = GetTemplateChild("MenuOptions") as ListBox;

            // Edit events are wired on each template application; derived date editors override
            // this with an empty body and raise BeginEdit and EndEdit themselves.
            ConfigureEditEvents();
        }

        /// <summary>
        /// Sets a value into the property through property metadata control.
        /// </summary>
        /// <param name="obj">Object to set the value to.</param>
        /// <param name="value">The value.</param>
        public virtual void SetPropertyValue(object obj, object value)
        {
            Property.SetValue(obj, value);
        }

        /// <summary>
        /// Checks whether the two specified values are the same, and applies convertions 
        /// if necessary to compatible types.
        /// </summary>
        /// <param name="value1">The first value to verify.</param>
        /// <param name="value2">The second value to verify.</param>
        /// <returns></returns>
        public virtual bool EqualValues(object value1, object value2)
        {
            var expectedType = GetControlExpectedType();

            // Both values are converted to the control's type first, so values of different but
            // convertible types can compare equal.
            var converted1 = Property.ConvertTo(value1, expectedType, PropertyEditor.MetadataService);
            var converted2 = Property.ConvertTo(value2, expectedType, PropertyEditor.MetadataService);

            // Reference comparison first: two nulls or the same instance count as equal without
            // calling Equals.
            if (converted1 != converted2)
            {
                // A null on only one side counts as unequal.
                if (converted1 == null || !converted1.Equals(converted2))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Preparations values for a multiple edit operation.
        /// </summary>
        /// <param name="newValue">New value to set.</param>
        /// <param name="acc">Current value that receive the new value.</param>
        /// <returns></returns>
        public virtual bool PrepareValuesForMultipleEdit(object newValue, ref object acc)
        {
            return EqualValues(newValue, acc);
        }

        /// <summary>
        /// Gives focus to the control.
        /// </summary>
        /// <returns>
        /// True if the focus was set; otherwise, False.
        /// </returns>
        public virtual bool FocusInnerEditor()
        {
            return Focus();
        }

        // Used internally to raise the PropertyChanged event.
        internal protected void NotifyPropertyChanged(object newValue)
        {
            // No subscribers means the change is applied to Value without notification.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangeEventArgs { NewValue = newValue, Property = Property });
            }
        }

        internal protected bool Initializing
        {
            get
            {
                return _initializing;
            }

            set
            {
                _initializing = value;

                // Ending initialization records the current Value as the baseline for detecting
                // edits.
                if (!_initializing)
                {
                    _originalValue = Value;
                }
            }
        }

        /// <summary>
        /// Configures basic edit events such as gotFocus and lostFocus.
        /// </summary>
        protected virtual void ConfigureEditEvents()
        {
            GotFocus += (sender, e) => RaiseBeginEdit();
            LostFocus += (sender, e) => RaiseEndEdit();
        }

        /// <summary>
        /// Called whenever the value of the <see cref="Value"/> property changes.
        /// </summary>
        protected virtual void ValueChanged()
        {
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PropertyEditorControl pec = (PropertyEditorControl)d;
            pec.ValueChanged();
        }

        /// <summary>
        /// Invokes the <see cref="EndEdit" /> event.
        /// </summary>
        protected void RaiseEndEdit()
        {
            InsideEdit = false;
            BeforeEndEdit();

            if (EndEdit != null)
            {
                EndEdit(this, null);
            }

            AfterEndEdit();

            // The baseline is refreshed after EndEdit handlers run, so they can still compare
            // against the value from before the edit.
            _originalValue = Value;
        }

        /// <summary>
        /// Called before the <see cref="EndEdit" /> event is raised.
        /// </summary>
        protected virtual void BeforeEndEdit()
        {
        }

        /// <summary>
        /// Called after the <see cref="EndEdit" /> event is raised.
        /// </summary>
        protected virtual void AfterEndEdit()
        {
        }

        /// <summary>
        /// Invokes the <see cref="BeginEdit" /> event.
        /// </summary>
        protected void RaiseBeginEdit()
        {
            InsideEdit = true;

            if (BeginEdit != null)
            {
                BeginEdit(this, null);
            }
        }

        /// <summary>
        /// Gets a value indicating whether edit operation is currently running.
        /// </summary>
        protected bool InsideEdit { get; set; }

        /// <summary>
        /// Updates the value used to verify changes (<see cref="OriginalValue"/>).
        /// </summary>
        /// <param name="value">The new original value.</param>
        protected void UpdateOriginalValue(object value)
        {
            _originalValue = value;
        }

        private void PropertyEditorControlUnloaded(object sender, RoutedEventArgs e)
        {
            // Avoids a BeginEdit left without a matching EndEdit when the control leaves the tree
            // mid-edit.
            if (InsideEdit)
            {
                RaiseEndEdit();
            }
        }

        private bool _initializing;

        private void EditorOptionsButtonClick(object sender, RoutedEventArgs e)
        {
            // Each opening rebuilds the menu, so the reset item's enabled state reflects the
            // current default each time.
            if (_menuPopup == null || !_menuPopup.IsOpen)
            {
                _menuOptions = new ListBox();
                _resetValueItem = new ListBoxItem { Content = "Reset Value" };

                object defaultValue;
                // The out value is discarded; only whether a default exists matters for enabling
                // the item.
                _resetValueItem.IsEnabled = PropertyEditor != null && PropertyEditor.GetDefaultValue(this, out defaultValue);

                _menuOptions.Items.Add(_resetValueItem);
                _bindItem = new ListBoxItem
                    {
                        Content = "Data Binding",
                        Visibility = BindingBrowser != null
                                         ? Visibility.Visible
                                         : Visibility.Collapsed
                    };
                _menuOptions.Items.Add(_bindItem);
                _menuOptions.SelectionChanged += ListBoxSelectionChanged;

                // A popup missing from the template is created here and hosted in the button's
                // content below.
                if (_menuPopup == null)
                {
                    _menuPopup = new Popup
                    {
                        IsOpen = true
                    };
                }

                Grid container = new Grid();
                container.Children.Add(_menuOptions);

                _menuPopup.Child = container;

                EditorOptionsButton.Content = _menuPopup;

                _menuPopup.IsOpen = true;
                // Leaving the list closes the menu; OpenDataBindingDialog removes this handler so
                // the binding browser stays open.
                _menuOptions.MouseLeave += PopupMouseLeave;
            }
            else
            {
                ClosePopup();
            }
        }

        private void PopupMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ClosePopup();
        }

        private void ClosePopup()
        {
            _menuPopup.IsOpen = false;
            _menuPopup.Child = null;

            // Detaches the browser from the grid so it can be added to a new grid the next time
            // the dialog opens.
            if (_menuBindingGrid != null)
            {
                _menuBindingGrid.Children.Clear();
            }
        }

        private void ListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selected = ((ListBox)sender).SelectedItem;
            if (selected == _resetValueItem)
            {
                ResetValue();

                // Only reset closes the popup here; the binding item keeps it open to show the
                // browser.
                _menuPopup.IsOpen = false;
            }
            else if (selected == _bindItem)
            {
                OpenDataBindingDialog();
            }
        }

        private void OpenDataBindingDialog()
        {
            _menuBindingGrid = new Grid();

            // Subscribes again on every open, so the handler can run more than once per selection;
            // the SelectedEditor check below limits it to the editor that opened the browser.
            BindingBrowser.BindingSelected += BindingBrowserBindingSelected;

            BindingBrowser.SelectedEditor = this;

            // A browser that is not a FrameworkElement still receives the editor and subscription,
            // but nothing is shown in the popup.
            if (BindingBrowser is FrameworkElement)
            {
                var fw = BindingBrowser as FrameworkElement;
                fw.MouseLeave += PopupMouseLeave;

                _menuBindingGrid.Children.Add(fw);
            }

            _menuPopup.Child = _menuBindingGrid;

            _menuOptions.MouseLeave -= PopupMouseLeave;
            _menuPopup.IsOpen = true;
        }

        private void BindingBrowserBindingSelected(object sender, BindingSelectedEventArgs e)
        {
            // The browser can be shared by several editors, so only the editor that opened it
            // applies the selection.
            if (BindingBrowser.SelectedEditor == this)
            {
                DataBindingDefinition = e.SelectedBinding;
                VisualStateManager.GoToState(this, e.SelectedBinding != null ? "Binded" : "NotBinded", true);

                ClosePopup();
            }
        }

        private void ResetValue()
        {
            object defaultValue;

            if (PropertyEditor.GetDefaultValue(this, out defaultValue))
            {
                // The default is converted only when its exact runtime type differs from the
                // control's type.
                if (defaultValue != null && defaultValue.GetType() != GetControlExpectedType())
                {
                    defaultValue = Property.ConvertTo(defaultValue, GetControlExpectedType(), PropertyEditor.MetadataService);
                }

                Value = defaultValue;
            }

            // Both states are applied even when no default exists and Value is left unchanged.
            VisualStateManager.GoToState(this, "IsDefault", true);
            VisualStateManager.GoToState(this, "WithoutError", true);
        }
    }
}
