/*
 * Converts Thickness values to and from comma-separated text in the invariant culture. Output is a
 * single number when all four sides are equal, otherwise Left, Top, Right, Bottom.
 */
using System;
using System.Globalization;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
    public class ThicknessDataType : global::Infragistics.Models.Data.DataPrimitiveType<Thickness>
    {
        #region Fields

        public static readonly ThicknessDataType Instance = new ThicknessDataType();
        public static readonly Thickness Default = new Thickness(0, 0, 0, 0);

        #endregion

        #region Constructors

        public ThicknessDataType()
        {
        }

        /// <summary>
        /// Passes a caller-chosen default value to the base type; the parameterless constructor
        /// leaves the base default in place.
        /// </summary>
        public ThicknessDataType(Thickness defaultValue)
            : base(defaultValue)
        {
        }

        #endregion

        #region Methods



        protected override Thickness ValueFromString(string str)
        {
            var split = str.Split(',');

            // One part, such as "2.5", applies to all four sides. Otherwise the first four parts
            // are read in order and any further parts are ignored, while two or three parts throw
            // on the missing index.
            if (split.Length == 1)
            {
                var value = double.Parse(split[0], CultureInfo.InvariantCulture);
                return new Thickness(value, value, value, value);
            }
            return new Thickness(double.Parse(split[0], CultureInfo.InvariantCulture),
                                   double.Parse(split[1], CultureInfo.InvariantCulture),
                                   double.Parse(split[2], CultureInfo.InvariantCulture),
                                   double.Parse(split[3], CultureInfo.InvariantCulture));
        }

        protected override string ValueToString(Thickness value)
        {
            if (value.Left == value.Top && value.Left == value.Right && value.Left == value.Bottom)
                return value.Left.ToString(CultureInfo.InvariantCulture);

            return string.Join(",", value.Left.ToString(CultureInfo.InvariantCulture),
                                    value.Top.ToString(CultureInfo.InvariantCulture),
                                    value.Right.ToString(CultureInfo.InvariantCulture),
                                    value.Bottom.ToString(CultureInfo.InvariantCulture));
        }

        #endregion
    }
}
