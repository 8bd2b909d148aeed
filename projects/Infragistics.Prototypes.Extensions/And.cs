namespace Infragistics.Prototypes.Extensions
{
	/// <summary>
	/// Logical AND operation, where both operands must evaluate to true.
	/// </summary>
	public class And : Expr
	{
		/// <summary>
		/// Constructor that sets Op to And.
		/// </summary>
		public And()
		{
			// The element name alone selects the operation, so markup need not set Op.
			Op = OperationKind.And;
		}
	}
} // Infragistics.Prototypes.Extensions
