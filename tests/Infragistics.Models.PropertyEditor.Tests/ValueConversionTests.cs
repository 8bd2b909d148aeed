/*
 * Checks MetadataService.Convert between text and numbers or enums, in both directions.
 */
using System;
using Xunit;

namespace Infragistics.Models.PropertyEditor.Tests
{
    // The conversions the property editor makes between an editor's value and the property's type.
    public class ValueConversionTests
    {
        [Fact]
        public void EditedTextBecomesNumberAndBack()
        {
            var service = new MetadataService();

            Assert.Equal(42, service.Convert("42", typeof(int)));
            Assert.Equal((short)-7, service.Convert("-7", typeof(short)));
            // Text that is not a whole number gives null instead of a truncated 3.
            Assert.Null(service.Convert("3.5", typeof(int)));
            Assert.Equal("42", service.Convert(42, typeof(string)));
        }

        [Fact]
        public void EditedTextBecomesEnumAndBack()
        {
            var service = new MetadataService();

            // Enum names are matched without regard to case, and an enum converts back to its
            // exact name.
            Assert.Equal(DayOfWeek.Friday, service.Convert("friday", typeof(DayOfWeek)));
            Assert.Equal("Monday", service.Convert(DayOfWeek.Monday, typeof(string)));
        }
    }
}
