using System;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Documents;
using Infragistics.Models.Injection;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.IOS.Model
{
    [System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class NavigationButton : Infragistics.Prototypes.Model.Views.Controls.Button
    {
        #region Static data type and properties
        /// <summary>
        /// Data type for <see cref="NavigationButton"/>
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "NavigationButton", DataTypeKind.Class, typeof(NavigationButton), typeof(Infragistics.Prototypes.Model.Views.Controls.Button), null, type => new NavigationButton(), LoadTypeMembers, null);

        /// <summary>
        /// Dependency property metadata for the <see cref="Direction"/> property.
        /// </summary>
        public static readonly DataProperty DirectionProperty = DataProperty.Create(DataTypeInstance, "Direction", NavigationButtonDirectionDataType.Instance, NavigationButtonDirection.Left, DataPropertyFlags.Default);

        /// <summary>
        /// Dependency property metadata for the <see cref="GradientType"/> property.
        /// </summary>
        public static readonly DataProperty GradientTypeProperty = DataProperty.Create(DataTypeInstance, "GradientType", GradientTypeDataType.Instance, GradientType.Smooth, DataPropertyFlags.Default);

        /// <summary>
        /// Dependency property metadata for the <see cref="HeightForIphoneLandscape"/> property.
        /// </summary>
        public static readonly DataProperty HeightForIphoneLandscapeProperty = DataProperty.Create(DataTypeInstance, "HeightForIphoneLandscape", typeof(Boolean), false, DataPropertyFlags.Default);

        #endregion
        #region Fields
        private NavigationButtonDirection _direction;
        private GradientType _gradientType;
        private Boolean _heightForIphoneLandscape;
        #endregion
        #region Methods

        /// <summary>
        /// Loads the display properties for the NavigationButton.
        /// </summary>
        public static void LoadDefault(DataObject dataObject)
        {
            NavigationButton control = (NavigationButton)dataObject;

            control.Text = "Back";
            control.FontFamily = ThemeDefaultValues.FontFamily;
        }

        protected override double GetDefaultFontSize()
        {
            return 12;
        }

        protected override Color GetDefaultForeground()
        {
            return Colors.White;
        }

        protected override Color GetDefaultBorderColor()
        {
            return Color.FromArgb(255, 86, 94, 104);
        }

        protected override Color GetDefaultBackground()
        {
            return Color.FromArgb(255, 66, 98, 142);
        }


        /// <summary>
        /// Type Descriptor for <see cref="NavigationButton"/>
        /// </summary>
        static NavigationButton()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ThemedControlDesignMetadata metadata = new ThemedControlDesignMetadata();
            ThemePropertyValue themeValue = new ThemePropertyValue();
            themeValue.Property = Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty;
            themeValue.Value = "NavigationButtonBackground";
            metadata.PropertyValues.Add(themeValue);
            metadata.Width = 62;
            metadata.Height = double.NaN;
            metadata.MinWidth = 40;
            metadata.Index = 5;
            metadata.ResizeDirection = ResizeDirections.Horizontal;
            metadata.Category = ControlCategory.Navigation;
            metadata.LoadDefault = new Action<DataObject>(LoadDefault);
            metadata.SearchTerms.Add("Command");
            metadata.DefaultEvent = Infragistics.Prototypes.Model.Views.Control.ClickEvent;
            metadata.ControlName = SR.NavigationButton;
            metadata.ImageResource = "IOSNavigationButtonImage";
            metadata.TextProperty = Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
            DataObjectImpl.SetMetadataCapacity(GradientTypeProperty, 1);
            PropertyDesignMetadata gradientTypePropertyDesignMetadata = new PropertyDesignMetadata();
            gradientTypePropertyDesignMetadata.Description = SR.Gradient;
            DataObjectImpl.AddMetadata(GradientTypeProperty, gradientTypePropertyDesignMetadata);
            DataObjectImpl.SetMetadataCapacity(HeightForIphoneLandscapeProperty, 1);
            PropertyDesignMetadata heightForIphoneLandscapePropertyDesignMetadata = new PropertyDesignMetadata();
            heightForIphoneLandscapePropertyDesignMetadata.SetOperationDisplaysInTimeline = false;
            DataObjectImpl.AddMetadata(HeightForIphoneLandscapeProperty, heightForIphoneLandscapePropertyDesignMetadata);
        }

        #endregion
        #region Constructor
        public NavigationButton()
        {
            Initialize();
        }
        #endregion
        #region Data Members
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 3;

            collection.Add(DirectionProperty);
            collection.Add(GradientTypeProperty);
            collection.Add(HeightForIphoneLandscapeProperty);
        }

        #endregion
        #region Overridden Properties
        /// <summary>
        /// Returns the data type info for this object.
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion
        #region Overridden Methods

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(DirectionProperty, _direction);
            writer.WriteEnum(GradientTypeProperty, _gradientType, GradientTypeDataType.Instance.Flags);
            writer.WriteBool(HeightForIphoneLandscapeProperty, _heightForIphoneLandscape);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 9:
                    if (prop == NavigationButton.DirectionProperty)
					    return Direction;
                    break;
                case 12:
                    if (prop == NavigationButton.GradientTypeProperty)
					    return GradientType;
                    break;
                case 24:
                    if (prop == NavigationButton.HeightForIphoneLandscapeProperty)
					    return HeightForIphoneLandscape;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 9:
                    if (prop == NavigationButton.DirectionProperty)
                    {
                        Direction = (NavigationButtonDirection)value;
                        return;
                    }
                    break;
                case 12:
                    if (prop == NavigationButton.GradientTypeProperty)
                    {
                        GradientType = (GradientType)value;
                        return;
                    }
                    break;
                case 24:
                    if (prop == NavigationButton.HeightForIphoneLandscapeProperty)
                    {
                        HeightForIphoneLandscape = (bool)value;
                        return;
                    }
                    break;
            }

            base.SetValue(prop, value);
        }

        #endregion
        #region Extensibility Methods

        /// <summary>
        /// Allows additional property/field initialization.
        /// </summary>
        private void Initialize()
        {
            Direction = NavigationButtonDirection.Left;
            GradientType = GradientType.Smooth;
        }
        #endregion
        #region CLR Properties
        /// <summary>
        /// Strongly-typed model accessor for the <see cref="Direction"/> property.
        /// </summary>
        /// <seealso cref="DirectionProperty"/>
        public NavigationButtonDirection Direction
        {
            get { return _direction; }
            set { if (_direction != value) DataObjectImpl.SetValue(this, DirectionProperty, value, null, ref _direction); }
        }

        /// <summary>
        /// Strongly-typed model accessor for the <see cref="GradientType"/> property.
        /// </summary>
        /// <seealso cref="GradientTypeProperty"/>
        public GradientType GradientType
        {
            get { return _gradientType; }
            set { if (_gradientType != value) DataObjectImpl.SetValue(this, GradientTypeProperty, value, null, ref _gradientType); }
        }

        /// <summary>
        /// Strongly-typed model accessor for the <see cref="HeightForIphoneLandscape"/> property.
        /// </summary>
        /// <seealso cref="HeightForIphoneLandscapeProperty"/>
        public Boolean HeightForIphoneLandscape
        {
            get { return _heightForIphoneLandscape; }
            set { if (_heightForIphoneLandscape != value) DataObjectImpl.SetValue(this, HeightForIphoneLandscapeProperty, value, null, ref _heightForIphoneLandscape); }
        }
        #endregion
    }
}
