namespace Infragistics.Prototypes.IOS.Model
{
    using System;
    using System.Collections.Generic;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ActionButton : Button
    {
        #region Static Properties

        /// <summary>
        /// The data type instance for the ActionButton data type.
        /// </summary>
		public static readonly DataType DataTypeInstance;
        /// <summary>
        /// The ButtonType property.
        /// </summary>
        public static readonly DataProperty ButtonTypeProperty;

        /// <summary>
        /// The GradientType property.
        /// </summary>
        public static readonly DataProperty GradientTypeProperty;
        #endregion // Static Properties

        #region Fields

        private string _buttonType;

        private GradientType _gradientType;

        #endregion // Fields

        #region Element List

        #region ActionButtonControlDefinitionArray        
        /// <summary>
        /// The control picker definitions supported by the Palette.
        /// </summary>
        public static new ElementControlPickerDefinition[] ElementList
        {
            get
            {
                ElementControlPickerDefinition[] array = new ElementControlPickerDefinition[]{
                    new ElementControlPickerDefinition()
                    {
                        Description = "Edit",
                        Name = "ActionButtonEdit",
                        ValueAssignments = new Dictionary<DataProperty, object>
                        {
                            {Button.BackgroundProperty, Color.FromArgb(255, 66, 98, 142)},
                            {Text.ForegroundProperty, Colors.White},
                            {Button.BorderColorProperty, Color.FromArgb(255, 86, 94, 104)},
                            {Button.TextProperty, "Edit"},
                            {ActionButton.ButtonTypeProperty, "Edit"},
                            {Text.FontSizeProperty, 12.0},
                            {Text.FontStyleProperty, FontStyle.Italic},
                            {Text.FontFamilyProperty, ThemeDefaultValues.FontFamily}
                        },
                        ResourceKey = "ActionButtonTemplateData"
                    },
                    new ElementControlPickerDefinition()
                    {
                        Description = "Cancel",
                        Name = "ActionButtonCancel",
                        ValueAssignments = new Dictionary<DataProperty, object>
                        {
                            {Button.BackgroundProperty, Color.FromArgb(255, 66, 98, 142)},
                            {Text.ForegroundProperty, Colors.White},
                            {Button.BorderColorProperty, Color.FromArgb(255, 86, 94, 104)},
                            {Button.TextProperty, "Cancel"},
                            {ActionButton.ButtonTypeProperty, "Cancel"},
                            {Text.FontSizeProperty, 12.0},
                            {Text.FontStyleProperty, FontStyle.Italic},
                            {Text.FontFamilyProperty, ThemeDefaultValues.FontFamily}
                        },
                        ResourceKey = "ActionButtonTemplateData"
                    },
                    new ElementControlPickerDefinition()
                    {
                        Description = "Save",
                        Name = "ActionButtonSave",
                        ValueAssignments = new Dictionary<DataProperty, object>
                        {
                            {Button.BackgroundProperty, Color.FromArgb(255, 35, 98, 222)},
                            {Text.ForegroundProperty, Colors.White},
                            {Button.BorderColorProperty, Color.FromArgb(255, 86, 94, 104)},
                            {Button.TextProperty, "Save"},
                            {ActionButton.ButtonTypeProperty, "Save"},
                            {Text.FontSizeProperty, 12.0},
                            {Text.FontStyleProperty, FontStyle.Italic},
                            {Text.FontFamilyProperty, ThemeDefaultValues.FontFamily}
                        },
                        ResourceKey = "ActionButtonTemplateData"
                    },
                    new ElementControlPickerDefinition()
                    {
                        Description = "Done",
                        Name = "ActionButtonDone",
                        ValueAssignments = new Dictionary<DataProperty, object>
                        {
                            {Button.BackgroundProperty, Color.FromArgb(255, 35, 98, 222)},
                            {Text.ForegroundProperty, Colors.White},
                            {Button.BorderColorProperty, Color.FromArgb(255, 86, 94, 104)},
                            {Button.TextProperty, "Done"},
                            {ActionButton.ButtonTypeProperty, "Done"},
                            {Text.FontSizeProperty, 12.0},
                            {Text.FontStyleProperty, FontStyle.Italic},
                            {Text.FontFamilyProperty, ThemeDefaultValues.FontFamily}
                        },
                        ResourceKey = "ActionButtonTemplateData"
                    },
                    new ElementControlPickerDefinition()
                    {
                        Description = "Undo",
                        Name = "ActionButtonUndo",
                        ValueAssignments = new Dictionary<DataProperty, object>
                        {
                            {Button.BackgroundProperty, Color.FromArgb(255, 106, 122, 147)},
                            {Text.ForegroundProperty, Colors.White},
                            {Button.BorderColorProperty, Color.FromArgb(255, 86, 100, 120)},
                            {Button.TextProperty, "Undo"},
                            {ActionButton.ButtonTypeProperty, "Undo"},
                            {Text.FontSizeProperty, 12.0},
                            {Text.FontStyleProperty, FontStyle.Italic},
                            {Text.FontFamilyProperty, ThemeDefaultValues.FontFamily}
                        },
                        ResourceKey = "ActionButtonTemplateData"
                    },
                    new ElementControlPickerDefinition()
                    {
                        Description = "Redo",
                        Name = "ActionButtonRedo",
                        ValueAssignments = new Dictionary<DataProperty, object>
						{
                            {Button.BackgroundProperty, Color.FromArgb(255, 106, 122, 147)},
                            {Text.ForegroundProperty, Colors.White},
                            {Button.BorderColorProperty, Color.FromArgb(255, 86, 100, 120)},
                            {Button.TextProperty, "Redo"},
                            {ActionButton.ButtonTypeProperty, "Redo"},
                            {Text.FontSizeProperty, 12.0},
                            {Text.FontStyleProperty, FontStyle.Italic},
                            {Text.FontFamilyProperty, ThemeDefaultValues.FontFamily}
                        },
                        ResourceKey = "ActionButtonTemplateData"
                    },
                    new ElementControlPickerDefinition()
                    {
                        Description = "Delete",
                        Name = "ActionButtonDelete",
                        ValueAssignments = new Dictionary<DataProperty, object>
                        {
                            {Button.BackgroundProperty, Color.FromArgb(255, 213, 11, 17)},
                            {Text.ForegroundProperty, Colors.White},
                            {Button.BorderColorProperty, Color.FromArgb(255, 86, 94, 104)},
                            {Button.TextProperty, "Delete"},
                            {ActionButton.ButtonTypeProperty, "Delete"},
                            {Text.FontSizeProperty, 12.0},
                            {Text.FontStyleProperty, FontStyle.Italic},
                            {Text.FontFamilyProperty, ThemeDefaultValues.FontFamily}
                        },
                        ResourceKey = "ActionButtonTemplateData"
                    },
                };
                return array;
            }
        }
        #endregion // ActionButtonControlDefinitionArray        

        #endregion Element List
        #region Public Static Methods

        /// <summary>
        /// Loads default values for the ActionButton.
        /// </summary>
        /// <param name="obj">The ActionButton to be loaded.</param>
		public static void LoadDefault(DataObject obj)
        {
			ActionButton control = (ActionButton)obj;
			control.Text = "Edit";
			control.ButtonType = "Edit";
        }

        #endregion // Public Static Methods

		#region Protected Methods

		#region GetDefaultFontSize

		/// <summary>
		/// Returns the default value for FontSize.
		/// </summary>
		/// <returns>Default value for FontSize.</returns>
		protected override double GetDefaultFontSize()
		{			
			return 12.0;
		}
		#endregion // GetDefaultFontSize


		#region GetDefaultForeground

		/// <summary>
		/// Returns the default value for Foreground.
		/// </summary>
		/// <returns>Default value for Foreground.</returns>
		protected override Color GetDefaultForeground()
		{			
			return Colors.White;
		}
		#endregion // GetDefaultForeground


		#region GetDefaultBorderColor

		/// <summary>
		/// Returns the default value for BorderColor.
		/// </summary>
		/// <returns>Default value for BorderColor.</returns>
		protected override Color GetDefaultBorderColor()
		{			
			return Color.FromArgb(255, 86, 94, 104);
		}
		#endregion // GetDefaultBorderColor


		#region GetDefaultBackground

		/// <summary>
		/// Returns the default value for Background.
		/// </summary>
		/// <returns>Default value for Background.</returns>
		protected override Color GetDefaultBackground()
		{			
			return Color.FromArgb(255, 66, 98, 142);
		}
		#endregion // GetDefaultBackground

		#endregion // Protected Methods

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionButton"/> class.
        /// </summary>
        public ActionButton()
        {
            Initialize();
        }

        #endregion
        #region Private Static Methods

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
			collection.Capacity = 2;
        	// Members
			collection.Add(ButtonTypeProperty);
			collection.Add(GradientTypeProperty);
        }

        static ActionButton()
        {
			DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model","ActionButton", DataTypeKind.DataObject, typeof(ActionButton), typeof(Button), null, (t) => new ActionButton(), LoadTypeMembers, null );
            ButtonTypeProperty = DataProperty.Create(DataTypeInstance, "ButtonType", typeof(string), string.Empty);
            GradientTypeProperty = DataProperty.Create(DataTypeInstance, "GradientType", GradientTypeDataType.Instance, IOS.Model.GradientType.Smooth);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			ThemedControlDesignMetadata actionButtonMetaData = new ThemedControlDesignMetadata { Width = 48, Height = 30, MinWidth = 20, MinHeight = 12, Category = ControlCategory.Controls, Index = 3, SearchTerms =  { "Command", "Action", "Button"}, ControlName = SR.ActionButton, LoadDefault = LoadDefault, TextProperty = Button.TextProperty, ImageResource = "IOSActionButtonImage",
				PropertyValues = 
				{
					new ThemePropertyValue
					{
						Property = Button.BackgroundProperty, Value = "ActionButtonBackground"
					}
				}
			};
            DataObjectImpl.AddMetadata(DataTypeInstance, actionButtonMetaData);

            DataObjectImpl.SetMetadataCapacity(ButtonTypeProperty, 1);

			PropertyDesignMetadata buttonTypeProperty = new PropertyDesignMetadata { Description = SR.Type };
            DataObjectImpl.AddMetadata(ButtonTypeProperty, buttonTypeProperty);

            DataObjectImpl.SetMetadataCapacity(GradientTypeProperty, 1);

			PropertyDesignMetadata gradientTypeProperty = new PropertyDesignMetadata { Description = SR.Gradient };
            DataObjectImpl.AddMetadata(GradientTypeProperty, gradientTypeProperty);
        }

        #endregion // Private Static Methods

        #region Base Class Overrides

        #region GetDataType
        
        /// <summary>
        /// Returns the <see cref="DataType"/> that describes this <see cref="DataObject"/>'s type.
        /// </summary>
        /// <returns>The data type that represents this data object.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        
        #endregion // GetDataType

        #region WriteValues

        /// <summary>
        /// Serializes the appropriate property values to the specified writer.
        /// </summary>
        /// <param name="writer">The <see cref="IDataPropertyWriter"/> to which to serialize. Cannot be null.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(ButtonTypeProperty, this._buttonType);
			writer.WriteEnum(GradientTypeProperty, this._gradientType, GradientTypeDataType.Instance.Flags);
            base.WriteValues(writer);
        }

        #endregion // WriteValues

        #region GetValue

        /// <summary>
        /// Returns the value of the given property.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// If the property is registered and has a static default and if <paramref name="createDefaultInstance"/> 
        /// is true, a clone of this property's default value is assigned.
        /// </p>
        /// </remarks>
        /// <param name="prop">The property whose value is to be returned.</param>
        /// <param name="createDefaultInstance">If true, creates a default instance of reference properties. Default instances are dynamic values that are not serialized but are updated globally when changed.</param>
        /// <returns>If <paramref name="prop"/> is registered on the current type, returns its value; otherwise null.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="prop"/> is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="prop"/> is not registered on this instance or any of its ancestor types.</exception>
        /// <exception cref="InvalidOperationException">This <see cref="DataObject"/> is in an <see cref="Initializing"/> state.</exception>		
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    if (prop == ButtonTypeProperty)
					    return ButtonType;
				    break;
                case 12:
                    if (prop == GradientTypeProperty)
					    return GradientType;
				    break;
            }
        	return base.GetValue(prop, createDefaultInstance);
        }

        #endregion // GetValue

        #region SetValue

        /// <summary>
        /// Sets the value of the given property.
        /// </summary>
        /// <param name="prop">The property to be set.</param>
        /// <param name="value">The value to set.</param>
        /// <exception cref="ArgumentNullException"><paramref name="prop"/> is null.</exception>
        /// <exception cref="InvalidOperationException">This <see cref="DataObject"/> is in an <see cref="Initializing"/> state.</exception>		
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="prop"/> is not registered on this instance or any of its ancestor types.</exception>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    if (prop == ButtonTypeProperty)
				    {
					    this.ButtonType = (string)value;
					    return;
				    }
				    break;
                case 12:
                    if (prop == GradientTypeProperty)
				    {
					    this.GradientType = (GradientType)value;
					    return;
				    }
				    break;
            }
        	base.SetValue(prop, value);
        }
        
        #endregion // SetValue

        #endregion // Base Class Overrides

        #region Private Methods

        private void Initialize()
        {
            this.ButtonType = string.Empty;
			this.GradientType = GradientType.Smooth;
        }
        #endregion // Private Methods

        #region Public Properties

        /// <summary>
        /// The type of action button.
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

			    
                    DataObjectImpl.SetValue(this, ButtonTypeProperty, value, null, ref this._buttonType);
                }
            }
        }

        /// <summary>
        /// The type of gradient.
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

					DataObjectImpl.SetValue(this, GradientTypeProperty, value, null, ref this._gradientType);
                }
            }
        }
		
        #endregion // Public Properties
    }
}
