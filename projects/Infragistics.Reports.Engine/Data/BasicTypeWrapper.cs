/*
 * Holds one value of any type in a settable Data property.
 */
using System;

namespace Infragistics.Reports.Engine.Data
{
    internal class BasicTypeWrapper
    {
        public Object Data
        { get; set; }
    }
}
