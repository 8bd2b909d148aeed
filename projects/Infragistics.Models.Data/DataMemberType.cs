/*
 * Enumerates four member kinds: property, event, action and bindings.
 */
using System;
using System.CodeDom.Compiler;


namespace Infragistics.Models.Data
{
	public enum DataMemberType
	{
		Property,
		Event,
		Action,
		Bindings
	}
    
}
