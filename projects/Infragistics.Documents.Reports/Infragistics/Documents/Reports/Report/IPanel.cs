using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report
{
	/// <summary>
	/// An element host that places its children by attached properties (Left, Top, Angle).
	/// </summary>
	internal interface IPanel
	{
		Dictionary<Element, PropertyCollection> AttachedProperties { get; }
	}
}
