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
    /// Represents a Title.
    /// </summary>
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Title : Label
    {
        /// <summary>
        /// The DataType metadata object that corresponds to this class.
        /// </summary>
        public static readonly DataType DataTypeInstance;

        /// <summary>
        /// Returns true if the Text property is the localized default text property for the current control.
        /// </summary>
        public override bool HasDefaultText 
        { 
            get { return Text == SR.TitleDefaultText; }
        }

        protected override double GetDefaultFontSize()
{
	return 17;
}

        protected override FontStyle GetDefaultFontStyle()
{
	return FontStyle.Bold;
}

        protected override Color GetDefaultForeground()
{
	return Color.FromArgb(0xFF, 0x58, 0x55, 0x55);
}

        protected static void LoadDefault(DataObject obj)
{
	Title title = (Title)obj;

	if (string.IsNullOrEmpty(title.Text))
	{
		title.Text = SR.TitleDefaultText;
		title.FontFamily = ThemeDefaultValues.FontFamily;
	}
}

        /// <summary>
        /// A static constructor for Title.
        /// </summary>
        static Title()
        {
            	DataTypeInstance = new DataType(
		"Infragistics.Prototypes.IOS.Model", 
		"Title", 
		DataTypeKind.CompositeType, 
		typeof(Title), 
		typeof(Label), 
		null, 
		(t) => { return new Title(); }, 
		null, 
		null);
	

	DataTypeInstance.SetMetadataCapacity(1);

	var designMetadata = new ControlDesignMetadata();
	designMetadata.Width = double.NaN;
	designMetadata.Height = double.NaN;
	designMetadata.Index = 9;
	designMetadata.Category = ControlCategory.Inputs;
	designMetadata.LoadDefault = LoadDefault;
	designMetadata.RemoveWhenUnselected = Label.RemoveWhenUnselected;
	designMetadata.SearchTerms.Capacity = 4;
	designMetadata.SearchTerms.Add("Header");
	designMetadata.SearchTerms.Add("Paragraph");
	designMetadata.SearchTerms.Add("Content");
	designMetadata.SearchTerms.Add("Words");
	designMetadata.ControlName = SR.Title;
	designMetadata.PreserveHorizontalResizePointsWhenSmall = true;
	designMetadata.HasHorizontalAutoSize = true;
	designMetadata.HasVerticalAutoSize = true;
	designMetadata.TextProperty = Label.TextProperty;
	designMetadata.ImageResource = "IOSTitleImage";
	designMetadata.HideEnableDisableAllIteractionsAction = true;
	designMetadata.AllowsUnderline = true;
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
    /// Represents a Title.
    /// </summary>
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Title : Infragistics.Prototypes.IOS.Model.Title
    {
        /// <summary>
        /// The DataType metadata object that corresponds to this class.
        /// </summary>
        public static readonly DataType DataTypeInstance;

        /// <summary>
        /// A static constructor for Title.
        /// </summary>
        static Title()
        {
            	DataTypeInstance = new DataType(
		"Infragistics.Prototypes.IOS.Model.IOS7", 
		"Title", 
		DataTypeKind.CompositeType, 
		typeof(Title), 
		typeof(Infragistics.Prototypes.IOS.Model.Title), 
		null, 
		(t) => { return new Title(); }, 
		null, 
		null);
	

	DataTypeInstance.SetMetadataCapacity(1);

	var designMetadata = new ControlDesignMetadata();
	designMetadata.Width = double.NaN;
	designMetadata.Height = double.NaN;
	designMetadata.Index = 9;
	designMetadata.Category = ControlCategory.Inputs;
	designMetadata.LoadDefault = Infragistics.Prototypes.IOS.Model.Title.LoadDefault;
	designMetadata.RemoveWhenUnselected = Label.RemoveWhenUnselected;
	designMetadata.SearchTerms.Capacity = 4;
	designMetadata.SearchTerms.Add("Header");
	designMetadata.SearchTerms.Add("Paragraph");
	designMetadata.SearchTerms.Add("Content");
	designMetadata.SearchTerms.Add("Words");
	designMetadata.ControlName = SR.Title;
	designMetadata.PreserveHorizontalResizePointsWhenSmall = true;
	designMetadata.HasHorizontalAutoSize = true;
	designMetadata.HasVerticalAutoSize = true;
	designMetadata.TextProperty = Label.TextProperty;
	designMetadata.ImageResource = "IOSTitleImage";
	designMetadata.HideEnableDisableAllIteractionsAction = true;
	designMetadata.AllowsUnderline = true;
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
