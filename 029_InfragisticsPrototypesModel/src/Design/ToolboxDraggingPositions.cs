/*
 * Lists the two positions, centre and centre-bottom, for toolbox dragging.
 */
using Infragistics.Prototypes.Model.Expressions;

namespace Infragistics.Prototypes.Model.Design
{
	public enum ToolboxDraggingPositions
	{
		Center,
		CenterBottom  
	}
}
