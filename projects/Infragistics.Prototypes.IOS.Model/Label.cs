namespace Infragistics.Prototypes.IOS.Model
{
	using System;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;
	
	#region Label
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Label : Infragistics.Prototypes.Model.Views.Controls.Label
	{
		/// <summary>
		/// <para>Data type for the <see cref="Label"/> class</para>
		/// </summary>
		public static readonly Infragistics.Models.Data.DataType DataTypeInstance = 
			new Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model", "Label", Infragistics.Models.Data.DataTypeKind.Class, typeof(Infragistics.Prototypes.IOS.Model.Label), typeof(Infragistics.Prototypes.Model.Views.Controls.Label), null, delegate(Infragistics.Models.Data.DataType t) {return new Infragistics.Prototypes.IOS.Model.Label();}, null, null);
		
		static Label()
		{
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata metadata = 
				new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
			metadata.Width = double.NaN;
			metadata.Height = double.NaN;
			metadata.Index = 10;
			metadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Common;
			metadata.LoadDefault = LoadDefault;
			metadata.RemoveWhenUnselected = Infragistics.Prototypes.Model.Views.Controls.Label.RemoveWhenUnselected;
			metadata.SearchTerms.Capacity = 5;
			metadata.SearchTerms.Add("Label");
			metadata.SearchTerms.Add("Text");
			metadata.SearchTerms.Add("Paragraph");
			metadata.SearchTerms.Add("Content");
			metadata.SearchTerms.Add("Words");
			metadata.PreserveHorizontalResizePointsWhenSmall = true;
			metadata.ControlName = SR.Label;
			metadata.HasHorizontalAutoSize = true;
			metadata.HasVerticalAutoSize = true;
			metadata.TextProperty = Infragistics.Prototypes.Model.Views.Controls.Label.TextProperty;
			metadata.ImageResource = "IOSLabelImage";
			Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
		}
		
		public override Boolean HasDefaultText 
		{
			get
			{
				return (this.Text == IOS.Model.SR.LabelDefaultText);
			}
		}
		
		protected override double GetDefaultFontSize()
		{
			return 14.0;
		}
		
		protected override System.Windows.Media.Color GetDefaultForeground()
		{
			return System.Windows.Media.Color.FromArgb((byte)255, (byte)88, (byte)85, (byte)85);
		}
		
		/// <summary>
		/// <para>This method gets the type of this instance, which is <see cref="Label"/>.</para>
		/// </summary>
		/// <returns>
		/// <para>A <see cref="DataType"/> object for this instance.</para>
		/// </returns>
		public override Infragistics.Models.Data.DataType GetDataType()
		{
			return Infragistics.Prototypes.IOS.Model.Label.DataTypeInstance;
		}
		/// <summary>
		/// Load Defaults for Label
		/// </summary>
		protected static void LoadDefault(
			Infragistics.Models.Data.DataObject obj)
		{
			Infragistics.Prototypes.IOS.Model.Label iosLabel = 
				(Infragistics.Prototypes.IOS.Model.Label)obj;
			if (string.IsNullOrEmpty(iosLabel.Text))
			{
				iosLabel.Text = IOS.Model.SR.LabelDefaultText;
				iosLabel.FontFamily = ThemeDefaultValues.FontFamily;
			}
		}
	}
	#endregion //Label
}
