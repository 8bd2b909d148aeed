/*
 * Round-trips a PageSize with fractional width and height through its type converter's string form
 * and checks that both values come back unrounded.
 */
using System.ComponentModel;
using Infragistics.Documents.Reports.Report;
using Xunit;

public class PageSizeTests
{
    [Fact]
    public void FractionalSizeReadsBackFromItsText()
    {
        TypeConverter converter = TypeDescriptor.GetConverter(typeof(PageSize));
        PageSize size = (PageSize)converter.ConvertFromString(converter.ConvertToString(new PageSize(612.5f, 792.25f)));
        Assert.Equal(612.5f, size.Width);
        Assert.Equal(792.25f, size.Height);
    }
}
