using System;

namespace Infragistics.Prototypes.Extensions
{
	/// <summary>
	/// An Expr based MarkupExtension for fetching a static resource.  Supported unary operation.
	/// </summary>
	public class Static : Expr
	{
		/// <summary>
		/// The key for the resource.
		/// </summary>
		public object Key { get; set; }

		/// <summary>
		/// Contructor that sets Op to FindResource.
		/// </summary>
		public Static()
		{
			// The Key property stands in for a separate operand, so markup can name the resource
			// directly.
			Op = OperationKind.FindResource;
		}

		/// <summary>
		/// Overriden method in MarkupExtension to fetch the value as an object 
		/// instance.  This method populates the operand list first with the resource key.
		/// </summary>
        /// <param name="serviceProvider">XAML Service provider</param>
		/// <returns>Static resource object instance.</returns>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// The key must be in Operands before the base class evaluates FindResource.
			Operands.Add(Key);
			return base.ProvideValue(serviceProvider);
		}
	}
} // Infragistics.Prototypes.Extensions
