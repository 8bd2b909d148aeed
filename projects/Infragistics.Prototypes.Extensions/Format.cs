namespace Infragistics.Prototypes.Extensions
{
	/// <summary>
	/// An Expr based MarkupExtension for concatenating an arbitrary number of
	/// objects into a string.  Supported binary operation.
	/// </summary>
	public class Format : Expr
	{
		/// <summary>
		/// Constructor that sets Op to Format.
		/// </summary>
		public Format()
		{
			// The element name alone selects the operation, so markup need not set Op.
			Op = OperationKind.Format;
		}
	}
} // Infragistics.Prototypes.Extensions
