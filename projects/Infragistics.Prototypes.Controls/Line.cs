namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Represents a single line custom control based on polyline.
    /// Backgound and Border are not applicable to this control
    /// </summary>
    public class Line : Polyline
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Line" /> class. 
        /// </summary>
        public Line()
        {
            // Makes the control use the default style keyed to this type rather than Polyline's.
            this.DefaultStyleKey = typeof(Line);
        }
    }
}
