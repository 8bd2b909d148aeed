/*
 * Declares an empty, sealed marker attribute that only methods may carry.
 */
using System;

namespace Infragistics.Prototypes.Model.Views.Data {
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class AsyncInvokeAttribute : Attribute {
	}
}
