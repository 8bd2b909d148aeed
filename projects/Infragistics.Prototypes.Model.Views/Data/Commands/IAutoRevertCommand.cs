namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
	/// <summary>
	/// Marks a revert command that the runtime runs by itself when the state it reverts ends.
	/// </summary>
	public interface IAutoRevertCommand
	{
	}
}
