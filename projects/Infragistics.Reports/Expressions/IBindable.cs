namespace Infragistics.Reports.Expressions
{
    using System.Collections.Generic;

    /// <summary>
    /// An item whose properties are set by bindings.
    /// </summary>
    public interface IBindable
    {
        IEnumerable<Binding> Bindings { get; }
    }
}
