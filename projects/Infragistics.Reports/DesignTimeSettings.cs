namespace Infragistics.Reports
{
    /// <summary>
    /// The settings of the surface a report was designed on: its width sets the width of the report body.
    /// </summary>
    public class DesignTimeSettings
    {
        public Measure DesignSurfaceWidth { get; set; }
    }
}
