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
    /// Represents a large text input area.
    /// </summary>
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class TextArea : TextBox
    {
        /// <summary>
        /// The DataType metadata object that corresponds to this class.
        /// </summary>
        public static readonly DataType DataTypeInstance;

        protected static void LoadDefault(DataObject obj)
{
	((TextArea)obj).FontFamily = ThemeDefaultValues.FontFamily;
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
        /// A static constructor for TextArea.
        /// </summary>
        static TextArea()
        {
            	DataTypeInstance = new DataType(
		"Infragistics.Prototypes.IOS.Model", 
		"TextArea", 
		DataTypeKind.CompositeType, 
		typeof(TextArea), 
		typeof(TextBox), 
		null, 
		(t) => { return new TextArea(); }, 
		null, 
		null);
	

	DataTypeInstance.SetMetadataCapacity(1);

	var designMetadata = new ControlDesignMetadata();
	designMetadata.MinWidth = 22;
	designMetadata.MinHeight = 31;
	designMetadata.Width = (double)240;
	designMetadata.Height = (double)128;
	designMetadata.Index = 19;
	designMetadata.Category = ControlCategory.Inputs;
	designMetadata.SearchTerms.Capacity = 3;
	designMetadata.SearchTerms.Add("Text");
	designMetadata.SearchTerms.Add("Input");
	designMetadata.SearchTerms.Add("Field");
	designMetadata.ControlName = SR.TextArea;
	designMetadata.LoadDefault = LoadDefault;
	designMetadata.ImageResource = "IOSTextAreaImage";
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
    /// Represents a large text input area.
    /// </summary>
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class TextArea : Infragistics.Prototypes.IOS.Model.TextArea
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
        /// A static constructor for TextArea.
        /// </summary>
        static TextArea()
        {
            	DataTypeInstance = new DataType(
		"Infragistics.Prototypes.IOS.Model.IOS7", 
		"TextArea", 
		DataTypeKind.CompositeType, 
		typeof(TextArea), 
		typeof(Infragistics.Prototypes.IOS.Model.TextArea), 
		null, 
		(t) => { return new TextArea(); }, 
		null, 
		null);
	

	DataTypeInstance.SetMetadataCapacity(1);

	var designMetadata = new ControlDesignMetadata();
	designMetadata.MinWidth = 22;
	designMetadata.MinHeight = 31;
	designMetadata.Width = (double)240;
	designMetadata.Height = (double)128;
	designMetadata.Index = 19;
	designMetadata.Category = ControlCategory.Inputs;
	designMetadata.SearchTerms.Capacity = 3;
	designMetadata.SearchTerms.Add("Text");
	designMetadata.SearchTerms.Add("Input");
	designMetadata.SearchTerms.Add("Field");
	designMetadata.ControlName = SR.TextArea;
	designMetadata.LoadDefault = Infragistics.Prototypes.IOS.Model.TextArea.LoadDefault;
	designMetadata.ImageResource = "IOS7TextAreaImage";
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
