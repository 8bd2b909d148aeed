/*
 * Design peer for a control that holds children, reporting snapping and drag-out options and
 * taking part in drag and drop through CanDrop, DragOver, DraggingOver, Drop, DragOut and Insert.
 */
using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Design
{
	public interface IContainerManager : IDesignPeer
	{
		IContainer Container { get; }
		bool EnableSnapping { get; }
		bool DragOutEnabledOnClickDrag { get; }
		bool DragEnabledForImmediateChildren { get; }
		bool ShouldDragOut(Rect itemsBounds);
		bool CanDrop(IEnumerable<DataObject> items);
		IEnumerable<DataObject> Drop(IEnumerable<DataObject> items, Point mousePosition);
		bool DragOver(IEnumerable<DataObject> items, Point mousePosition);
		void DraggingOver(Point mousePosition);
		void DragOut();
		/// <summary>
		/// The index is nullable, so a caller can insert without giving a position.
		/// </summary>
		IEnumerable<DataObject> Insert(DataObject element, IContainer defaultContainer, bool translate, int? index);
	}
}
