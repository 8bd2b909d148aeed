namespace Infragistics.Prototypes.IOS.Model
{
	using System;
	using System.Windows;
	using Infragistics.Models.Data.Serialization;
	using Infragistics.Prototypes.Model;
	using Infragistics.Prototypes.Model.Design;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Controls;
	using Infragistics.Prototypes.Model.Views.Design;
	using Infragistics.Prototypes.Model.Views.Primitives;	
	/// <summary>
	/// Represents a rounded corner button.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Button : Infragistics.Prototypes.Model.Views.Controls.Button
	{
		
		/// <summary>
		/// The text alignment property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty TextAlignmentProperty;
		/// <summary>
		/// The data type representing the <see cref="Button"/> control type.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance;
		private System.Windows.TextAlignment _textAlignment;
		
		/// <summary>
		/// Loads the default settings of the new created element.
		/// </summary>
		public static void LoadDefault(global::Infragistics.Models.Data.DataObject dataObject)
		{
			Button d = (Button)dataObject;
			d.Text = Model.SR.RoundedButton;
			d.FontFamily = Model.ThemeDefaultValues.FontFamily;
		}
		
		///<summary>
		///Returns a double instance to be used as the default value of the FontSize property.
		///</summary>
		protected override double GetDefaultFontSize()
		{
			return 13;
		}
		
		///<summary>
		///Returns a FontStyle instance to be used as the default value of the FontStyle property.
		///</summary>
		protected override Infragistics.Prototypes.Model.Views.Controls.FontStyle GetDefaultFontStyle()
		{
			return Infragistics.Prototypes.Model.Views.Controls.FontStyle.Italic;
		}
		
		///<summary>
		///Returns a Color instance to be used as the default value of the Foreground property.
		///</summary>
		protected override System.Windows.Media.Color GetDefaultForeground()
		{
			return System.Windows.Media.Color.FromArgb(255,81,102,145);
		}
		
		///<summary>
		///Returns a Color instance to be used as the default value of the Background property.
		///</summary>
		protected override System.Windows.Media.Color GetDefaultBackground()
		{
			return System.Windows.Media.Color.FromArgb(255,247,247,247);
		}
		
		///<summary>
		///Returns a Color instance to be used as the default value of the BorderColor property.
		///</summary>
		protected override System.Windows.Media.Color GetDefaultBorderColor()
		{
			return System.Windows.Media.Color.FromArgb(255,171,171,171);
		}
		
		///<summary>
		///Returns a CornerRadius instance to be used as the default value of the CornerRadius property.
		///</summary>
		protected override System.Windows.CornerRadius GetDefaultCornerRadius()
		{
			return new System.Windows.CornerRadius (8);
		}
		static Button()
		{
			DataTypeInstance = new global::Infragistics.Models.Data.DataType(ns: "Infragistics.Prototypes.IOS.Model", name: "Button", kind: global::Infragistics.Models.Data.DataTypeKind.CompositeType, instanceType: typeof(Button), baseType: typeof(Infragistics.Prototypes.Model.Views.Controls.Button), typeArguments: null, createInstanceFunc: (t) => new Button(), loadMembersAction: new global::System.Action<Infragistics.Models.Data.DataType, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember>>(LoadTypeMembers), serializer: null);
			TextAlignmentProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "TextAlignment", global::Infragistics.Prototypes.Model.Views.Primitives.TextAlignmentDataType.Instance, System.Windows.TextAlignment.Center, global::Infragistics.Models.Data.DataPropertyFlags.None);
			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata controldesignmetadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata() 
			{
				Width = 90.0,
				Height = 44.0, 
				Index = 0,
				MinWidth = 16,
				MinHeight = 16, 
				Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.ControlContent,
				LoadDefault = (dataObject) => LoadDefault(dataObject),
				SearchTerms = { "Command" }, 
				DefaultEvent = Infragistics.Prototypes.Model.Views.Control.ClickEvent,
				ControlName = Model.SR.RoundedButton,
				TextProperty = Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty,
				ImageResource = "IOSButtonImage"

			};
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, controldesignmetadata);
			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity((global::Infragistics.Models.Data.DataMember)TextAlignmentProperty, 1);
			Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata propertydesignmetadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata()
			{
				Description = Model.SR.TextAlignment
			};
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata((global::Infragistics.Models.Data.DataMember)TextAlignmentProperty, propertydesignmetadata);
		}
		
		///<summary>
		///Initializes a new instance of the <see cref="Button"/> class.
		///</summary>
		public Button()
		{
			this.Initialize();

		}
		
		private static void LoadTypeMembers(global::Infragistics.Models.Data.DataType type, global::Infragistics.Models.Data.DataCollection<global::Infragistics.Models.Data.DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(TextAlignmentProperty);
		}

		///<summary>
		///Serializes the object by writing properties using the specified writer."
		///</summary>
		protected override void WriteValues(global::Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
		{
			writer.WriteObject(TextAlignmentProperty, _textAlignment);
			base.WriteValues(writer);
		}
		///<summary>
		///Returns the <see cref="DataType"/> of the current object.
		///</summary>
		public override global::Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Gets the value of the specified property associated with this object.
		/// </summary>
		/// <param name="prop">The property to get.</param>
		/// <param name="createDefaultInstance">True to force creation of a new object if the property is empty.</param>
		/// <returns>The value of the property requested.</returns>
		protected override object GetValue(global::Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 13:
					if (prop == TextAlignmentProperty) return this.TextAlignment;
					break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}
		/// <summary>
		/// Sets the value of a specified property.
		/// </summary>
		/// <param name="prop">The property to set.</param>
		/// <param name="value">The value of the property specified.</param>
		protected override void SetValue(global::Infragistics.Models.Data.DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 13:
					if (prop == TextAlignmentProperty) { this.TextAlignment = (System.Windows.TextAlignment)value; return; }
					break;
			}
			base.SetValue(prop, value);
		}
		private void Initialize()
		{
			this.TextAlignment = System.Windows.TextAlignment.Center;
		}
		/// <summary>
		/// Gets or sets the text alignment.
		/// </summary>
		public System.Windows.TextAlignment TextAlignment
		{
			get
			{
				return _textAlignment;
			}
			set
			{
				if (_textAlignment != value)
				{
					global::Infragistics.Models.Data.DataObjectImpl.SetValue<System.Windows.TextAlignment>(this, TextAlignmentProperty, value, null, ref _textAlignment);
				}
			}
		}
	}
}
