using System;
using System.CodeDom.Compiler;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ComboBox : Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.Item, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>
    {
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "ComboBox", Infragistics.Models.Data.DataTypeKind.Object, typeof(Infragistics.Prototypes.Model.Views.Controls.ComboBox), typeof(Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.Item, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>), null, (t) => new ComboBox(), LoadTypeMembers, null);
        public static readonly Infragistics.Models.Data.DataProperty IsOpenProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "IsOpen", typeof(System.Boolean), (System.Boolean)false, Infragistics.Models.Data.DataPropertyFlags.None);

        public static readonly Infragistics.Models.Data.DataProperty HintProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Hint", typeof(System.String), (System.String)(string.Empty), Infragistics.Models.Data.DataPropertyFlags.None);

        public static readonly Infragistics.Models.Data.DataProperty BackgroundProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Background", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, Colors.White, Infragistics.Models.Data.DataPropertyFlags.None);

        public static readonly Infragistics.Models.Data.DataProperty BorderColorProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "BorderColor", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, Color.FromArgb(0xff, 0xb9, 0xb9, 0xb9), Infragistics.Models.Data.DataPropertyFlags.None);

        private bool _isOpen;

        private string _hint;

        private System.Windows.Media.Color _background;

        private System.Windows.Media.Color _borderColor;

        protected override Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs CreateItemEventArgs(Infragistics.Prototypes.Model.Views.Controls.Item item)
        {
            return new ItemEventArgs(item);
        }

        private static void LoadDefault(Infragistics.Models.Data.DataObject obj)
        {
            ComboBox instance = obj as ComboBox;
            Item item1 = new Item()
            {
                Text = "Item 1"
            };
            Item item2 = new Item()
            {
                Text = "Item 2"
            };
            instance.Items.Add(item1);
            instance.Items.Add(item2);
        }

        static ComboBox()
        {
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata metadata = new ControlDesignMetadata();
            metadata.Width = 150;
            metadata.Height = 28;
            metadata.Index = 12;
            metadata.Category = ControlCategory.ListsPickers;
            var searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 3;
            searchTerms.Add("Selector");
            searchTerms.Add("Picker");
            searchTerms.Add("Combobox");
            metadata.ControlName = "Drop Down";
            metadata.LoadDefault = LoadDefault;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(IsOpenProperty, 1);
            PropertyDesignMetadata metadata1 = new PropertyDesignMetadata();
            metadata1.Description = SR.Showing;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(IsOpenProperty, metadata1);
        }

        public ComboBox() : 
                base()
        {
            this.Initialize();
        }

        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(IsOpenProperty);
            collection.Add(HintProperty);
            collection.Add(BackgroundProperty);
            collection.Add(BorderColorProperty);
        }

        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteBool(IsOpenProperty, this._isOpen);
            writer.WriteString(HintProperty, this._hint);
            writer.WriteObject(BackgroundProperty, this._background);
            writer.WriteObject(BorderColorProperty, this._borderColor);
            base.WriteValues(writer);
        }

        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (object.ReferenceEquals(prop, HintProperty))
                    {
                        return this.Hint;
                    }

                    break;
                case 6:
                    if (object.ReferenceEquals(prop, IsOpenProperty))
                    {
                        return this.IsOpen;
                    }

                    break;
                case 10:
                    if (object.ReferenceEquals(prop, BackgroundProperty))
                    {
                        return this.Background;
                    }

                    break;
                case 11:
                    if (object.ReferenceEquals(prop, BorderColorProperty))
                    {
                        return this.BorderColor;
                    }

                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (object.ReferenceEquals(prop, HintProperty))
                    {
                        this.Hint = ((System.String)(value));
                        return;
                    }

                    break;
                case 6:
                    if (object.ReferenceEquals(prop, IsOpenProperty))
                    {
                        this.IsOpen = ((System.Boolean)(value));
                        return;
                    }

                    break;
                case 10:
                    if (object.ReferenceEquals(prop, BackgroundProperty))
                    {
                        this.Background = ((System.Windows.Media.Color)(value));
                        return;
                    }

                    break;
                case 11:
                    if (object.ReferenceEquals(prop, BorderColorProperty))
                    {
                        this.BorderColor = ((System.Windows.Media.Color)(value));
                        return;
                    }

                    break;
            }

            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            this.Hint = string.Empty;
            this.Background = Colors.White;
            this.BorderColor = Color.FromArgb(0xff, 0xb9, 0xb9, 0xb9);
        }

        public bool IsOpen
        {
            get
            {
                return this._isOpen;
            }
            set
            {
                if (this._isOpen != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, IsOpenProperty, value, null, ref this._isOpen);
                }
            }
        }

        public string Hint
        {
            get
            {
                return this._hint;
            }
            set
            {
                if (this._hint != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.ValidateStringValue(value, HintProperty.Name);
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, HintProperty, value, null, ref this._hint);
                }
            }
        }

        public System.Windows.Media.Color Background
        {
            get
            {
                return this._background;
            }
            set
            {
                if (this._background != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref this._background);
                }
            }
        }

        public System.Windows.Media.Color BorderColor
        {
            get
            {
                return this._borderColor;
            }
            set
            {
                if (this._borderColor != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, BorderColorProperty, value, null, ref this._borderColor);
                }
            }
        }
    }
}
