namespace Infragistics.Reports.Expressions
{
	#region Using directives.


	#endregion // Using directives.

	#region Literal<T> class

	/// <summary>
	/// Defines the base functionality of a literal in the expression tree.
	/// </summary>
	/// <typeparam name="T">The type of the <see cref="Value"/> of the literal.</typeparam>
	internal abstract class Literal<T> : Expression
	{
		#region Methods

		#region Internal

		#region ToString

		/// <summary>
		/// Returns a string value representing <see cref="Value"/>.
		/// </summary>
		public override string ToString()
		{

			// For a reference-type T, Value must be assigned before this is called; a null Value
			// throws here rather than giving an empty string.
			return this.Value.ToString();
		}
		#endregion //ToString

		#endregion //Internal

		#endregion //Methods

		#region Properties

		#region Internal

		#region ContainsAggregates
		/// <summary>
		/// Returns <b>false</b>, because a literal is always a constant value.
		/// </summary>
		internal override bool ContainsAggregates
		{
			get { return false; }
		}
		#endregion //ContainsAggregates

		#region Value
		/// <summary>
		/// Returns or sets the value of the literal.
		/// </summary>
		internal T Value 
		{ 
			get;
			set;
		}
		#endregion //Value

		#region Token
		/// <summary>
		/// Returns or sets the <see cref="Token"/> that created this literal.
		/// </summary>
		internal Token Token
		{
			// Nothing here assigns or checks Token, so it stays null until set and is not kept in
			// step with Value.
			get;
			set;
		}
		#endregion //Token

		#endregion //Internal

		#endregion //Properties
	}

	#endregion //Literal<T> class
}
