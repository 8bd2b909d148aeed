namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// What an editor operation produced (the pasted control, the added element).
	/// </summary>
	public interface IOperationResult
	{
		object Value { get; }
	}
}
