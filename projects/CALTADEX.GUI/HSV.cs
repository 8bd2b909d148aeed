/*
 * Immutable hue, saturation and value triple: the constructor stores the three numbers as given
 * and the read-only properties return them, with no range checking, clamping or conversion.
 */
namespace CALTADEX.GUI
{
    /// <summary>
    /// Represents an HSV color
    /// </summary>
    internal struct HSV
    {
        private readonly double m_hue;
        private readonly double m_saturation;
        private readonly double m_value;

        public HSV(double hue, double saturation, double value)
        {
            m_hue = hue;
            m_saturation = saturation;
            m_value = value;
        }

        public double Hue
        {
            get { return m_hue; }
        }

        public double Saturation
        {
            get { return m_saturation; }
        }

        public double Value
        {
            get { return m_value; }
        }
    }
}
