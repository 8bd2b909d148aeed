/*
 * Root container used while editing inside one group. It hands the group and the double-click and
 * Escape end-edit task types to the base. On each resume and suspend it tells the grouping
 * services that editing through this container starts or stops. Only elements whose nearest Group
 * ancestor is this group are selectable, while right-click selection accepts any element.
 */
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	public class GroupEditorRootContainer : RootContainer
	{
		#region Fields

		private readonly ViewDesignerServices _services;
		private readonly Group _group;

		#endregion

		public GroupEditorRootContainer(Group group, ViewDesignerServices services)
			: base(group, typeof (DoubleClickEndGroupEditAdornerTask), typeof(EscEndGroupEditAdornerTask))
		{
			_services = services;
			_group = group;
		}

		public Group Group
		{
			get { return _group; }
		}

		public override void Resume(ViewDesignerServices services, bool isUndoRedo)
		{
			base.Resume(services, isUndoRedo);
			_services.GroupingServices.EnterEdit(this);
		}

		public override void Suspend(ViewDesignerServices services, bool isUndoRedo)
		{
			base.Suspend(services, isUndoRedo);
			_services.GroupingServices.ExitEdit(this);
		}

		public override void Dispose(ViewDesignerServices services, bool isUndoRedo)
		{
			base.Dispose(services, isUndoRedo);

			// Empty-group deletion is skipped during undo/redo and once the passed services are
			// disposed.
			if (!isUndoRedo && !services.IsDisposed)
			{
				_services.GroupingServices.DeleteIfEmpty(_group);
			}
		}

		public override bool IsSelectable(ViewElement element)
		{
			return element.GetFirstAncestor<Group>(false) == _group;
		}

		public override bool IsRightClickSelectable(ViewElement element)
		{
			return true;
		}
	}
}
