using Infragistics.Documents.Reports.Graphics;
using Xunit;

public class TextureBrushTests
{
    // A texture scaled by 2 and placed at (10, 20) starts its tiles at (10, 20): the scale applies
    // to the image, not to its position.
    [Fact]
    public void ScaledTextureStartsAtItsBounds()
    {
        TextureBrush brush = new TextureBrush(new Image(1, 1), 0, 2, 2);
        Matrix transform = ((TextureDirectBrush)brush.SetBounds(10, 20, 100, 100)).Transform;
        Assert.Equal(new[] { 2f, 2f, 10f, 20f }, new[] { transform.M11, transform.M22, transform.OffsetX, transform.OffsetY });
    }
}
