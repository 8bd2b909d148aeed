namespace Infragistics.Prototypes.Model.Views.Controls.Bootstrap
{
	/// <summary>
	/// Whether a bootstrap element shows at a form factor; Default takes the visibility of the smaller one.
	/// </summary>
	public enum BootstrapVisibility
	{
		Default,
		Visible,
		Hidden,
		Undefined = Default,
		Visibile = Visible
	}
}
