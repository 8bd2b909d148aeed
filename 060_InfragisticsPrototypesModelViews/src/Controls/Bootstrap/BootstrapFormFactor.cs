namespace Infragistics.Prototypes.Model.Views.Controls.Bootstrap
{
	/// <summary>
	/// The screen widths a bootstrap layout adapts to; the short names are the bootstrap class prefixes.
	/// </summary>
	public enum BootstrapFormFactor
	{
		ExtraSmall,
		Small,
		Medium,
		Large,
		Xs = ExtraSmall,
		Sm = Small,
		Md = Medium,
		Lg = Large,
		Tiny = ExtraSmall,
		XS = ExtraSmall, SM = Small, MD = Medium, LG = Large
	}
}
