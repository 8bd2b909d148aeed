namespace Infragistics.Prototypes.Extensions
{
	/// <summary>
	/// An Expr based MarkupExtension for comparing whether two objects have the same
	/// value or not.  Supported binary operation.
	/// </summary>
	public class Equal : Expr
	{
		/// <summary>
		/// Constructor that sets Op to Equal.
		/// </summary>
		public Equal()
		{	
			// The element name alone selects the operation, so markup need not set Op.
			Op = OperationKind.Equal;
		}
	}
} // Infragistics.Prototypes.Extensions
