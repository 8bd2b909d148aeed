namespace Infragistics.Reports.Engine
{
    using System.Collections.Generic;

    /// <summary>
    /// Where a data cursor stands: the path of groups from the root down to the current one.
    /// </summary>
    internal interface IDataCursorLocation
    {
        IEnumerable<IGroupItem> Path { get; }
    }
}
