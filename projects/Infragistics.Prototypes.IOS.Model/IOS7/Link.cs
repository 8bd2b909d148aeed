namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	using System;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;
	
	#region Link
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Link : Infragistics.Prototypes.IOS.Model.Link
	{
		/// <summary>
		/// <para>Data type for the <see cref="Link"/> class</para>
		/// </summary>
		public static readonly Infragistics.Models.Data.DataType DataTypeInstance = 
			new Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model.IOS7", "Link", Infragistics.Models.Data.DataTypeKind.Class, typeof(Infragistics.Prototypes.IOS.Model.IOS7.Link), typeof(Infragistics.Prototypes.IOS.Model.Link), null, delegate(Infragistics.Models.Data.DataType t) {return new Infragistics.Prototypes.IOS.Model.IOS7.Link();}, null, null);
		
		static Link()
		{
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata metadata = 
				new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
			metadata.Width = double.NaN;
			metadata.Height = double.NaN;
			metadata.Index = 11;
			metadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Common;
			metadata.LoadDefault = Infragistics.Prototypes.IOS.Model.Link.LoadDefault;
			metadata.RemoveWhenUnselected = Infragistics.Prototypes.Model.Views.Controls.Label.RemoveWhenUnselected;
			metadata.SearchTerms.Capacity = 4;
			metadata.SearchTerms.Add("Link");
			metadata.SearchTerms.Add("Paragraph");
			metadata.SearchTerms.Add("Content");
			metadata.SearchTerms.Add("Words");
			metadata.ControlName = SR.Link;
			metadata.PreserveHorizontalResizePointsWhenSmall = true;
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
			return Infragistics.Prototypes.Model.Views.Controls.FontStyle.Normal;
		}
		
		protected override System.Windows.Media.Color GetDefaultForeground()
		{
			return System.Windows.Media.Color.FromArgb((byte)255, (byte)88, (byte)85, (byte)85);
		}
		
		/// <summary>
		/// <para>This method gets the type of this instance, which is <see cref="Link"/>.</para>
		/// </summary>
		/// <returns>
		/// <para>A <see cref="DataType"/> object for this instance.</para>
		/// </returns>
		public override Infragistics.Models.Data.DataType GetDataType()
		{
			return Infragistics.Prototypes.IOS.Model.IOS7.Link.DataTypeInstance;
		}
	}
	#endregion //Link
}
