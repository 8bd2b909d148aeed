using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.IOS.Model
{
    /// <summary>
    /// Represents a text input field.
    /// </summary>
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class TextField : TextBox
    {
        /// <summary>
        /// The DataType metadata object that corresponds to this class.
        /// </summary>
        public static readonly DataType DataTypeInstance;

        protected static void LoadDefault(DataObject obj)
{
	((TextField)obj).FontFamily = ThemeDefaultValues.FontFamily;
}

        protected override Color GetDefaultBorder()
{
	return Color.FromArgb(0xFF, 0x80, 0x80, 0x80);
}

        protected override Color GetDefaultForeground()
{
	return Color.FromArgb(0xFF, 0x00, 0x00, 0x00);
}

        /// <summary>
        /// A static constructor for TextField.
        /// </summary>
        static TextField()
        {
            	DataTypeInstance = new DataType(
		"Infragistics.Prototypes.IOS.Model", 
		"TextField", 
		DataTypeKind.CompositeType, 
		typeof(TextField), 
		typeof(TextBox), 
		null, 
		(t) => { return new TextField(); }, 
		null, 
		null);
	

	DataTypeInstance.SetMetadataCapacity(1);

	var designMetadata = new ControlDesignMetadata();
	designMetadata.MinWidth = 22;
	designMetadata.Width = (double)200;
	designMetadata.Height = double.NaN;
	designMetadata.Index = 17;
	designMetadata.Category = ControlCategory.Inputs;
	designMetadata.ControlName = SR.TextField;
	designMetadata.ResizeDirection = Prototypes.Model.Design.ResizeDirections.Horizontal;
	designMetadata.LoadDefault = LoadDefault;
	designMetadata.SearchTerms.Capacity = 3;
	designMetadata.SearchTerms.Add("Text");
	designMetadata.SearchTerms.Add("Input");
	designMetadata.SearchTerms.Add("Field");
	designMetadata.ImageResource = "IOSTextFieldImage";
	DataTypeInstance.AddMetadata(designMetadata);
}

        /// <summary>
        /// Returns the DataType metadata object that corresponds to this class.
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    /// <summary>
    /// Represents a text input field.
    /// </summary>
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class TextField : Infragistics.Prototypes.IOS.Model.TextField
    {
        /// <summary>
        /// The DataType metadata object that corresponds to this class.
        /// </summary>
        public static readonly DataType DataTypeInstance;

        protected override Color GetDefaultBorder()
{
	return Color.FromArgb(0xFF, 0xD5, 0xD5, 0xD5);
}

        /// <summary>
        /// A static constructor for TextField.
        /// </summary>
        static TextField()
        {
            	DataTypeInstance = new DataType(
		"Infragistics.Prototypes.IOS.Model.IOS7", 
		"TextField", 
		DataTypeKind.CompositeType, 
		typeof(TextField), 
		typeof(Infragistics.Prototypes.IOS.Model.TextField), 
		null, 
		(t) => { return new TextField(); }, 
		null, 
		null);
	

	DataTypeInstance.SetMetadataCapacity(1);

	var designMetadata = new ControlDesignMetadata();
	designMetadata.MinWidth = 22;
	designMetadata.Width = (double)200;
	designMetadata.Height = double.NaN;
	designMetadata.Index = 17;
	designMetadata.Category = ControlCategory.Inputs;
	designMetadata.ControlName = SR.TextField;
	designMetadata.ResizeDirection = Prototypes.Model.Design.ResizeDirections.Horizontal;
	designMetadata.LoadDefault = Infragistics.Prototypes.IOS.Model.TextField.LoadDefault;
	designMetadata.SearchTerms.Capacity = 3;
	designMetadata.SearchTerms.Add("Text");
	designMetadata.SearchTerms.Add("Input");
	designMetadata.SearchTerms.Add("Field");
	designMetadata.ImageResource = "IOS7TextFieldImage";
	DataTypeInstance.AddMetadata(designMetadata);
}

        /// <summary>
        /// Returns the DataType metadata object that corresponds to this class.
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
