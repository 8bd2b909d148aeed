using System;
using Infragistics.Documents.Reports.Report;
using Xunit;

public class ContentAlignmentTests
{
    // The shared Left instance refuses a change, so it stays left for every other user.
    [Fact]
    public void SharedLeftAlignmentCannotBeChanged()
    {
        Assert.Throws<InvalidOperationException>(() => ContentAlignment.Left.Horizontal = Alignment.Right);
        Assert.Equal(Alignment.Left, ContentAlignment.Left.Horizontal);
    }
}
