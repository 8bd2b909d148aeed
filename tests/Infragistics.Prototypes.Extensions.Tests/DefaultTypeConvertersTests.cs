/*
 * Checks that DefaultTypeConverters.TryParse turns negative text into double, float, decimal and
 * sbyte values under the invariant culture.
 */
using System.Globalization;
using Xunit;

namespace Infragistics.Prototypes.Extensions.Tests
{
    public class DefaultTypeConvertersTests
    {
        [Fact]
        public void NegativeFractionalTextParsesAsFloatingAndDecimalValues()
        {
            // The result arrives boxed, so each expected literal must have the exact type (1.5f,
            // 1.5m, sbyte); a boxed double never equals a boxed float.
            object value;

            Assert.True(DefaultTypeConverters.TryParse(typeof(double), "-1.5", CultureInfo.InvariantCulture, out value));
            Assert.Equal(-1.5, value);
            Assert.True(DefaultTypeConverters.TryParse(typeof(float), "-1.5", CultureInfo.InvariantCulture, out value));
            Assert.Equal(-1.5f, value);
            Assert.True(DefaultTypeConverters.TryParse(typeof(decimal), "-1.5", CultureInfo.InvariantCulture, out value));
            Assert.Equal(-1.5m, value);
            Assert.True(DefaultTypeConverters.TryParse(typeof(sbyte), "-5", CultureInfo.InvariantCulture, out value));
            Assert.Equal((sbyte)-5, value);
        }
    }
}
