using System.Globalization;
using Infragistics;
using Xunit;

namespace InfragisticsSL5.Controls.Editors.Tests
{
    public class InsertModeTests
    {
        [Fact]
        public void ARefusedKeyLeavesTheValueAsItWas()
        {
            var mask = new MEMaskManager("###", CultureInfo.InvariantCulture, true);
            var text = MaskedText.Apply(mask, "12");

            // The letter typed before the digits is refused; the digit typed after them then joins them.
            Assert.Equal(0, MaskedText.Type(mask, text, 0, 'x'));
            MaskedText.Type(mask, text, 2, '3');

            Assert.Equal("123", MaskedText.Present(mask));
        }
    }
}
