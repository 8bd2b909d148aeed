/*
 * Declares a marker attribute with no members that can be applied once to a property or field.
 */
using System;

namespace CALTADEX.Data;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
public class SerializeTypeInfo : Attribute
{
}
