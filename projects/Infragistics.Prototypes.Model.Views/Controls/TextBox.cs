using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Views.Primitives;
namespace Infragistics.Prototypes.Model.Views.Controls {
    /// <summary>
    /// Defines a textbox object.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class TextBox : Text, IFocusable {
        /// <summary>
        /// Returns the default <see cref="DataType"/> for <see cref="TextBox"/> objects.
        /// </summary>
        public new static readonly DataType DataTypeInstance;
        /// <summary>
        /// Defines the <see cref="Text"/> property.
        /// </summary>
        public static readonly DataProperty TextProperty;
        /// <summary>
        /// Defines the <see cref="WatermarkText"/> property.
        /// </summary>
        public static readonly DataProperty WatermarkTextProperty;
        /// <summary>
        /// Defines the <see cref="Border"/> property.
        /// </summary>
        public static readonly DataProperty BorderProperty;
        /// <summary>
        /// Defines the <see cref="Background"/> property.
        /// </summary>
        public static readonly DataProperty BackgroundProperty;
        /// <summary>
        /// Defines the <see cref="Align"/> property.
        /// </summary>
        public static readonly DataProperty AlignProperty;
        /// <summary>
        /// Defines the <see cref="TextChanged"/> event.
        /// </summary>
        public static readonly DataEvent TextChangedEvent;
        /// <summary>
        /// Defines the <see cref="TextEmpty"/> event.
        /// </summary>
        public static readonly DataEvent TextEmptyEvent;
        /// <summary>
        /// Defines the <see cref="GotFocus"/> event.
        /// </summary>
        public static readonly DataEvent GotFocusEvent;
        /// <summary>
        /// Defines the <see cref="LostFocus"/> event.
        /// </summary>
        public static readonly DataEvent LostFocusEvent;
        /// <summary>
        /// Defines the <see cref="KeyDown"/> event.
        /// </summary>
        public static readonly DataEvent KeyDownEvent;
        /// <summary>
        /// Defines the <see cref="DoKeyDown"/> action.
        /// </summary>
        public static readonly DataAction DoKeyDownAction;
        /// <summary>
        /// Defines the <see cref="DoTextChanged"/> action.
        /// </summary>
        public static readonly DataAction DoTextChangedAction;
        /// <summary>
        /// Defines the <see cref="DoTextEmpty"/> action.
        /// </summary>
        public static readonly DataAction DoTextEmptyAction;
        /// <summary>
        /// Defines the <see cref="Focus"/> action.
        /// </summary>
        public static readonly DataAction FocusAction;
        /// <summary>
        /// Defines the <see cref="ReleaseFocus"/> action.
        /// </summary>
        public static readonly DataAction ReleaseFocusAction;
        private string _text;
        private string _watermarkText;
        private Color _border;
        private Color _background;
        private TextAlignment _align;

        protected virtual Color GetDefaultBackground() {
            return Colors.White;
        }

        protected virtual Color GetDefaultBorder() {
            return Color.FromArgb(255, 185, 185, 185);
        }

        static TextBox() {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "TextBox", DataTypeKind.CompositeType, typeof(TextBox), typeof(Text), null, (t) => new TextBox(), LoadTypeMembers, null);
            TextProperty = DataProperty.Create(DataTypeInstance, "Text", typeof(string), string.Empty);
            WatermarkTextProperty = DataProperty.Create(DataTypeInstance, "WatermarkText", typeof(string), string.Empty);
            BorderProperty = DataProperty.Create<TextBox, Color>(DataTypeInstance, "Border", ColorDataType.Instance, (obj) => GetDefaultBorderFor(obj), DataPropertyFlags.None);
            BackgroundProperty = DataProperty.Create<TextBox, Color>(DataTypeInstance, "Background", ColorDataType.Instance, (obj) => GetDefaultBackgroundFor(obj), DataPropertyFlags.None);
            AlignProperty = DataProperty.Create(DataTypeInstance, "Align", TextAlignmentDataType.Instance, TextAlignment.Left);
            TextChangedEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "TextChanged");
            TextEmptyEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "TextEmpty");
            GotFocusEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "GotFocus");
            LostFocusEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "LostFocus");
            KeyDownEvent = DataEvent.Create<KeyEventArgs>(DataTypeInstance, "KeyDown");
            DoKeyDownAction = new DataAction(DataTypeInstance, "DoKeyDown", new[] { typeof(Key), typeof(ModifierKeys) }, (t, args) => ((TextBox)t).PerformDoKeyDown((Key)args[0], (ModifierKeys)args[1]), KeyDownEvent);
            DoTextChangedAction = new DataAction(DataTypeInstance, "DoTextChanged", Type.EmptyTypes, (t, args) => ((TextBox)t).PerformDoTextChanged(), TextChangedEvent);
            DoTextEmptyAction = new DataAction(DataTypeInstance, "DoTextEmpty", Type.EmptyTypes, (t, args) => ((TextBox)t).PerformDoTextEmpty(), TextEmptyEvent);
            FocusAction = new DataAction(DataTypeInstance, "Focus", Type.EmptyTypes, (t, args) => ((TextBox)t).PerformFocus(), GotFocusEvent);
            ReleaseFocusAction = new DataAction(DataTypeInstance, "ReleaseFocus", Type.EmptyTypes, (t, args) => ((TextBox)t).PerformReleaseFocus(), LostFocusEvent);
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata controlMetadata = new ControlDesignMetadata { Width = 120, Height = double.NaN, Index = 13, Category = ControlCategory.CommonContent, ControlName = "Textbox", ResizeDirection = ResizeDirections.Horizontal | ResizeDirections.Vertical };
            controlMetadata.SearchTerms.Capacity = 3;
            controlMetadata.SearchTerms.Add("Text");
            controlMetadata.SearchTerms.Add("Input");
            controlMetadata.SearchTerms.Add("Field");
            DataObjectImpl.AddMetadata(DataTypeInstance, controlMetadata);
            DataObjectImpl.SetMetadataCapacity(WatermarkTextProperty, 1);
            DataObjectImpl.AddMetadata(WatermarkTextProperty, new PropertyDesignMetadata { Description = SR.Hint });
            DataObjectImpl.SetMetadataCapacity(BorderProperty, 1);
            DataObjectImpl.AddMetadata(BorderProperty, new PropertyDesignMetadata { Description = SR.BorderColor });
            DataObjectImpl.SetMetadataCapacity(FocusAction, 1);
            DataObjectImpl.AddMetadata(FocusAction, new DesignActionMetadata { ShortName = SR.FocusActionName, Ignore = true });
            DataObjectImpl.SetMetadataCapacity(ReleaseFocusAction, 1);
            DataObjectImpl.AddMetadata(ReleaseFocusAction, new DesignActionMetadata { ShortName = SR.ReleaseFocusActionName, Ignore = true });
            DataObjectImpl.SetMetadataCapacity(TextChangedEvent, 1);
            DesignEventMetadata textChangedMetadata = new DesignEventMetadata(TextChangedEvent);
            textChangedMetadata.InputKinds.Capacity = 1;
            textChangedMetadata.InputKinds.Add(InputKind.Keyboard);
            DataObjectImpl.AddMetadata(TextChangedEvent, textChangedMetadata);
            DataObjectImpl.SetMetadataCapacity(TextEmptyEvent, 1);
            DesignEventMetadata textEmptyMetadata = new DesignEventMetadata(TextEmptyEvent);
            textEmptyMetadata.InputKinds.Capacity = 1;
            textEmptyMetadata.InputKinds.Add(InputKind.Keyboard);
            DataObjectImpl.AddMetadata(TextEmptyEvent, textEmptyMetadata);
            DataObjectImpl.SetMetadataCapacity(GotFocusEvent, 1);
            DesignEventMetadata gotFocusMetadata = new DesignEventMetadata(GotFocusEvent) { AutoRevertEvent = LostFocusEvent, AutoRevertByDefault = true };
            gotFocusMetadata.InputKinds.Capacity = 1;
            gotFocusMetadata.InputKinds.Add(InputKind.Any);
            DataObjectImpl.AddMetadata(GotFocusEvent, gotFocusMetadata);
            DataObjectImpl.SetMetadataCapacity(LostFocusEvent, 1);
            DesignEventMetadata lostFocusMetadata = new DesignEventMetadata(LostFocusEvent);
            lostFocusMetadata.InputKinds.Capacity = 1;
            lostFocusMetadata.InputKinds.Add(InputKind.Any);
            DataObjectImpl.AddMetadata(LostFocusEvent, lostFocusMetadata);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="TextBox"/>.
        /// </summary>
        public TextBox() {
            this.Initialize();
        }
        /// <summary>
        /// Sends a DoKeyDown request to this <see cref="TextBox"/> object.
        /// </summary>
        public void DoKeyDown(Key key, ModifierKeys modifiers) {
            DataObjectImpl.Invoke(this, DoKeyDownAction, this.PerformDoKeyDown, key, modifiers);
        }
        /// <summary>
        /// Sends a DoTextChanged request to this <see cref="TextBox"/> object.
        /// </summary>
        public void DoTextChanged() {
            DataObjectImpl.Invoke(this, DoTextChangedAction, this.PerformDoTextChanged);
        }
        /// <summary>
        /// Sends a DoTextEmpty request to this <see cref="TextBox"/> object.
        /// </summary>
        public void DoTextEmpty() {
            DataObjectImpl.Invoke(this, DoTextEmptyAction, this.PerformDoTextEmpty);
        }
        /// <summary>
        /// Sends a Focus request to this <see cref="TextBox"/> object.
        /// </summary>
        public void Focus() {
            DataObjectImpl.Invoke(this, FocusAction, this.PerformFocus);
        }
        /// <summary>
        /// Sends a ReleaseFocus request to this <see cref="TextBox"/> object.
        /// </summary>
        public void ReleaseFocus() {
            DataObjectImpl.Invoke(this, ReleaseFocusAction, this.PerformReleaseFocus);
        }
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
            collection.Capacity = 15;
            collection.Add(TextProperty);
            collection.Add(WatermarkTextProperty);
            collection.Add(BorderProperty);
            collection.Add(BackgroundProperty);
            collection.Add(AlignProperty);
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
        /// Returns the <see cref="DataType"/> for the current object.
        /// </summary>
        public override DataType GetDataType() {
            return TextBox.DataTypeInstance;
        }
        /// <summary>
        /// Writes out property values.
        /// </summary>
        protected override void WriteValues(IDataPropertyWriter writer) {
            writer.WriteString(TextProperty, this._text);
            writer.WriteString(WatermarkTextProperty, this._watermarkText);
            writer.WriteObject(BorderProperty, this._border);
            writer.WriteObject(BackgroundProperty, this._background);
            writer.WriteObject(AlignProperty, this._align);
            base.WriteValues(writer);
        }
        protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
            switch (prop.Name.Length) {
                case 4:
                    if ((object)prop == (object)TextBox.TextProperty) {
                        return this.Text;
                    }
                    break;
                case 5:
                    if ((object)prop == (object)TextBox.AlignProperty) {
                        return this.Align;
                    }
                    break;
                case 6:
                    if ((object)prop == (object)TextBox.BorderProperty) {
                        return this.Border;
                    }
                    break;
                case 10:
                    if ((object)prop == (object)TextBox.BackgroundProperty) {
                        return this.Background;
                    }
                    break;
                case 13:
                    if ((object)prop == (object)TextBox.WatermarkTextProperty) {
                        return this.WatermarkText;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        protected override void SetValue(DataProperty prop, object value) {
            switch (prop.Name.Length) {
                case 4:
                    if ((object)prop == (object)TextBox.TextProperty) {
                        this.Text = (string)value;
                        return;
                    }
                    break;
                case 5:
                    if ((object)prop == (object)TextBox.AlignProperty) {
                        this.Align = (TextAlignment)value;
                        return;
                    }
                    break;
                case 6:
                    if ((object)prop == (object)TextBox.BorderProperty) {
                        this.Border = (Color)value;
                        return;
                    }
                    break;
                case 10:
                    if ((object)prop == (object)TextBox.BackgroundProperty) {
                        this.Background = (Color)value;
                        return;
                    }
                    break;
                case 13:
                    if ((object)prop == (object)TextBox.WatermarkTextProperty) {
                        this.WatermarkText = (string)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }
        private static Color GetDefaultBorderFor(TextBox obj) {
            return obj.GetDefaultBorder();
        }
        private static Color GetDefaultBackgroundFor(TextBox obj) {
            return obj.GetDefaultBackground();
        }
        private void PerformDoKeyDown(Key key, ModifierKeys modifiers) {
            this.Raise(KeyDownEvent, new KeyEventArgs(key, modifiers));
        }
        private void PerformDoTextChanged() {
            this.Raise(TextChangedEvent, EventArgs.Empty);
        }
        private void PerformDoTextEmpty() {
            this.Raise(TextEmptyEvent, EventArgs.Empty);
        }
        private void PerformFocus() {
            this.Raise(GotFocusEvent, EventArgs.Empty);
        }
        private void PerformReleaseFocus() {
            this.Raise(LostFocusEvent, EventArgs.Empty);
        }
        private void Initialize() {
            this.Text = string.Empty;
            this.WatermarkText = string.Empty;
            this.Border = GetDefaultBorder();
            this.Background = GetDefaultBackground();
            this.Align = TextAlignment.Left;
        }
        /// <summary>
        /// Gets/sets the text value.
        /// </summary>
        public string Text {
            get {
                return this._text;
            }
            set {
                bool hasChange = this._text != (value);
                if (hasChange) {
                    DataObjectImpl.ValidateStringValue(value, "Text");
                    DataObjectImpl.SetValue(this, TextBox.TextProperty, value, null, ref this._text);
                }
            }
        }
        /// <summary>
        /// Gets/sets the watermark text value.
        /// </summary>
        public string WatermarkText {
            get {
                return this._watermarkText;
            }
            set {
                bool hasChange = this._watermarkText != (value);
                if (hasChange) {
                    DataObjectImpl.ValidateStringValue(value, "WatermarkText");
                    DataObjectImpl.SetValue(this, TextBox.WatermarkTextProperty, value, null, ref this._watermarkText);
                }
            }
        }
        /// <summary>
        /// Gets/sets the border color value.
        /// </summary>
        public Color Border {
            get {
                return this._border;
            }
            set {
                if (this._border != value) {
                    DataObjectImpl.SetValue(this, TextBox.BorderProperty, value, null, ref this._border);
                }
            }
        }
        /// <summary>
        /// Gets/sets the background color value.
        /// </summary>
        public Color Background {
            get {
                return this._background;
            }
            set {
                if (this._background != value) {
                    DataObjectImpl.SetValue(this, TextBox.BackgroundProperty, value, null, ref this._background);
                }
            }
        }
        /// <summary>
        /// Gets/sets the align value.
        /// </summary>
        public TextAlignment Align {
            get {
                return this._align;
            }
            set {
                if (this._align != value) {
                    DataObjectImpl.SetValue(this, TextBox.AlignProperty, value, null, ref this._align);
                }
            }
        }
        /// <summary>
        /// Raised when TextChanged.
        /// </summary>
        public event EventHandler<EventArgs> TextChanged {
            add {
                DataObjectImpl.Subscribe(this, TextBox.TextChangedEvent, value);
            }
            remove {
                DataObjectImpl.Unsubscribe(this, value);
            }
        }
        /// <summary>
        /// Raised when TextEmpty.
        /// </summary>
        public event EventHandler<EventArgs> TextEmpty {
            add {
                DataObjectImpl.Subscribe(this, TextBox.TextEmptyEvent, value);
            }
            remove {
                DataObjectImpl.Unsubscribe(this, value);
            }
        }
        /// <summary>
        /// Raised when GotFocus.
        /// </summary>
        public event EventHandler<EventArgs> GotFocus {
            add {
                DataObjectImpl.Subscribe(this, TextBox.GotFocusEvent, value);
            }
            remove {
                DataObjectImpl.Unsubscribe(this, value);
            }
        }
        /// <summary>
        /// Raised when LostFocus.
        /// </summary>
        public event EventHandler<EventArgs> LostFocus {
            add {
                DataObjectImpl.Subscribe(this, TextBox.LostFocusEvent, value);
            }
            remove {
                DataObjectImpl.Unsubscribe(this, value);
            }
        }
        /// <summary>
        /// Raised when KeyDown.
        /// </summary>
        public event EventHandler<KeyEventArgs> KeyDown {
            add {
                DataObjectImpl.Subscribe(this, TextBox.KeyDownEvent, value);
            }
            remove {
                DataObjectImpl.Unsubscribe(this, value);
            }
        }
    }
}
