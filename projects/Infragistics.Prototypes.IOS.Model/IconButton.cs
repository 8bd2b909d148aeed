using System;
using Infragistics.Prototypes.Model.Primitives;
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Linq;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.IOS.Model
{
    #region IOSIconButton

    /// <summary>
    /// Represents an IOSIconButton.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class IconButton : Infragistics.Prototypes.Model.Views.Control
    {
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty ButtonTypeProperty;

        private string _buttonType;

        static IconButton()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "IconButton", DataTypeKind.Class, typeof(IconButton), typeof(Infragistics.Prototypes.Model.Views.Control), null, type => new IconButton(), LoadTypeMembers, null);
            ButtonTypeProperty = DataProperty.Create(DataTypeInstance, "ButtonType", typeof(string), string.Empty, DataPropertyFlags.None);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata controlMetadata = new ControlDesignMetadata();
            controlMetadata.Width = 25d;
            controlMetadata.Height = 25d;
            controlMetadata.MinWidth = 25;
            controlMetadata.MinHeight = 25;
            controlMetadata.Category = ControlCategory.Buttons;
            controlMetadata.ResizeDirection = ResizeDirections.All;
            controlMetadata.ResizeKeepsProportions = true;
            controlMetadata.Index = 2;
            DataCollection<string> searchTerms = controlMetadata.SearchTerms;
            searchTerms.Capacity = 3;
            searchTerms.Add("Command");
            searchTerms.Add("Icon");
            searchTerms.Add("Button");
            controlMetadata.ControlName = SR.IconButton;
            controlMetadata.LoadDefault = LoadDefault;
            controlMetadata.ImageResource = "IOSIconButtonImage";
            DataObjectImpl.AddMetadata(DataTypeInstance, controlMetadata);

            DataObjectImpl.SetMetadataCapacity(ButtonTypeProperty, 1);
            PropertyDesignMetadata buttonTypeMetadata = new PropertyDesignMetadata();
            buttonTypeMetadata.Description = SR.Type;
            DataObjectImpl.AddMetadata(ButtonTypeProperty, buttonTypeMetadata);
        }

        public IconButton()
        {
            Initialize();
        }

        public static ElementControlPickerDefinition[] ElementList
        {
            get
            {
                return new ElementControlPickerDefinition[] 
                {  
                    new ElementControlPickerDefinition
                    {
                        Description = "Contact Add",
                        Name = "ContactAddIconButton",
                        ValueAssignments = new Dictionary<DataProperty, object> {{ButtonTypeProperty, "Contact Add"}},
                    },
                    new ElementControlPickerDefinition
                    {
                        Description = "Delete",
                        Name = "DeleteIconButton",
                        ValueAssignments = new Dictionary<DataProperty, object> {{ButtonTypeProperty, "Delete"}},
                    },
                    new ElementControlPickerDefinition
                    {
                        Description = "Detail Disclosure",
                        Name = "DetailDisclosureIconButton",
                        ValueAssignments = new Dictionary<DataProperty, object> {{ButtonTypeProperty, "Detail Disclosure"}},
                    },
                    new ElementControlPickerDefinition
                    {
                        Description = "Row Insert",
                        Name = "RowInsertIconButton",
                        ValueAssignments = new Dictionary<DataProperty, object> {{ButtonTypeProperty, "Row Insert"}},
                    },
                    new ElementControlPickerDefinition
                    {
                        Description = "Tab Close",
                        Name = "TabCloseIconButton",
                        ValueAssignments = new Dictionary<DataProperty, object> {{ButtonTypeProperty, "Tab Close"}},
                    },
                    new ElementControlPickerDefinition
                    {
                        Description = "App Delete",
                        Name = "AppDeleteIconButton",
                        ValueAssignments = new Dictionary<DataProperty, object> {{ButtonTypeProperty, "App Delete"}},
                    }
                };
            }
        }

        /// <summary>
        /// Gets the resource key based on a given description.
        /// </summary>
        /// <param name="description">Used to retrieve the element from the element list.</param>
        /// <returns>The key.</returns>
        public static string GetResourceKey(string description)
        {
            var definition = ElementList.FirstOrDefault(element => element.Description == description);
            if (definition != null)
                return definition.Name;
            return string.Empty;
        }

        /// <summary>
        /// Sets default values for the given DataObject.
        /// </summary>
        /// <param name="dataObject">The object to set default values on.</param>
        public static void LoadDefault(DataObject dataObject)
        {
            IconButton iconButton = (IconButton)dataObject;
            iconButton.ButtonType = "Contact Add";
        }

        /// <summary>
        /// Sets the control bounds in the ControlView.
        /// The actual control bounds are a relative size determined from the smallest dimension
        /// of the requested bounds, viewed from the upper left corner.
        /// </summary>
        /// <param name="bounds">The desired control bounds.</param>
        protected override void SetControlBounds(Bounds bounds)
        {
            var newBounds = Bounds.Create(bounds.Left,
                      bounds.Top,
                      Math.Min(bounds.Width, bounds.Height),
                      Math.Min(bounds.Width, bounds.Height),
                      bounds.MinWidth,
                      bounds.MaxWidth,
                      bounds.MinHeight,
                      bounds.MaxHeight,
                      false,
                      false);


            Panel.SetBounds(this, newBounds);
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(ButtonTypeProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(ButtonTypeProperty, _buttonType);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (ReferenceEquals(prop, ButtonTypeProperty))
                return ButtonType;
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            if (ReferenceEquals(prop, ButtonTypeProperty))
            {
                ButtonType = (string)value;
                return;
            }
            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            ButtonType = string.Empty;
        }

        public string ButtonType
        {
            get { return _buttonType; }
            set
            {
                if (_buttonType != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "ButtonType");
                    DataObjectImpl.SetValue<string>(this, ButtonTypeProperty, value, null, ref _buttonType);
                }
            }
        }
    }

    #endregion // IOSIconButton
}
