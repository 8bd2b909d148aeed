/*
 * Internal attribute in System.Reflection with two settable flags, Exclude and ApplyToMembers, and
 * no behavior of its own.
 */
using System;

namespace System.Reflection
{
    internal class ObfuscationAttribute: Attribute
    {
        public bool Exclude { get; set; }
        
        public bool ApplyToMembers { get; set; }

        public ObfuscationAttribute()
        {
        }
    }
}
