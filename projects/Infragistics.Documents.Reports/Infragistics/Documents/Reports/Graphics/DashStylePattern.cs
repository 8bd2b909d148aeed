// Make sure the file is only compiled once (affects .NET classes previously defined by Infragistics)
#if SILVERLIGHT_5 || SILVERLIGHT_4 || SILVERLIGHT_2_0 || SILVERLIGHT_STANDALONE
namespace Infragistics.Documents.Reports.Graphics
{
    internal static class DashStylePattern
    {
        /// <summary>
        /// Solid pattern: []
        /// </summary>
        public static float[] Solid = new float[0];

        /// <summary>
        /// Dash pattern: [-----  -----  ----- ...]
        /// </summary>
        public static float[] Dash = new float[2] { 10.0f, 4.0f };

        /// <summary>
        /// DashDot pattern: [-----  -  -----  -  ----- ...]
        /// </summary>
        public static float[] DashDot = new float[4] { 10.0f, 4.0f, 1.0f, 4.0f };

        /// <summary>
        /// DashDotDot pattern: [-----  -  -  -----  -  -  ----- ...]
        /// </summary>
        public static float[] DashDotDot = new float[6] { 10.0f, 4.0f, 1.0f, 2.0f, 1.0f, 4.0f };

        /// <summary>
        /// Dot pattern: [-  -  -  -  -  -  -  -  -  -  -  -  -...]
        /// </summary>
        public static float[] Dot = new float[2] { 1.0f, 2.0f };
    }
}
#endif
