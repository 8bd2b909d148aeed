namespace Infragistics.Reports.Engine
{
    /// <summary>
    /// Measures the height that a text takes in a given font and width.
    /// </summary>
    internal interface ITextMeasurer : IEngineService
    {
        double GetHeight(string text, string fontFamily, double fontSizeInPoints, bool bold, bool italic, double availableWidthInPixels, bool wrap);
    }
}
