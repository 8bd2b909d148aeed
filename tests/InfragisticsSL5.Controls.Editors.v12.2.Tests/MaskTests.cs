using Infragistics;
using Xunit;

namespace InfragisticsSL5.Controls.Editors.Tests
{
    public class MaskTests
    {
        // XamMaskedEditor is a WPF TextBox, which Mono can't load: the keys go through 041's engine as the editor hands them on.
        [Fact]
        public void TimeMaskTakesDigitsAndRefusesALetter()
        {
            var mask = MaskedText.Create("##:##");
            var text = MaskedText.Apply(mask, "");
            var caret = 0;
            foreach (var key in "12x34")
            {
                caret = MaskedText.Type(mask, text, caret, key);
                text = MaskedText.Present(mask);
            }

            Assert.Equal("12:34", text);
            Assert.Equal(5, caret);
        }
    }
}
