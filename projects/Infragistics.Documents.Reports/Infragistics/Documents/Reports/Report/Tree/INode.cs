/*
 * Declares a tree node with a read-only Caption, Indent and Interval spacing values, Lines
 * settings, and child nodes added through AddNode.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Tree
{
	public interface INode
	{
		ICaption Caption { get; }
		float Indent { get; set; }
		float Interval { get; set; }
		bool KeepSolid { get; set; }
		Lines Lines { get; set; }
		object Parent { get; }
		INode AddNode();
		void InitializeParent(object parent);
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
