/*
 * Base class for hyperlink actions; Type tells which subclass an instance is.
 */
using System;


namespace Infragistics.Documents.Reports.XPS
{
    internal abstract class Action
    {
        public abstract ActionType Type { get; }
    }
}
