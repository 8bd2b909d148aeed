namespace Infragistics.Reports.Engine
{
    using System;

    /// <summary>
    /// Runs the measuring of processed items on the thread where the engine's text measurer can work. The engine's
    /// measurer measures with font metrics of its own and works on any thread, so the measuring runs at once.
    /// </summary>
    internal static class MeasuringThread
    {
        public static void BeginInvoke(Action measure)
        {
            measure();
        }
    }
}
