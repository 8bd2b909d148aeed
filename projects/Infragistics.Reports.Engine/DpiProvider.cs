namespace Infragistics.Reports.Engine
{
    /// <summary>
    /// The resolution of the system the report is processed for (96 dots per inch unless the settings say otherwise).
    /// </summary>
    internal sealed class DpiProvider
    {
        private static readonly DpiProvider _instance = new DpiProvider();

        private DpiProvider()
        {
            this.SystemDpi = 96;
        }

        public static DpiProvider Instance
        {
            get { return _instance; }
        }

        public double SystemDpi { get; set; }
    }
}
