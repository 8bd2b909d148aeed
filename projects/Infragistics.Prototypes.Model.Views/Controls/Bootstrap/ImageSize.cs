namespace Infragistics.Prototypes.Model.Views.Controls.Bootstrap
{
	/// <summary>
	/// How a background image fills its element.
	/// </summary>
	public enum ImageSize
	{
		SizeToImage,
		Uniform,
		UniformToFill,
		// the later names the designer offers
		StretchToFill = UniformToFill,
		Stretch = Uniform
	}
}
