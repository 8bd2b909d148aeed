using System;
using Infragistics.Models.Data;
using System.ComponentModel;
using Infragistics.Models.Data.Serialization;
using System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Model
{
    /// <summary> 
    /// Represents a Toolbar control for the iOS platform
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Toolbar : Infragistics.Prototypes.Model.Views.Control
    {
        public static readonly DataType DataTypeInstance;

        /// <summary>
        ///  Gets DataProperty for Background <see cref="Background"/>
        /// </summary>
        public static readonly DataProperty BackgroundProperty;

        /// <summary>
        ///  Gets DataProperty for GradientType <see cref="GradientType"/>
        /// </summary>
        public static readonly DataProperty GradientTypeProperty;

        /// <summary>
        ///  Gets DataProperty for CornerRadius <see cref="CornerRadius"/>
        /// </summary>
        public static readonly DataProperty CornerRadiusProperty;

        private System.Windows.Media.Color _background;
        private GradientType _gradientType;
        private System.Windows.CornerRadius _cornerRadius;

        protected virtual System.Windows.Media.Color GetDefaultBackground()
        {
            return System.Windows.Media.Colors.Transparent;
        }

        static Toolbar()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.IOS.Model",
                "Toolbar",
                DataTypeKind.CompositeType,
                typeof(Toolbar),
                typeof(Infragistics.Prototypes.Model.Views.Control),
                null,
                t => new Toolbar(),
                LoadTypeMembers, null);
            BackgroundProperty = DataProperty.Create<Toolbar, System.Windows.Media.Color>(DataTypeInstance, "Background", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, (Toolbar obj) =>
            {
                return GetDefaultBackgroundFor(obj);
            }, DataPropertyFlags.None);
            GradientTypeProperty = DataProperty.Create(DataTypeInstance, "GradientType", GradientTypeDataType.Instance, GradientType.Smooth, DataPropertyFlags.None);
            CornerRadiusProperty = DataProperty.Create(DataTypeInstance, "CornerRadius", Infragistics.Prototypes.Model.Views.Primitives.CornerRadiusDataType.Instance, CreateCornerRadiusPropertyDefaultValue(), DataPropertyFlags.None);
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var toolbarTypeMetadata = new Infragistics.Prototypes.Model.Views.Design.ThemedControlDesignMetadata()
            {
                Height = (double)(45.0),
                MinHeight = (int)(20),
                Width = (double)(320.0),
                Index = (int)(2),
                Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Common,
                SearchTerms = 
                {
                    "Section",
                    "Toolbar",
                    "Footer",
                },
                ControlName = SR.Toolbar,
                ImageResource = "IOSToolbarImage",
                PropertyValues = 
                {
                    new Infragistics.Prototypes.Model.Views.Design.ThemePropertyValue()
                    {
                        Property = BackgroundProperty,
                        Value = "Background",
                    },
                },
            };
            DataObjectImpl.AddMetadata(DataTypeInstance, toolbarTypeMetadata);
            DataObjectImpl.SetMetadataCapacity(GradientTypeProperty, 1);
            var gradientTypePropertyMetadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata()
            {
                Description = SR.Gradient
            };
            DataObjectImpl.AddMetadata(GradientTypeProperty, gradientTypePropertyMetadata);
            DataObjectImpl.SetMetadataCapacity(CornerRadiusProperty, 1);
            var cornerRadiusPropertyMetadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata()
            {
                Description = SR.CornerRounding
            };
            DataObjectImpl.AddMetadata(CornerRadiusProperty, cornerRadiusPropertyMetadata);
        }

        public Toolbar()
            : base()
        {
            this.Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 3;
            collection.Add(BackgroundProperty);
            collection.Add(GradientTypeProperty);
            collection.Add(CornerRadiusProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(BackgroundProperty, _background);
            writer.WriteEnum(GradientTypeProperty, _gradientType, GradientTypeDataType.Instance.Flags);
            writer.WriteObject(CornerRadiusProperty, _cornerRadius);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance = false)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    if (prop == BackgroundProperty)
                    {
                        return Background;
                    }
                    break;
                case 12:
                    if (prop == GradientTypeProperty)
                    {
                        return this.GradientType;
                    }
                    if (prop == CornerRadiusProperty)
                    {
                        return CornerRadius;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    if (prop == BackgroundProperty)
                    {
                        Background = (System.Windows.Media.Color)value;
                        return;
                    }
                    break;
                case 12:
                    if (prop == GradientTypeProperty)
                    {
                        this.GradientType = (GradientType)value;
                        return;
                    }
                    if (prop == CornerRadiusProperty)
                    {
                        CornerRadius = (System.Windows.CornerRadius)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        private static System.Windows.Media.Color GetDefaultBackgroundFor(Toolbar obj)
        {
            return obj.GetDefaultBackground();
        }

        private void Initialize()
        {
            System.Windows.CornerRadius cornerRadius = new System.Windows.CornerRadius(0.0);
            Background = GetDefaultBackground();
            this.GradientType = GradientType.Smooth;
            this.CornerRadius = cornerRadius;
        }

        private static System.Windows.CornerRadius CreateCornerRadiusPropertyDefaultValue()
        {
            System.Windows.CornerRadius retValue = new System.Windows.CornerRadius(0.0);
            return retValue;
        }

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

        public GradientType GradientType
        {
            get
            {
                return _gradientType;
            }
            set
            {
                if (_gradientType != value)
                {
                    DataObjectImpl.SetValue<GradientType>(this, GradientTypeProperty, value, null, ref _gradientType);
                }
            }
        }

        public System.Windows.CornerRadius CornerRadius
        {
            get
            {
                return _cornerRadius;
            }
            set
            {
                if (_cornerRadius != value)
                {
                    DataObjectImpl.SetValue<System.Windows.CornerRadius>(this, CornerRadiusProperty, value, null, ref _cornerRadius);
                }
            }
        }
    }
}
