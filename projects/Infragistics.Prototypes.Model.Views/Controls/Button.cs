using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]

    public class Button : Text
    {
 #region Public Static Fields

        public  static readonly DataType DataTypeInstance = new DataType(
                /* nameSpace */                 "Infragistics.Prototypes.Model.Views.Controls",
                /* name */                      "Button",
                /* kind */                      DataTypeKind.Class,
                /* type */                      typeof(Button),
                /* baseType */                  typeof(Text),
                /* implements */                null,
                /* instanceCreator */           t => new Button(),
                /* typeMemberLoader */          LoadTypeMembers,
                /* serializer */                null);
        

        public  static readonly DataProperty TextProperty = DataProperty.Create(DataTypeInstance, "Text", typeof(string), 
                                                            /* defaultValue */       (string)(string.Empty),
                                                            /* flags */              (DataPropertyFlags)(DataPropertyFlags.None));
        

        public  static readonly DataProperty BackgroundProperty = DataProperty.Create<Button, System.Windows.Media.Color>(DataTypeInstance, "Background", (DataType)(global::Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance), 
                                                                                    /* defaultValue */       obj => GetDefaultBackgroundFor(obj),
                                                                                    /* flags */              (DataPropertyFlags)(DataPropertyFlags.None));
        

        public  static readonly DataProperty BorderColorProperty = DataProperty.Create<Button, System.Windows.Media.Color>(DataTypeInstance, "BorderColor", (DataType)(global::Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance), 
                                                                                    /* defaultValue */       obj => GetDefaultBorderColorFor(obj),
                                                                                    /* flags */              (DataPropertyFlags)(DataPropertyFlags.None));
        

        public  static readonly DataProperty CornerRadiusProperty = DataProperty.Create<Button, System.Windows.CornerRadius>(DataTypeInstance, "CornerRadius", (DataType)(global::Infragistics.Prototypes.Model.Views.Primitives.CornerRadiusDataType.Instance), 
                                                                                    /* defaultValue */       obj => GetDefaultCornerRadiusFor(obj),
                                                                                    /* flags */              (DataPropertyFlags)(DataPropertyFlags.None));
        

        public  static readonly DataProperty BorderThicknessProperty = DataProperty.Create<Button, System.Windows.Thickness>(DataTypeInstance, "BorderThickness", (DataType)(global::Infragistics.Prototypes.Model.Views.Primitives.ThicknessDataType.Instance), 
                                                                                    /* defaultValue */       obj => GetDefaultBorderThicknessFor(obj),
                                                                                    /* flags */              (DataPropertyFlags)(DataPropertyFlags.None));
        

#endregion //Public Static Fields

#region Private Fields
        private string _text;
        private System.Windows.Media.Color _background;
        private System.Windows.Media.Color _borderColor;
        private System.Windows.CornerRadius _cornerRadius;
        private System.Windows.Thickness _borderThickness;

#endregion //Private Fields

#region HasDefault Pattern Members
    
        public override bool HasDefaultText { get { return Text == SR.ButtonDefaultText; } }
    #region Default Version Methods
    protected virtual System.Windows.Media.Color GetDefaultBackground() {
        {
            return Color.FromArgb(255, 249 , 249 , 249 );
        }
    }

    protected virtual System.Windows.Media.Color GetDefaultBorderColor() {
        {
            return Color.FromArgb(255, 185 , 185 , 185 );
        }
    }

    protected virtual System.Windows.CornerRadius GetDefaultCornerRadius() {
        {
            return new CornerRadius(0);
        }
    }

    protected virtual System.Windows.Thickness GetDefaultBorderThickness() {
        {
            return new Thickness(1);
        }
    }

    #endregion // Default Version Methods
   
    #region Computed Methods

        private static System.Windows.Media.Color GetDefaultBackgroundFor(Button obj)
        {
            return (obj).GetDefaultBackground();
        }

        private static System.Windows.Media.Color GetDefaultBorderColorFor(Button obj)
        {
            return (obj).GetDefaultBorderColor();
        }

        private static System.Windows.CornerRadius GetDefaultCornerRadiusFor(Button obj)
        {
            return (obj).GetDefaultCornerRadius();
        }

        private static System.Windows.Thickness GetDefaultBorderThicknessFor(Button obj)
        {
            return (obj).GetDefaultBorderThickness();
        }
    #endregion // Computed Methods
#endregion //HasDefault Pattern Members

#region Static Initializer

        private static void LoadDefault(DataObject dataObject)
        {
            var obj = (Button) (dataObject);
            obj.Text = global::Infragistics.Prototypes.Model.Views.SR.ButtonDefaultText;
        }
        static Button()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var metadata0 = new ControlDesignMetadata { Width= 80,
                                                     Height= 35,
                                                     Index= 9,
                                                     Category= ControlCategory.CommonContent,
                                                     LoadDefault= LoadDefault,
                                                     SearchTerms= { "Command" },
                                                     TextProperty= TextProperty,
                                                     DefaultEvent= Control.ClickEvent,
                                                   };

            DataObjectImpl.AddMetadata(DataTypeInstance, metadata0);
            
            
            DataObjectImpl.SetMetadataCapacity(CornerRadiusProperty, 1);
            var metadata3 = new PropertyDesignMetadata { Description = global::Infragistics.Prototypes.Model.Views.SR.CornerRounding, };

            DataObjectImpl.AddMetadata(CornerRadiusProperty, metadata3);
            
            
            DataObjectImpl.SetMetadataCapacity(BorderThicknessProperty, 1);
            var metadata5 = new PropertyDesignMetadata { Description = global::Infragistics.Prototypes.Model.Views.SR.BorderThickness, };

            DataObjectImpl.AddMetadata(BorderThicknessProperty, metadata5);
            
            
        }

#endregion //Static Initializer

#region Instance Constructor
        public Button()
        {
            Initialize();
        }
#endregion //Instance Constructor

#region Data Type Implementation

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 5;
            collection.Add(TextProperty);
            collection.Add(BackgroundProperty);
            collection.Add(BorderColorProperty);
            collection.Add(CornerRadiusProperty);
            collection.Add(BorderThicknessProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
#endregion //Data Type Implementation

#region IDataObject Implementation

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(TextProperty , _text);
            writer.WriteObject(BackgroundProperty, _background);
            writer.WriteObject(BorderColorProperty, _borderColor);
            writer.WriteObject(CornerRadiusProperty, _cornerRadius);
            writer.WriteObject(BorderThicknessProperty, _borderThickness);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == TextProperty) { return this.Text; }
                    break;
                case 10:
                    if (prop == BackgroundProperty) { return this.Background; }
                    break;
                case 11:
                    if (prop == BorderColorProperty) { return this.BorderColor; }
                    break;
                case 12:
                    if (prop == CornerRadiusProperty) { return this.CornerRadius; }
                    break;
                case 15:
                    if (prop == BorderThicknessProperty) { return this.BorderThickness; }
                    break;

            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == TextProperty) { this.Text = ((string )(value)); return; }
                    break;
                case 10:
                    if (prop == BackgroundProperty) { this.Background = ((System.Windows.Media.Color)(value)); return; }
                    break;
                case 11:
                    if (prop == BorderColorProperty) { this.BorderColor = ((System.Windows.Media.Color)(value)); return; }
                    break;
                case 12:
                    if (prop == CornerRadiusProperty) { this.CornerRadius = ((System.Windows.CornerRadius)(value)); return; }
                    break;
                case 15:
                    if (prop == BorderThicknessProperty) { this.BorderThickness = ((System.Windows.Thickness)(value)); return; }
                    break;


            }

            base.SetValue(prop, value);
        }
#endregion //IDataObject Implementation

#region Private Methods
    private void Initialize()
    {
        this.Text = String.Empty;
        this.Background = this.GetDefaultBackground();
        this.BorderColor = this.GetDefaultBorderColor();
        this.CornerRadius = this.GetDefaultCornerRadius();
        this.BorderThickness = this.GetDefaultBorderThickness();
    }
#endregion //Private Methods

#region Properties

        /// <summary>
        /// Gets/sets the Text
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (_text != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Text");
                    DataObjectImpl.SetValue(this, TextProperty, value, null, ref _text);
                }
            }
        }

        /// <summary>
        /// Gets/sets the Background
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
                    DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref _background);
                }
            }
        }

        /// <summary>
        /// Gets/sets the BorderColor
        /// </summary>
        public System.Windows.Media.Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                if (_borderColor != value)
                {
                    DataObjectImpl.SetValue(this, BorderColorProperty, value, null, ref _borderColor);
                }
            }
        }

        public CornerRadius CornerRadius
        {
            get { return _cornerRadius;}
            set
            {
                if (_cornerRadius != value)
                {
                    DataObjectImpl.SetValue(this, CornerRadiusProperty, value, null, ref _cornerRadius);
                }
            }
        }

        public Thickness BorderThickness
        {
            get { return _borderThickness; }
            set
            {
                if (_borderThickness != value)
                {
                    DataObjectImpl.SetValue(this, BorderThicknessProperty, value, null, ref _borderThickness);
                }
            }
        }
 #endregion //Properties
    }
}
