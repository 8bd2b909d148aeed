using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Views.Primitives;
namespace Infragistics.Prototypes.Model.Views.Controls
{
    #region Infragistics.Prototypes.Model.Views.Controls.PasswordBox
    /// <summary>
    /// Represents a portable password box.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class PasswordBox : Infragistics.Prototypes.Model.Views.Controls.Text, Infragistics.Prototypes.Model.Views.IFocusable
    {
    #region Constructor
        /// <summary>
        /// Creates an instance of <see cref="PasswordBox"/>.
        /// </summary>
        public PasswordBox()
        {
            Initialize();
        }
    #endregion Constructor
    #region Actions
        /// <summary>
        /// Invokes the DoKeyDown action.
        /// </summary>
        public void DoKeyDown(Key key, ModifierKeys modifiers)
        {
            DataObjectImpl.Invoke<Key, ModifierKeys>(this, DoKeyDownAction, PerformDoKeyDown, key, modifiers);
        }
        /// <summary>
        /// Invokes the DoTextChanged action.
        /// </summary>
        public void DoTextChanged()
        {
            DataObjectImpl.Invoke(this, DoTextChangedAction, PerformDoTextChanged);
        }
        /// <summary>
        /// Invokes the DoTextEmpty action.
        /// </summary>
        public void DoTextEmpty()
        {
            DataObjectImpl.Invoke(this, DoTextEmptyAction, PerformDoTextEmpty);
        }
        /// <summary>
        /// Invokes the Focus action.
        /// </summary>
        public void Focus()
        {
            DataObjectImpl.Invoke(this, FocusAction, PerformFocus);
        }
        /// <summary>
        /// Invokes the ReleaseFocus action.
        /// </summary>
        public void ReleaseFocus()
        {
            DataObjectImpl.Invoke(this, ReleaseFocusAction, PerformReleaseFocus);
        }
    #endregion Actions
    #region Type
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 14;
            collection.Add(PasswordProperty);
            collection.Add(WatermarkTextProperty);
            collection.Add(BorderProperty);
            collection.Add(BackgroundProperty);
            collection.Add(DoKeyDownAction);
            collection.Add(DoTextChangedAction);
            collection.Add(DoTextEmptyAction);
            collection.Add(FocusAction);
            collection.Add(ReleaseFocusAction);
            collection.Add(TextChangedEvent);
            collection.Add(TextEmptyEvent);
            collection.Add(GotFocusEvent);
            collection.Add(LostFocusEvent);
            collection.Add(KeyDownEvent);
        }
        /// <summary>
        /// Returns the type information for this object.
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        /// <summary>
        /// The instance of <see cref="DataType"/> that represents this type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "PasswordBox", DataTypeKind.CompositeType, typeof(PasswordBox), typeof(Infragistics.Prototypes.Model.Views.Controls.Text), null, (t) => new PasswordBox(), LoadTypeMembers, null);
    #endregion Type
    #region Properties
    #region InstanceProperties
        /// <summary>
        /// Represents the Password instance property.
        /// </summary>
        public static readonly DataProperty PasswordProperty = DataProperty.Create(DataTypeInstance, "Password", typeof(string), string.Empty);
        /// <summary>
        /// Represents the WatermarkText instance property.
        /// </summary>
        public static readonly DataProperty WatermarkTextProperty = DataProperty.Create(DataTypeInstance, "WatermarkText", typeof(string), string.Empty);
        /// <summary>
        /// Represents the Border instance property.
        /// </summary>
        public static readonly DataProperty BorderProperty = DataProperty.Create<PasswordBox, System.Windows.Media.Color>(DataTypeInstance, "Border", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, (obj) => GetDefaultBorderFor(obj));
        /// <summary>
        /// Represents the Background instance property.
        /// </summary>
        public static readonly DataProperty BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, System.Windows.Media.Colors.White);
    #endregion InstanceProperties
    #endregion Properties
    #region Events
    #region InstanceEvents
        /// <summary>
        /// Occurs when the text changes.
        /// </summary>
        public event System.EventHandler<System.EventArgs> TextChanged { add { DataObjectImpl.Subscribe(this, TextChangedEvent, value); } remove { DataObjectImpl.Unsubscribe(this, value); } }
        /// <summary>
        /// Occurs when all text is removed.
        /// </summary>
        public event System.EventHandler<System.EventArgs> TextEmpty { add { DataObjectImpl.Subscribe(this, TextEmptyEvent, value); } remove { DataObjectImpl.Unsubscribe(this, value); } }
        /// <summary>
        /// Occurs when the control gets focus.
        /// </summary>
        public event System.EventHandler<System.EventArgs> GotFocus { add { DataObjectImpl.Subscribe(this, GotFocusEvent, value); } remove { DataObjectImpl.Unsubscribe(this, value); } }
        /// <summary>
        /// Occurs when the control loses focus.
        /// </summary>
        public event System.EventHandler<System.EventArgs> LostFocus { add { DataObjectImpl.Subscribe(this, LostFocusEvent, value); } remove { DataObjectImpl.Unsubscribe(this, value); } }
        /// <summary>
        /// Occurs when a key on the keyboard is pressed and the control has focus.
        /// </summary>
        public event System.EventHandler<KeyEventArgs> KeyDown { add { DataObjectImpl.Subscribe(this, KeyDownEvent, value); } remove { DataObjectImpl.Unsubscribe(this, value); } }
        /// <summary>
        /// Represents the TextChanged instance event.
        /// </summary>
        public static readonly DataEvent TextChangedEvent = DataEvent.Create<System.EventArgs>(DataTypeInstance, "TextChanged");
        /// <summary>
        /// Represents the TextEmpty instance event.
        /// </summary>
        public static readonly DataEvent TextEmptyEvent = DataEvent.Create<System.EventArgs>(DataTypeInstance, "TextEmpty");
        /// <summary>
        /// Represents the GotFocus instance event.
        /// </summary>
        public static readonly DataEvent GotFocusEvent = DataEvent.Create<System.EventArgs>(DataTypeInstance, "GotFocus");
        /// <summary>
        /// Represents the LostFocus instance event.
        /// </summary>
        public static readonly DataEvent LostFocusEvent = DataEvent.Create<System.EventArgs>(DataTypeInstance, "LostFocus");
        /// <summary>
        /// Represents the KeyDown instance event.
        /// </summary>
        public static readonly DataEvent KeyDownEvent = DataEvent.Create<KeyEventArgs>(DataTypeInstance, "KeyDown");
    #endregion InstanceEvents
    #endregion Events
    #region Actions
    #region InstanceActions
        /// <summary>
        /// Represents the DoKeyDown instance action.
        /// </summary>
        public static readonly DataAction DoKeyDownAction = new DataAction(DataTypeInstance, "DoKeyDown", new System.Type[]{typeof(Key), typeof(ModifierKeys)}, (t, args) => ((PasswordBox)t).PerformDoKeyDown((Key)args[0], (ModifierKeys)args[1]), KeyDownEvent);
        /// <summary>
        /// Represents the DoTextChanged instance action.
        /// </summary>
        public static readonly DataAction DoTextChangedAction = new DataAction(DataTypeInstance, "DoTextChanged", null, (t, args) => ((PasswordBox)t).PerformDoTextChanged(), TextChangedEvent);
        /// <summary>
        /// Represents the DoTextEmpty instance action.
        /// </summary>
        public static readonly DataAction DoTextEmptyAction = new DataAction(DataTypeInstance, "DoTextEmpty", null, (t, args) => ((PasswordBox)t).PerformDoTextEmpty(), TextEmptyEvent);
        /// <summary>
        /// Represents the Focus instance action.
        /// </summary>
        public static readonly DataAction FocusAction = new DataAction(DataTypeInstance, "Focus", null, (t, args) => ((PasswordBox)t).PerformFocus(), GotFocusEvent);
        /// <summary>
        /// Represents the ReleaseFocus instance action.
        /// </summary>
        public static readonly DataAction ReleaseFocusAction = new DataAction(DataTypeInstance, "ReleaseFocus", null, (t, args) => ((PasswordBox)t).PerformReleaseFocus(), LostFocusEvent);
    #endregion InstanceActions
    #endregion Actions
    #region Metadata
        static PasswordBox()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata controlAttribute = new ControlDesignMetadata();
            controlAttribute.Width = 120.0;
            controlAttribute.Height = System.Double.NaN;
            controlAttribute.Index = 14;
            controlAttribute.Category = ControlCategory.CommonContent;
            controlAttribute.ControlName = "Password Box";
            controlAttribute.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.Horizontal;
            DataCollection<string> controlAttributeSearchTerms = controlAttribute.SearchTerms;
            controlAttributeSearchTerms.Capacity = 3;
            controlAttributeSearchTerms.Add("Text");
            controlAttributeSearchTerms.Add("Input");
            controlAttributeSearchTerms.Add("Field");
            controlAttribute.SupportsResponsive = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, controlAttribute);
            // ControlDesignMetadata - END
            DataObjectImpl.SetMetadataCapacity(WatermarkTextProperty, 1);
            PropertyDesignMetadata WatermarkTextPropertyAttribute = new PropertyDesignMetadata();
            WatermarkTextPropertyAttribute.Description = SR.Hint;
            DataObjectImpl.AddMetadata(WatermarkTextProperty, WatermarkTextPropertyAttribute);
            // PropertyDesignMetadata - END
            DataObjectImpl.SetMetadataCapacity(BorderProperty, 1);
            PropertyDesignMetadata BorderPropertyAttribute = new PropertyDesignMetadata();
            BorderPropertyAttribute.Description = SR.BorderColor;
            DataObjectImpl.AddMetadata(BorderProperty, BorderPropertyAttribute);
            // PropertyDesignMetadata - END
            DataObjectImpl.SetMetadataCapacity(TextChangedEvent, 1);
            DesignEventMetadata TextChangedEventAttribute = new DesignEventMetadata(TextChangedEvent);
            DataCollection<InputKind> TextChangedEventAttributeInputKinds = TextChangedEventAttribute.InputKinds;
            TextChangedEventAttributeInputKinds.Capacity = 1;
            TextChangedEventAttributeInputKinds.Add(InputKind.Keyboard);
            DataObjectImpl.AddMetadata(TextChangedEvent, TextChangedEventAttribute);
            // DesignEventMetadata - END
            DataObjectImpl.SetMetadataCapacity(TextEmptyEvent, 1);
            DesignEventMetadata TextEmptyEventAttribute = new DesignEventMetadata(TextEmptyEvent);
            DataCollection<InputKind> TextEmptyEventAttributeInputKinds = TextEmptyEventAttribute.InputKinds;
            TextEmptyEventAttributeInputKinds.Capacity = 1;
            TextEmptyEventAttributeInputKinds.Add(InputKind.Keyboard);
            DataObjectImpl.AddMetadata(TextEmptyEvent, TextEmptyEventAttribute);
            // DesignEventMetadata - END
            DataObjectImpl.SetMetadataCapacity(GotFocusEvent, 1);
            DesignEventMetadata GotFocusEventAttribute = new DesignEventMetadata(GotFocusEvent);
            GotFocusEventAttribute.AutoRevertEvent = LostFocusEvent;
            GotFocusEventAttribute.AutoRevertByDefault = true;
            DataCollection<InputKind> GotFocusEventAttributeInputKinds = GotFocusEventAttribute.InputKinds;
            GotFocusEventAttributeInputKinds.Capacity = 1;
            GotFocusEventAttributeInputKinds.Add(InputKind.Any);
            DataObjectImpl.AddMetadata(GotFocusEvent, GotFocusEventAttribute);
            // DesignEventMetadata - END
            DataObjectImpl.SetMetadataCapacity(LostFocusEvent, 1);
            DesignEventMetadata LostFocusEventAttribute = new DesignEventMetadata(LostFocusEvent);
            DataCollection<InputKind> LostFocusEventAttributeInputKinds = LostFocusEventAttribute.InputKinds;
            LostFocusEventAttributeInputKinds.Capacity = 1;
            LostFocusEventAttributeInputKinds.Add(InputKind.Any);
            DataObjectImpl.AddMetadata(LostFocusEvent, LostFocusEventAttribute);
            // DesignEventMetadata - END
            DataObjectImpl.SetMetadataCapacity(FocusAction, 1);
            DesignActionMetadata FocusActionAttribute = new DesignActionMetadata();
            FocusActionAttribute.ShortName = SR.FocusActionName;
            FocusActionAttribute.Ignore = true;
            DataObjectImpl.AddMetadata(FocusAction, FocusActionAttribute);
            // DesignActionMetadata - END
            DataObjectImpl.SetMetadataCapacity(ReleaseFocusAction, 1);
            DesignActionMetadata ReleaseFocusActionAttribute = new DesignActionMetadata();
            ReleaseFocusActionAttribute.ShortName = SR.ReleaseFocusActionName;
            ReleaseFocusActionAttribute.Ignore = true;
            DataObjectImpl.AddMetadata(ReleaseFocusAction, ReleaseFocusActionAttribute);
            // DesignActionMetadata - END
        }
    #endregion Metadata
    #region Fields
        private string _password;
        private string _watermarkText;
        private System.Windows.Media.Color _border;
        private System.Windows.Media.Color _background;
    #endregion Fields
    #region Methods
        /// <summary>
        /// Overridden by derived clases this should return the associated border color.
        /// </summary>
        protected virtual System.Windows.Media.Color GetDefaultBorder()
        {
            return System.Windows.Media.Color.FromArgb(255, 185, 185, 185);
        }
    #region Initialization
        private void Initialize()
        {
            Password = string.Empty;
            WatermarkText = string.Empty;
            Border = GetDefaultBorder();
            Background = System.Windows.Media.Colors.White;
        }
    #endregion Initialization
    #region Serialization
        /// <summary>
        /// Overridden to write the values of this object to the <see cref="IDataPropertyWriter"/>.
        /// </summary>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(PasswordProperty, _password);
            writer.WriteString(WatermarkTextProperty, _watermarkText);
            writer.WriteObject(BorderProperty, _border);
            writer.WriteObject(BackgroundProperty, _background);
            base.WriteValues(writer);
        }
    #endregion Serialization
    #region Coercion
    #region GetValue
        /// <summary>
        /// Overridden to return the value for the specified property.
        /// </summary>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 6:
                    if ((object)prop == BorderProperty)
                    {
                        return Border;
                    }
                    break;
                case 8:
                    if ((object)prop == PasswordProperty)
                    {
                        return Password;
                    }
                    break;
                case 10:
                    if ((object)prop == BackgroundProperty)
                    {
                        return Background;
                    }
                    break;
                case 13:
                    if ((object)prop == WatermarkTextProperty)
                    {
                        return WatermarkText;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
    #endregion GetValue
    #region SetValue
        /// <summary>
        /// Sets values.
        /// </summary>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 6:
                    if ((object)prop == BorderProperty)
                    {
                        Border = (System.Windows.Media.Color)value;
                        return;
                    }
                    break;
                case 8:
                    if ((object)prop == PasswordProperty)
                    {
                        Password = (System.String)value;
                        return;
                    }
                    break;
                case 10:
                    if ((object)prop == BackgroundProperty)
                    {
                        Background = (System.Windows.Media.Color)value;
                        return;
                    }
                    break;
                case 13:
                    if ((object)prop == WatermarkTextProperty)
                    {
                        WatermarkText = (System.String)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }
    #endregion SetValue
    #endregion Coercion
    #endregion Methods
    #region Coercion
    #region Default
        private static System.Windows.Media.Color GetDefaultBorderFor(Infragistics.Prototypes.Model.Views.Controls.PasswordBox obj)
        { return obj.GetDefaultBorder(); }
    #endregion Default
    #endregion Coercion
    #region InstanceAction
    #region ActionPerform
        private void PerformDoKeyDown(Key key, ModifierKeys modifiers)
        { Raise(KeyDownEvent, new KeyEventArgs(key, modifiers)); }
        private void PerformDoTextChanged()
        { Raise(TextChangedEvent, System.EventArgs.Empty); }
        private void PerformDoTextEmpty()
        { Raise(TextEmptyEvent, System.EventArgs.Empty); }
        private void PerformFocus()
        { Raise(GotFocusEvent, System.EventArgs.Empty); }
        private void PerformReleaseFocus()
        { Raise(LostFocusEvent, System.EventArgs.Empty); }
    #endregion ActionPerform
    #endregion InstanceAction
    #region InstancePropertyImplementation
        /// <summary>
        /// Gets/sets the value for the Password instance property.
        /// </summary>
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                if (_password != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Password");
                    DataObjectImpl.SetValue<string>(this, PasswordProperty, value, null, ref _password);
                }
            }
        }
        /// <summary>
        /// Gets/sets the value for the WatermarkText instance property.
        /// </summary>
        public string WatermarkText
        {
            get
            {
                return _watermarkText;
            }
            set
            {
                if (_watermarkText != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "WatermarkText");
                    DataObjectImpl.SetValue<string>(this, WatermarkTextProperty, value, null, ref _watermarkText);
                }
            }
        }
        /// <summary>
        /// Gets/sets the value for the Border instance property.
        /// </summary>
        public System.Windows.Media.Color Border
        {
            get
            {
                return _border;
            }
            set
            {
                if (_border != value)
                {
                    DataObjectImpl.SetValue<System.Windows.Media.Color>(this, BorderProperty, value, null, ref _border);
                }
            }
        }
        /// <summary>
        /// Gets/sets the value for the Background instance property.
        /// </summary>
        public System.Windows.Media.Color Background
        {
            get
            {
                return _background;
            }
            set
            {
                if (_background != value)
                {
                    DataObjectImpl.SetValue<System.Windows.Media.Color>(this, BackgroundProperty, value, null, ref _background);
                }
            }
        }
    #endregion InstancePropertyImplementation
    }
    #endregion Infragistics.Prototypes.Model.Views.Controls.PasswordBox
}
