/*
 * Checks that a delete at position 3 of the "###" mask, its end, returns position 3 and leaves the
 * presented text empty.
 */
using System.Globalization;
using Infragistics;
using Xunit;

namespace InfragisticsSL5.Controls.Editors.Tests
{
    public class NumericMaskTests
    {
        [Fact]
        public void DeleteAtTheEndOfAMaskWithoutAPointDoesNothing()
        {
            var mask = new NEMaskManager("###", CultureInfo.InvariantCulture, false);

            Assert.Equal(3, mask.Delete(3));
            Assert.Equal("", MaskedText.Present(mask));
        }
    }
}
