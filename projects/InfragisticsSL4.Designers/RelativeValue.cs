/*
 * An immutable pair of a number and the Position it is measured against, both fixed at
 * construction.
 */
namespace Infragistics.Designers
{
	public class RelativeValue
	{
		private readonly Position _position;
		private readonly double _value;

		public RelativeValue(double value, Position position)
		{
			this._value = value;
			this._position = position;
		}

		public Position Position
		{
			get
			{
				return _position;
			}
		}

		public double Value
		{
			get
			{
				return _value;
			}
		}
	}
}
