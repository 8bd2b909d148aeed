using System;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// Marks the CLR property that gives access to a <see cref="DataProperty"/> of a generated model type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public sealed class DataPropertyMetadataAttribute : Attribute
	{
	}
}
