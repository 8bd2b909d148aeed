using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    #region Note

    /// <summary>
	/// Represents the note annotation control.
	/// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Note : Text
    {
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty TextProperty;
        public static readonly DataProperty BorderProperty;
        public static readonly DataProperty BackgroundProperty;
        public static readonly DataProperty AlignProperty;

        private string _text;
        private Color _border;
        private Color _background;
        private TextAlignment _align;
        
        /// <inheritdoc />
        public override bool CanMoveTo(Control container)
        {
            return container is AnnotationsLayer || !(container is Layer) && (!(container is Group) || ParentContainer == container);
        }

        static Note()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Note", DataTypeKind.Class, typeof(Note), typeof(Text), null, t => new Note(), LoadTypeMembers, null);
            TextProperty = DataProperty.Create(DataTypeInstance, "Text", typeof(string), string.Empty, DataPropertyFlags.None);
            BorderProperty = DataProperty.Create(DataTypeInstance, "Border", ColorDataType.Instance, Color.FromArgb(255, 204, 204, 204), DataPropertyFlags.None);
            BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", ColorDataType.Instance, Color.FromArgb(255, 255, 255, 198), DataPropertyFlags.None);
            AlignProperty = DataProperty.Create(DataTypeInstance, "Align", TextAlignmentDataType.Instance, TextAlignment.Left, DataPropertyFlags.None);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata metadata = new ControlDesignMetadata();
            metadata.Width = 190d;
            metadata.Height = 160d;
            metadata.Index = 0;
            metadata.CanBeGrouped = false;
            metadata.BlocksElementsDroppedOverContainers = false;
            metadata.Category = ControlCategory.AnnotationsMarkup;
            DataCollection<string> searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 4;
            searchTerms.Add("Sticky");
            searchTerms.Add("Annotation");
            searchTerms.Add("Markup");
            searchTerms.Add("Comment");
            metadata.IsAnnotation = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);

            DataObjectImpl.SetMetadataCapacity(AlignProperty, 1);
            PropertyDesignMetadata alignMetadata = new PropertyDesignMetadata();
            alignMetadata.Description = SR.TextAlignment;
            DataObjectImpl.AddMetadata(AlignProperty, alignMetadata);
        }

        public Note()
        {
            Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(TextProperty);
            collection.Add(BorderProperty);
            collection.Add(BackgroundProperty);
            collection.Add(AlignProperty);
        }

        /// <inheritdoc />
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <inheritdoc />
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(TextProperty, _text);
            writer.WriteObject(BorderProperty, _border);
            writer.WriteObject(BackgroundProperty, _background);
            writer.WriteObject(AlignProperty, _align);
            base.WriteValues(writer);
        }

        /// <inheritdoc />
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == TextProperty)
                        return this.Text;
                    break;
                case 5:
                    if (prop == AlignProperty)
                        return Align;
                    break;
                case 6:
                    if (prop == BorderProperty)
                        return Border;
                    break;
                case 10:
                    if (prop == BackgroundProperty)
                        return Background;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        /// <inheritdoc />
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == TextProperty)
                    {
                        this.Text = (string)value;
                        return;
                    }
                    break;
                case 5:
                    if (prop == AlignProperty)
                    {
                        Align = (TextAlignment)value;
                        return;
                    }
                    break;
                case 6:
                    if (prop == BorderProperty)
                    {
                        Border = (Color)value;
                        return;
                    }
                    break;
                case 10:
                    if (prop == BackgroundProperty)
                    {
                        Background = (Color)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            this.Text = string.Empty;
            Border = Color.FromArgb(255, 204, 204, 204);
            Background = Color.FromArgb(255, 255, 255, 198);
            Align = TextAlignment.Left;
        }

        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Text");
                    DataObjectImpl.SetValue<string>(this, TextProperty, value, null, ref _text);
                }
            }
        }

        public Color Border
        {
            get { return _border; }
            set
            {
                if (_border != value)
                {
                    DataObjectImpl.SetValue<Color>(this, BorderProperty, value, null, ref _border);
                }
            }
        }

        public Color Background
        {
            get { return _background; }
            set
            {
                if (_background != value)
                {
                    DataObjectImpl.SetValue<Color>(this, BackgroundProperty, value, null, ref _background);
                }
            }
        }

        public TextAlignment Align
        {
            get { return _align; }
            set
            {
                if (_align != value)
                {
                    DataObjectImpl.SetValue<TextAlignment>(this, AlignProperty, value, null, ref _align);
                }
            }
        }
    }

    /// <summary>
    /// Represents the callout annotation control.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Callout : Note
    {
        public static new readonly DataType DataTypeInstance;

        /// <inheritdoc />
        protected override FontStyle GetDefaultFontStyle()
        {
            return Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold;
        }

        /// <inheritdoc />
        protected override void SetControlBounds(Bounds bounds)
        {
            Bounds containerBounds = Bounds.Create(bounds.Left, bounds.Top, Math.Min(bounds.Width, bounds.Height), Math.Min(bounds.Width, bounds.Height), bounds.MinWidth, bounds.MaxWidth, bounds.MinHeight, bounds.MaxHeight, false, false);
            Panel.SetBounds(this, containerBounds);
        }

        static Callout()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Callout", DataTypeKind.Class, typeof(Callout), typeof(Note), null, t => new Callout(), null, null);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata metadata = new ControlDesignMetadata();
            metadata.Width = 32d;
            metadata.Height = 32d;
            metadata.Index = 1;
            metadata.CanBeGrouped = false;
            metadata.BlocksElementsDroppedOverContainers = false;
            metadata.Category = ControlCategory.AnnotationsMarkup;
            DataCollection<string> searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 4;
            searchTerms.Add("Dot");
            searchTerms.Add("Number");
            searchTerms.Add("Marker");
            searchTerms.Add("Markup");
            metadata.ResizeKeepsProportions = true;
            metadata.IsAnnotation = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        /// <inheritdoc />
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }

    #endregion // Note

    #region CheckBox

    /// <summary>
	/// Represents the check box control.
	/// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class CheckBox : Text
	{
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty TextProperty;
        public static readonly DataProperty IsCheckedProperty;
        public static readonly DataProperty TextPositionProperty;
        public static readonly DataProperty IsTextVisibleProperty;
        public static readonly DataEvent CheckedEvent;
        public static readonly DataEvent UncheckedEvent;
        public static readonly DataAction CheckAction;
        public static readonly DataAction UncheckAction;

        private string _text;
        private bool _isChecked;
        private HorizontalPosition _textPosition;
        private bool _isTextVisible;
        
        private static void LoadDefault(DataObject obj)
        {
            CheckBox instance = (CheckBox)obj;
            instance.Text = "CheckBox";
        }

        static CheckBox()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "CheckBox", DataTypeKind.Class, typeof(CheckBox), typeof(Text), null, t => new CheckBox(), LoadTypeMembers, null);
            TextProperty = DataProperty.Create(DataTypeInstance, "Text", typeof(string), string.Empty, DataPropertyFlags.None);
            IsCheckedProperty = DataProperty.Create(DataTypeInstance, "IsChecked", typeof(bool), false, DataPropertyFlags.None);
            TextPositionProperty = DataProperty.Create(DataTypeInstance, "TextPosition", HorizontalPositionDataType.Instance, HorizontalPosition.Right, DataPropertyFlags.None);
            IsTextVisibleProperty = DataProperty.Create(DataTypeInstance, "IsTextVisible", typeof(bool), true, DataPropertyFlags.None);
            CheckedEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "Checked");
            UncheckedEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "Unchecked");
            CheckAction = new DataAction(DataTypeInstance, "Check", Type.EmptyTypes, (t, args) => ((CheckBox)t).PerformCheck());
            UncheckAction = new DataAction(DataTypeInstance, "Uncheck", Type.EmptyTypes, (t, args) => ((CheckBox)t).PerformUncheck());

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata metadata = new ControlDesignMetadata();
            metadata.Width = double.NaN;
            metadata.Height = double.NaN;
            metadata.LoadDefault = LoadDefault;
            DataCollection<string> searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 3;
            searchTerms.Add("Option");
            searchTerms.Add("On/Off");
            searchTerms.Add("Toggle");
            metadata.ResizeDirection = ResizeDirections.None;
            metadata.ControlName = "Checkbox";
            metadata.Index = 16;
            metadata.Category = ControlCategory.CommonContent;
            metadata.TextProperty = TextProperty;
            metadata.ResizeKeepsProportions = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);

            DataObjectImpl.SetMetadataCapacity(IsCheckedProperty, 1);
            PropertyDesignMetadata isCheckedMetadata = new PropertyDesignMetadata();
            isCheckedMetadata.Description = SR.IsChecked;
            DataObjectImpl.AddMetadata(IsCheckedProperty, isCheckedMetadata);

            DataObjectImpl.SetMetadataCapacity(CheckAction, 1);
            DataObjectImpl.AddMetadata(CheckAction, new DesignActionMetadata());
            DataObjectImpl.SetMetadataCapacity(UncheckAction, 1);
            DataObjectImpl.AddMetadata(UncheckAction, new DesignActionMetadata());
        }

        public CheckBox()
        {
            Initialize();
        }

        /// <summary>
		/// Checks the check box.
		/// </summary>
		public void Check()
		{
			DataObjectImpl.Invoke(this, CheckAction, PerformCheck);
		}

        private void PerformCheck()
        {
            this.IsChecked = true;
        }

        /// <summary>
		/// Unchecks the check box.
		/// </summary>
		public void Uncheck()
		{
			DataObjectImpl.Invoke(this, UncheckAction, PerformUncheck);
		}

        private void PerformUncheck()
        {
            this.IsChecked = false;
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 8;
            collection.Add(TextProperty);
            collection.Add(IsCheckedProperty);
            collection.Add(TextPositionProperty);
            collection.Add(IsTextVisibleProperty);
            collection.Add(CheckAction);
            collection.Add(UncheckAction);
            collection.Add(CheckedEvent);
            collection.Add(UncheckedEvent);
        }

        /// <inheritdoc />
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <inheritdoc />
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(TextProperty, _text);
            writer.WriteBool(IsCheckedProperty, _isChecked);
            writer.WriteEnum(TextPositionProperty, _textPosition, HorizontalPositionDataType.Instance.Flags);
            writer.WriteBool(IsTextVisibleProperty, _isTextVisible);
            base.WriteValues(writer);
        }

        /// <inheritdoc />
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == TextProperty)
                        return this.Text;
                    break;
                case 9:
                    if (prop == IsCheckedProperty)
                        return IsChecked;
                    break;
                case 12:
                    if (prop == TextPositionProperty)
                        return TextPosition;
                    break;
                case 13:
                    if (prop == IsTextVisibleProperty)
                        return IsTextVisible;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        /// <inheritdoc />
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == TextProperty)
                    {
                        this.Text = (string)value;
                        return;
                    }
                    break;
                case 9:
                    if (prop == IsCheckedProperty)
                    {
                        IsChecked = (bool)value;
                        return;
                    }
                    break;
                case 12:
                    if (prop == TextPositionProperty)
                    {
                        TextPosition = (HorizontalPosition)value;
                        return;
                    }
                    break;
                case 13:
                    if (prop == IsTextVisibleProperty)
                    {
                        IsTextVisible = (bool)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            this.Text = string.Empty;
            TextPosition = HorizontalPosition.Right;
            IsTextVisible = true;
        }

        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Text");
                    DataObjectImpl.SetValue<string>(this, TextProperty, value, null, ref _text);
                }
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked != value)
                {
                    DataObjectImpl.SetValue<bool>(this, IsCheckedProperty, value, null, ref _isChecked);
                }
            }
        }

        public HorizontalPosition TextPosition
        {
            get { return _textPosition; }
            set
            {
                if (_textPosition != value)
                {
                    DataObjectImpl.SetValue<HorizontalPosition>(this, TextPositionProperty, value, null, ref _textPosition);
                }
            }
        }

        public bool IsTextVisible
        {
            get { return _isTextVisible; }
            set
            {
                if (_isTextVisible != value)
                {
                    DataObjectImpl.SetValue<bool>(this, IsTextVisibleProperty, value, null, ref _isTextVisible);
                }
            }
        }

        public event EventHandler<EventArgs> Checked
        {
            add { DataObjectImpl.Subscribe(this, CheckedEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }

        public event EventHandler<EventArgs> Unchecked
        {
            add { DataObjectImpl.Subscribe(this, UncheckedEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }
    }

    #endregion CheckBox
}
