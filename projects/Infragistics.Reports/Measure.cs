/*
 * Represents a length as a value and a unit. It is parsed from text, converted through pixels and
 * compared by its length in pixels.
 */
namespace Infragistics.Reports
{
    using System;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// A length with its unit, such as "2.5cm" or "12pt".
    /// </summary>
    public struct Measure : IEquatable<Measure>
    {
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Reports", "Measure", Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(Measure), typeof(System.ValueType), null, t => new Measure(), null, new TextDataSerializer());

        public Measure(double value, Unit unit)
            : this()
        {
            this.Value = value;
            this.Unit = unit;
        }

        /// <summary>
        /// Parses a number followed by an optional unit suffix (pixels when none is given).
        /// </summary>
        public Measure(string text)
            : this()
        {
            DataContract.NotNull(text, "text");
            // Surrounding whitespace is removed first, so the suffix test sees the unit at the
            // very end.
            text = text.Trim();
            this.Unit = Unit.Pixels;
            // The first unit, in enum order, whose string value ends the text sets Unit. With no
            // match, Unit stays Pixels and the whole text is parsed.
            foreach (Unit unit in Enum.GetValues(typeof(Unit)).Cast<Unit>())
            {
                if (text.EndsWith(unit.GetStringValue(), StringComparison.OrdinalIgnoreCase))
                {
                    this.Unit = unit;
                    // The last two characters are removed, so only the number reaches
                    // double.Parse.
                    text = text.Substring(0, text.Length - 2);
                    break;
                }
            }
            // With the invariant culture, a point is the decimal separator, and unparseable text
            // throws FormatException.
            this.Value = double.Parse(text, CultureInfo.InvariantCulture);
        }

        public double Value { get; private set; }

        public Unit Unit { get; private set; }

        public double InPixels
        {
            // Every other conversion goes through this pixel value.
            get { return this.Value * this.Unit.PixelsPerUnit(); }
        }

        public double InPoints
        {
            // There are 72 points to 96 pixels, so 96 px gives 72 pt.
            get { return this.InPixels * 72 / 96; }
        }

        public double InTwips
        {
            // There are 15 twips to a pixel, so 96 px gives 1440 twips.
            get { return this.InPixels * 15; }
        }

        public Measure ConvertTo(Unit unit)
        {
            // Keeps the length and changes the unit, dividing the pixel length by the target
            // unit's pixels per unit.
            return new Measure(this.InPixels / unit.PixelsPerUnit(), unit);
        }

        public bool Equals(Measure other)
        {
            // Units play no part: two measures with the same pixel length are equal, and
            // GetHashCode uses that same value so the two stay consistent.
            return this.InPixels.Equals(other.InPixels);
        }

        public override bool Equals(object obj)
        {
            return obj is Measure && this.Equals((Measure)obj);
        }

        public override int GetHashCode()
        {
            return this.InPixels.GetHashCode();
        }

        public override string ToString()
        {
            // Written with the invariant culture and the unit's string value, the same form the
            // string constructor reads.
            return this.Value.ToString(CultureInfo.InvariantCulture) + this.Unit.GetStringValue();
        }
    }
}
