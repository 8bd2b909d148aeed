using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;


namespace Infragistics.Prototypes.IOS.Model
{
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class PasswordField : PasswordBox
	{
		#region Types

		/// <summary>
		/// Holds the type instance for the <see cref="PasswordField"/> class.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			typeof(PasswordField).Namespace, typeof(PasswordField).Name, DataTypeKind.Class, typeof(PasswordField),

			typeof(Infragistics.Prototypes.Model.Views.Controls.PasswordBox), 
			null, 
				(t) => new PasswordField(),
				null);

		#endregion // Types

		#region Fields

		#endregion // Fields

		#region Ctor

		/// <summary>
		/// Initializes a new <see cref="PasswordField"/> class.
		/// </summary>
		public PasswordField() : base()
		{
		}

		#endregion // Ctor

		protected override System.Windows.Media.Color GetDefaultForeground()
		{
			return Color.FromArgb(255, 0, 0, 0);
		}

		protected override System.Windows.Media.Color GetDefaultBorder()
		{
			return Color.FromArgb(255, 128, 128, 128);
		}

		protected static void LoadDefault(DataObject obj)
		{
			PasswordField self = (PasswordField)obj;
			self.FontFamily = ThemeDefaultValues.FontFamily;
		}

		#region Type Registration

		/// <summary>
		/// Static constructor.
		/// </summary>
		static PasswordField()
		{

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata metadataForControlDesignMetadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
			metadataForControlDesignMetadata.MinWidth = 22;
			metadataForControlDesignMetadata.Width = 200;
			metadataForControlDesignMetadata.Height = double.NaN;
			metadataForControlDesignMetadata.Index = 18;
			metadataForControlDesignMetadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Controls;
			metadataForControlDesignMetadata.ControlName = SR.PasswordField;
			metadataForControlDesignMetadata.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.Horizontal;
			DataCollection<string> searchTerms = metadataForControlDesignMetadata.SearchTerms;
			searchTerms.Capacity = 3;
			searchTerms.Add("Text");
			searchTerms.Add("Input");
			searchTerms.Add("Field");
			metadataForControlDesignMetadata.ImageResource = "IOSPasswordFieldImage";
			metadataForControlDesignMetadata.LoadDefault = LoadDefault;
			DataObjectImpl.AddMetadata(DataTypeInstance, metadataForControlDesignMetadata);
		}

		/// <summary>
		/// Gets the <see cref="DataType"/> representing the type of this exact instance.
		/// </summary>
		/// <returns>The <see cref="DataType"/> for this instance.</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		#endregion // Type Registration
	}


}
