namespace Infragistics.Prototypes.Model.Views.Operations
{
	/// <summary>
	/// Names each operation kind; the members match the Visit overloads in IOperationVisitor.
	/// </summary>
	public enum OperationType
	{
		Add,
		Remove,
		Set,
		Move,
		Resize,
		Invoke,
		Delete,
		Invalidate,
		TargetKeyFrame
	}
}
