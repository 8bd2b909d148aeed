/*
 * Holds the four border widths of an edge as Measures. It is built from a text of one, two or four
 * measures and written back as four comma-separated measures.
 */
namespace Infragistics.Reports
{
    using System;
    using System.Linq;

    /// <summary>
    /// The four side widths of a border, each a <see cref="Measure"/>.
    /// </summary>
    public struct Thickness
    {
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Reports", "Thickness", Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(Thickness), typeof(System.ValueType), null, t => new Thickness(), null, new TextDataSerializer());

        public Thickness(Measure left, Measure top, Measure right, Measure bottom)
            : this()
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }

        /// <summary>
        /// Parses one measure for all sides, two (horizontal, vertical) or four (left, top, right, bottom), separated by commas or spaces.
        /// </summary>
        public Thickness(string text)
            : this()
        {
            DataContract.NotNull(text, "text");
            // Commas and spaces both separate, and repeated separators make no empty parts, so two
            // measures separated by ", " give two parts. Each part goes through Measure's parser,
            // which can throw.
            Measure[] parts = text.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(p => new Measure(p)).ToArray();
            switch (parts.Length)
            {
                case 1: this.Left = this.Top = this.Right = this.Bottom = parts[0]; break;
                // With two values, the first sets left and right and the second sets top and
                // bottom.
                case 2: this.Left = this.Right = parts[0]; this.Top = this.Bottom = parts[1]; break;
                case 4: this.Left = parts[0]; this.Top = parts[1]; this.Right = parts[2]; this.Bottom = parts[3]; break;
                // An empty text, three parts or more than four parts throw FormatException with
                // the text as the message.
                default: throw new FormatException(text);
            }
        }

        public Measure Left { get; set; }

        public Measure Top { get; set; }

        public Measure Right { get; set; }

        public Measure Bottom { get; set; }

        public override string ToString()
        {
            // Always writes four parts, which the string constructor reads back through its
            // four-part case. Measure writes with the invariant culture, so no decimal comma can
            // split a value.
            return string.Join(",", this.Left, this.Top, this.Right, this.Bottom);
        }
    }
}
