/*
 * Three reload levels, None, KeyFrame and All, valued 0 to 2.
 */
namespace Infragistics.Prototypes.Model.Views.Interactions
{
	public enum ReloadOption
	{
		None = 0,
		KeyFrame = 1,
		All = 2
	}
}
