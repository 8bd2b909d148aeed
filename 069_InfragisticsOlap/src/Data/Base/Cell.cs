using Infragistics.Olap.Data;

namespace Infragistics.Olap.Data.Base
{
	/// <summary>
	/// A data cell in a cube.
	/// </summary>
	public class Cell : ICell
	{
		private string _formattedValue;

		#region Constructor

		/// <summary>
		/// Creates a new instance of a cell object.
		/// </summary>
		public Cell(object value, string formattedValue )
		{
			this.Value = value;
			_formattedValue = formattedValue;
		}

		/// <summary>
		/// Creates a new instance of a cell object.
		/// </summary>
		public Cell(object value, string formattedValue, string displayFormat)
		{
			this.Value = value;
			this.DisplayFormat = displayFormat;

			_formattedValue = formattedValue;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets an empty <see cref="ICell"/> -- a cell that contains an empty string .
		/// </summary>
		public static ICell Empty
		{
			get
			{
				return Cell.empty;
			}
		}

		/// <summary>
		/// Returns the calculated value of the cell.
		/// </summary>
		public object Value { get; private set; }




		/// <summary>
		/// Returns a string representation of the Value.
		/// </summary>
		/// <remarks>
		/// FormattedValue will attempt to provide a user defined string representation
		/// of the Value object based on potential <see cref="ICell.DisplayFormat"/> value.  
		/// </remarks>
		public string FormattedValue
		{
			get
			{
				// Formatting happens once and is cached; a null formatted value passed in means
				// "compute on first read".
				if (_formattedValue == null)
				{
					// DisplayFormat is a composite format string with Value as argument 0, e.g.
					// "{0:N2}" with 1234.5 gives "1,234.50"; a format that is not valid throws
					// FormatException here.
					if (!string.IsNullOrEmpty(this.DisplayFormat))
					{
						_formattedValue = string.Format(this.DisplayFormat, Value);
					}
					else if (this.Value != null)
					{
						// With no format and a null Value nothing is cached, so the getter returns
						// null and tries again on each read.
						_formattedValue = this.Value.ToString();
					}
				}

				return _formattedValue;
			}
		}

		/// <summary>
		/// Returns the display format, if any that should be used when rendering the <see cref="Value"/>
		/// </summary>
		public string DisplayFormat { get; private set; }

		#endregion //Properties

		#region Public Methods

		///<summary>
		/// Sets properties on <see cref="Cell"/>.
		///</summary>
		///<param name="value"> Value of the cell.</param>
		/// <param name="formattedValue"> Text to display in the cell. </param>
		/// <param name="displayFormat"> The format to display the cell in. </param>
		public void SetValue(object value, string formattedValue, string displayFormat)
		{
			this.Value = value;
			this.DisplayFormat = displayFormat;
			// Passing null for formattedValue clears the cache, so the next read recomputes it
			// from the new value and format.
			_formattedValue = formattedValue;
		}
		#endregion //Public Methods

		#region Private Members

		/// <summary>
		/// One shared instance; SetValue on it would change Cell.Empty for every user.
		/// </summary>
		private static ICell empty = new Cell(string.Empty,string.Empty);

		#endregion //Private Members
	}
}
