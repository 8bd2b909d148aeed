using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Xml.Schema;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

namespace Infragistics.Prototypes.IOS.Model
{
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ActionSheetButton : Button
    {
        #region Static Fields and Constants

        /// <summary>
        /// Represents the identity information for the <see cref="ActionSheetButton"/> data type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "ActionSheetButton", DataTypeKind.Class, typeof(ActionSheetButton), typeof(Button), null, t => new ActionSheetButton(), LoadTypeMembers, null);

        public static readonly DataProperty ButtonTypeProperty = DataProperty.Create(DataTypeInstance, "ButtonType", typeof(string), string.Empty, DataPropertyFlags.None);

        public static readonly DataProperty GradientTypeProperty = DataProperty.Create(DataTypeInstance, "GradientType", GradientTypeDataType.Instance, GradientType.Smooth, DataPropertyFlags.None);
        #endregion Static Fields and Constants

        private string _buttonType;
        private GradientType _gradientType;

        #region Static Properties

        public static ElementControlPickerDefinition[] ElementList
        {
            get
            {
                return new ElementControlPickerDefinition[]{

                    new ElementControlPickerDefinition
                    {
                        Description = "Delete",
                        Name = "ActionSheetButtonDelete",
                        ValueAssignments = new Dictionary<DataProperty, object>{

                            {Button.BackgroundProperty, Color.FromArgb(255, 204, 2, 4)},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, Colors.White},
                            {Button.TextProperty, "Delete"},
                            {ButtonTypeProperty, "Delete"},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 20d},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, FontStyle.Bold},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily}
                        },
                        ResourceData = "ActionSheetButtonTemplateData"
                    },

                    new ElementControlPickerDefinition
                    {
                        Description = "Cancel",
                        Name = "ActionSheetButtonCancel",
                        ValueAssignments = new Dictionary<DataProperty, object>{

                            {Button.BackgroundProperty, Color.FromArgb(255, 43, 48, 56)},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, Colors.White},
                            {Button.TextProperty, "Cancel"},
                            {ButtonTypeProperty, "Cancel"},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 20d},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, FontStyle.Bold},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily}
                        },
                        ResourceData = "ActionSheetButtonTemplateData"
                    },

                    new ElementControlPickerDefinition
                    {
                        Description = "Call",
                        Name = "ActionSheetButtonCall",
                        ValueAssignments = new Dictionary<DataProperty, object>{

                            {Button.BackgroundProperty, Color.FromArgb(255, 15, 157, 36)},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, Colors.White},
                            {Button.TextProperty, "Call"},
                            {ButtonTypeProperty, "Call"},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 20d},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, FontStyle.Bold},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily}
                        },
                        ResourceData = "ActionSheetButtonTemplateData"
                    },

                    new ElementControlPickerDefinition
                    {
                        Description = "Action",
                        Name = "ActionSheetButtonAction",
                        ValueAssignments = new Dictionary<DataProperty, object>{

                            {Button.BackgroundProperty, Color.FromArgb(255, 221, 222, 223)},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, Colors.Black},
                            {Button.TextProperty, "Action"},
                            {ButtonTypeProperty, "Action"},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 20d},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, FontStyle.Bold},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily}
                        },
                        ResourceData = "ActionSheetButtonTemplateData"
                    }
                };
            }
        }
        #endregion Static Properties

        #region Methods
        /// <summary>
        /// Inits the Button with one of four options and sets up the default properties for the button
        /// </summary>
        public void InitButton(string description)
        {
            LoadDefault(this);
            var element = GetElementList().FirstOrDefault(element1 => element1.Description == description);
            if (element == null)
            {
                return;
            }
            foreach (var kvp in element.ValueAssignments)
            {
                kvp.Key.SetValue(this, kvp.Value);
            }
        }

        public static void LoadDefault(DataObject obj)
        {
            var button = (ActionSheetButton)obj;
            button.Text = "Action";
            button.ButtonType = "Action";
        }
        #endregion Methods

        #region Methods

        protected virtual ElementControlPickerDefinition[] GetElementList()
        {
            return ElementList;
        }

        #endregion Methods
        //set FontStyle to Bold 
        protected override double GetDefaultFontSize()
        {
            return 20d;
        }

        protected override FontStyle GetDefaultFontStyle()
        {
            return FontStyle.Bold;
        }

        protected override Color GetDefaultBackground()
        {
            return Color.FromArgb(255, 221, 222, 223);
        }
        protected override Color GetDefaultForeground()
        {
            return Colors.Black;
        }

        static ActionSheetButton()
        {
            #region DataType

            DataTypeInstance.SetMetadataCapacity(1);

            var metadata0 = new ControlDesignMetadata();
            metadata0.Width = 278;
            metadata0.Height = 46;
            metadata0.MinHeight = 46;
            metadata0.MinWidth = 25;
            metadata0.Category = ControlCategory.iOS;
            metadata0.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.Horizontal;
            metadata0.Index = 4;
            var metadata0SearchTerms = metadata0.SearchTerms;
            metadata0SearchTerms.Capacity = 3;
            metadata0SearchTerms.Add("Command");
            metadata0SearchTerms.Add("Action");
            metadata0SearchTerms.Add("Button");
            metadata0.ControlName = SR.BigActionButton;
            metadata0.LoadDefault = LoadDefault;
            metadata0.ImageResource = "IOSActionSheetButtonImage";
            metadata0.TextProperty = Button.TextProperty;
            DataTypeInstance.AddMetadata(metadata0);

            #endregion DataType

            #region ButtonTypeProperty

            ButtonTypeProperty.SetMetadataCapacity(1);

            var metadata1 = new PropertyDesignMetadata();
            metadata1.Description = SR.Type;
            ButtonTypeProperty.AddMetadata(metadata1);

            #endregion ButtonTypeProperty

            #region GradientTypeProperty

            GradientTypeProperty.SetMetadataCapacity(1);

            var metadata2 = new PropertyDesignMetadata();
            metadata2.Description = SR.Gradient;
            GradientTypeProperty.AddMetadata(metadata2);

            #endregion GradientTypeProperty

        }

        /// <summary>
        /// Initializes a new instance of <see cref="ActionSheetButton"/>.
        /// </summary>
        public ActionSheetButton()
            : base()
        {

            #region Init DataMembers

            this.Initialize();

            #endregion Init DataMembers
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(ButtonTypeProperty);
            collection.Add(GradientTypeProperty);
        }
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(ButtonTypeProperty, this._buttonType);
            writer.WriteEnum(GradientTypeProperty, this._gradientType, GradientTypeDataType.Instance.Flags);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    if ((object)prop == (object)ButtonTypeProperty)
                        return this.ButtonType;
                    break;
                case 12:
                    if ((object)prop == (object)GradientTypeProperty)
                        return this.GradientType;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    if ((object)prop == (object)ButtonTypeProperty)
                    {
                        this.ButtonType = (string)value; return;
                    }
                    break;
                case 12:
                    if ((object)prop == (object)GradientTypeProperty)
                    {
                        this.GradientType = (GradientType)value; return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            this.ButtonType = string.Empty;
            this.GradientType = GradientType.Smooth;
        }

        /// <summary>
        /// Gets or sets the type of the action sheet button.
        /// </summary>
        public string ButtonType
        {
            get
            {
                return this._buttonType;
            }
            set
            {
                if (this._buttonType != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "ButtonType");
                    DataObjectImpl.SetValue<string>(this, ButtonTypeProperty, value, null, ref this._buttonType);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the gradient.
        /// </summary>
        public GradientType GradientType
        {
            get
            {
                return this._gradientType;
            }
            set
            {
                if (this._gradientType != value)
                {
                    DataObjectImpl.SetValue<GradientType>(this, GradientTypeProperty, value, null, ref this._gradientType);
                }
            }
        }
    }
}
