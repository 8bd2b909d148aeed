namespace Infragistics.Prototypes.Model.Views.Controls.Bootstrap
{
	/// <summary>
	/// The screen widths a bootstrap layout adapts to; the short names are the bootstrap class prefixes.
	/// </summary>
	public enum BootstrapFormFactor
	{
		/// <summary>No form factor, e.g. for content outside a scrollable container.</summary>
		None = -1,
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
