using System;

namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// Base for shading objects.
	/// </summary>
	internal abstract class Shading : Object
	{
		/// <summary>
		///     Create an generic shading.
		/// </summary>
		protected Shading()
		{
		}
	}
}
