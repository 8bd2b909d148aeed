/*
 * Three interaction-copy levels: None, Navigations and All, valued 0 to 2.
 */
namespace Infragistics.Prototypes.Model.Views
{
	public enum CopyInteractions
	{
		None = 0,
		Navigations = 1,
		All = 2
	}
}
