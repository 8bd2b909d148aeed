namespace Infragistics.Reports
{
    using System;

    /// <summary>
    /// The version of the report definition format that this library reads and writes (the Version attribute of a
    /// definition's Report element).
    /// </summary>
    public static class ReportVersion
    {
        public static readonly Version CurrentVersion = new Version(1, 0);
    }
}
