namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	using System;
	using Infragistics.Prototypes.IOS.Model.IOS7;
	using System.Windows;
	using Infragistics.Prototypes.IOS.Model;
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
	public class Button : Infragistics.Prototypes.IOS.Model.Button
	{
		
		/// <summary>
		/// The data type representing the <see cref="Button"/> control type.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance;
		
		/// <summary>
		/// Loads the default settings of the new created element.
		/// </summary>
		public static new void LoadDefault(global::Infragistics.Models.Data.DataObject dataObject)
		{
			Infragistics.Prototypes.IOS.Model.Button.LoadDefault(dataObject);
			Infragistics.Prototypes.IOS.Model.IOS7.Button d = (Infragistics.Prototypes.IOS.Model.IOS7.Button)dataObject;
			d.Text = Model.SR.SystemButton;
		}
		
		///<summary>
		///Returns a Color instance to be used as the default value of the Foreground property.
		///</summary>
		protected override System.Windows.Media.Color GetDefaultForeground()
		{
			return System.Windows.Media.Color.FromArgb(255,0,122,255);
		}
		
		///<summary>
		///Returns a Color instance to be used as the default value of the Background property.
		///</summary>
		protected override System.Windows.Media.Color GetDefaultBackground()
		{
			return System.Windows.Media.Color.FromArgb(255,255,255,255);
		}
		
		///<summary>
		///Returns a FontStyle instance to be used as the default value of the FontStyle property.
		///</summary>
		protected override Infragistics.Prototypes.Model.Views.Controls.FontStyle GetDefaultFontStyle()
		{
			return Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold;
		}
		
		///<summary>
		///Returns a CornerRadius instance to be used as the default value of the CornerRadius property.
		///</summary>
		protected override System.Windows.CornerRadius GetDefaultCornerRadius()
		{
			return new System.Windows.CornerRadius (0);
		}
		
		///<summary>
		///Returns a Thickness instance to be used as the default value of the BorderThickness property.
		///</summary>
		protected override System.Windows.Thickness GetDefaultBorderThickness()
		{
			return new System.Windows.Thickness (0);
		}
		
		///<summary>
		///Returns a double instance to be used as the default value of the FontSize property.
		///</summary>
		protected override double GetDefaultFontSize()
		{
			return 17;
		}
		static Button()
		{
			DataTypeInstance = new global::Infragistics.Models.Data.DataType(ns: "Infragistics.Prototypes.IOS.Model.IOS7", name: "Button", kind: global::Infragistics.Models.Data.DataTypeKind.CompositeType, instanceType: typeof(Button), baseType: typeof(Infragistics.Prototypes.IOS.Model.Button), typeArguments: null, createInstanceFunc: (t) => new Button(), loadMembersAction: null, serializer: null);
			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata controldesignmetadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata()
			{
				Width = 80.0,
				Height = 30.0, 
				Index = 0,
				MinWidth = 16,
				MinHeight = 16, 
				Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.ControlContent,
				LoadDefault = (dataObject) => LoadDefault(dataObject),
				SearchTerms = { "Command" }, 
				DefaultEvent = Infragistics.Prototypes.Model.Views.Control.ClickEvent,
				ControlName = Model.SR.SystemButton,
				TextProperty = Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty,
				ImageResource = "IOS7ButtonImage"

			};
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, controldesignmetadata);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Infragistics.Prototypes.IOS.Model.IOS7.Button"/> class.
		/// </summary>
		public Button() 
		{

		}
		
		///<summary>
		///Returns the <see cref="DataType"/> of the current object.
		///</summary>
		public override global::Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}
	}
}
