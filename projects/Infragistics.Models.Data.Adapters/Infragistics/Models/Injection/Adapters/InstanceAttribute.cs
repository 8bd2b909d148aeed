/*
 * Marker attribute for classes that carries no data.
 */
using System;

namespace Infragistics.Models.Injection.Adapters
{
    [AttributeUsage(AttributeTargets.Class)]
    public class InstanceAttribute: Attribute
    {
        public InstanceAttribute()
        {
        }
    }
}
