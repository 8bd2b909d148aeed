namespace Infragistics.Controls.Reports
{
    using System;

    /// <summary>
    /// Provides data for the end of the loading of the report parameters: whether the report has parameters to ask for.
    /// </summary>
    public class ParametersEventArgs : EventArgs
    {
        public ParametersEventArgs(bool reportContainsParameters)
        {
            this.ReportContainsParameters = reportContainsParameters;
        }

        public bool ReportContainsParameters { get; private set; }
    }
}
