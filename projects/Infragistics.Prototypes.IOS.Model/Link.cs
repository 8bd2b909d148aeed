namespace Infragistics.Prototypes.IOS.Model
{
	using System;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;
	
	#region Link
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Link : Infragistics.Prototypes.Model.Views.Controls.Label
	{
		/// <summary>
		/// <para>Data type for the <see cref="Link"/> class</para>
		/// </summary>
		public static readonly Infragistics.Models.Data.DataType DataTypeInstance = 
			new Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model", "Link", Infragistics.Models.Data.DataTypeKind.Class, typeof(Infragistics.Prototypes.IOS.Model.Link), typeof(Infragistics.Prototypes.Model.Views.Controls.Label), null, delegate(Infragistics.Models.Data.DataType t) {return new Infragistics.Prototypes.IOS.Model.Link();}, null, null);
		
		static Link()
		{
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata metadata = 
				new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
			metadata.Width = double.NaN;
			metadata.Height = double.NaN;
			metadata.Index = 11;
			metadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Common;
			metadata.LoadDefault = LoadDefault;
			metadata.RemoveWhenUnselected = Infragistics.Prototypes.Model.Views.Controls.Label.RemoveWhenUnselected;
			metadata.SearchTerms.Capacity = 4;
			metadata.SearchTerms.Add("Link");
			metadata.SearchTerms.Add("Paragraph");
			metadata.SearchTerms.Add("Content");
			metadata.SearchTerms.Add("Words");
			metadata.PreserveHorizontalResizePointsWhenSmall = true;
			metadata.ControlName = SR.Link;
			metadata.HasHorizontalAutoSize = true;
			metadata.HasVerticalAutoSize = true;
			metadata.TextProperty = Infragistics.Prototypes.Model.Views.Controls.Label.TextProperty;
			metadata.ImageResource = "IOSLinkImage";
			Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
		}
		
		public override Boolean HasDefaultText 
		{
			get
			{
				return (this.Text == IOS.Model.SR.LinkDefaultText);
			}
		}
		
		protected override Infragistics.Prototypes.Model.Views.Controls.FontStyle GetDefaultFontStyle()
		{
			return Infragistics.Prototypes.Model.Views.Controls.FontStyle.Normal | Infragistics.Prototypes.Model.Views.Controls.FontStyle.Underlined;
		}
		
		protected override System.Windows.Media.Color GetDefaultForeground()
		{
			return System.Windows.Media.Color.FromArgb((byte)255, (byte)76, (byte)86, (byte)108);
		}
		
		protected override double GetDefaultFontSize()
		{
			return 13.0;
		}
		
		/// <summary>
		/// <para>This method gets the type of this instance, which is <see cref="Link"/>.</para>
		/// </summary>
		/// <returns>
		/// <para>A <see cref="DataType"/> object for this instance.</para>
		/// </returns>
		public override Infragistics.Models.Data.DataType GetDataType()
		{
			return Infragistics.Prototypes.IOS.Model.Link.DataTypeInstance;
		}
		/// <summary>
		/// Load Defaults for Link
		/// </summary>
		protected static void LoadDefault(
			Infragistics.Models.Data.DataObject obj)
		{
			Infragistics.Prototypes.IOS.Model.Link iosLabel = 
				(Infragistics.Prototypes.IOS.Model.Link)obj;
			if (string.IsNullOrEmpty(iosLabel.Text))
			{
				iosLabel.Text = IOS.Model.SR.LinkDefaultText;
				iosLabel.FontFamily = ThemeDefaultValues.FontFamily;
			}
		}
	}
	#endregion //Link
}
