using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml.Schema;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ActionSheetButton : Infragistics.Prototypes.IOS.Model.ActionSheetButton
    {
        #region Static Fields and Constants

        /// <summary>
        /// Represents the identity information for the <see cref="ActionSheetButton"/> data type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "ActionSheetButton", DataTypeKind.Class, typeof(ActionSheetButton), typeof(Infragistics.Prototypes.IOS.Model.ActionSheetButton), null, t => new ActionSheetButton(), null, null);

        #endregion Static Fields and Constants

        #region Static Properties

        public static new ElementControlPickerDefinition[] ElementList
        {
            get
            {
                return new ElementControlPickerDefinition[]{

                    new ElementControlPickerDefinition
                    {
                        Description = "Delete",
                        Name = "ActionSheetButtonDelete",
                        ValueAssignments = new Dictionary<DataProperty, object>{

                            {Button.BackgroundProperty, Color.FromArgb(255, 238, 238, 238)},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, Color.FromArgb(255, 253, 71, 43)},
                            {Button.TextProperty, "Delete"},
                            {ActionSheetButton.ButtonTypeProperty, "Delete"},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 20d},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, FontStyle.Normal},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily}
                        },
                        ResourceData = "IOS7ActionSheetButtonTemplateData"
                    },

                    new ElementControlPickerDefinition
                    {
                        Description = "Cancel",
                        Name = "ActionSheetButtonCancel",
                        ValueAssignments = new Dictionary<DataProperty, object>{

                            {Button.BackgroundProperty, Color.FromArgb(255, 238, 238, 238)},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, Color.FromArgb(255, 0, 122, 255)},
                            {Button.TextProperty, "Cancel"},
                            {ActionSheetButton.ButtonTypeProperty, "Cancel"},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 20d},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, FontStyle.Bold},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily}
                        },
                        ResourceData = "IOS7ActionSheetButtonTemplateData"
                    },

                    new ElementControlPickerDefinition
                    {
                        Description = "Call",
                        Name = "ActionSheetButtonCall",
                        ValueAssignments = new Dictionary<DataProperty, object>{

                            {Button.BackgroundProperty, Color.FromArgb(255, 76, 218, 100)},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, Colors.White},
                            {Button.TextProperty, "Call"},
                            {ActionSheetButton.ButtonTypeProperty, "Call"},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 20d},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, FontStyle.Normal},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily}
                        },
                        ResourceData = "IOS7ActionSheetButtonTemplateData"
                    },

                    new ElementControlPickerDefinition
                    {
                        Description = "Action",
                        Name = "ActionSheetButtonAction",
                        ValueAssignments = new Dictionary<DataProperty, object>{

                            {Button.BackgroundProperty, Color.FromArgb(255, 238, 238, 238)},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, Color.FromArgb(255, 0, 122, 255)},
                            {Button.TextProperty, "Action"},
                            {ActionSheetButton.ButtonTypeProperty, "Action"},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 20d},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, FontStyle.Normal},
                            {Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily}
                        },
                        ResourceData = "IOS7ActionSheetButtonTemplateData"
                    }
                };
            }
        }
        #endregion Static Properties

        #region Methods

        protected override ElementControlPickerDefinition[] GetElementList()
        {
            return ElementList;
        }

        #endregion Methods
        protected override Color GetDefaultForeground()
        {
            return Color.FromArgb(255, 0, 122, 255);
        }
        protected override FontStyle GetDefaultFontStyle()
        {
            return FontStyle.Normal;
        }

        protected override Color GetDefaultBackground()
        {
            return Color.FromArgb(255, 238, 238, 238);
        }

        static ActionSheetButton()
        {
            #region DataType

            DataTypeInstance.SetMetadataCapacity(1);

            var metadata0 = new ControlDesignMetadata();
            metadata0.Width = 304;
            metadata0.Height = 44;
            metadata0.MinHeight = 44;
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
            metadata0.ImageResource = "IOS7ActionSheetButtonImage";
            metadata0.TextProperty = Button.TextProperty;
            DataTypeInstance.AddMetadata(metadata0);

            #endregion DataType
        }
        /// <summary>
        /// Initializes a new instance of <see cref="ActionSheetButton"/>.
        /// </summary>
        public ActionSheetButton()
            : base()
        {
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

    }
}
