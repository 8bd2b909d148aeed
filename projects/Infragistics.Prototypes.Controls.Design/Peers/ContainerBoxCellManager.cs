using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	/// <summary>
	/// Provides information about and functions for accessing and interacting with the cells
	/// in an <see cref="ContainerBox" />.
	/// </summary>
	public class ContainerBoxCellManager : CellManagerBase<ContainerBox, object>
	{
		/// <summary>
		/// Shows the empty-container hint while this manager is active.
		/// </summary>
		private EmptyContainerInvitationManager _emptyContainerInvitationManager;

		/// <summary>
		/// Initializes a new instance of the <see cref="ContainerBoxCellManager"/> class.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="helper">The <see cref="IDesignManagerHelper"/>
		/// used to track which cells in the grid are selected.</param>
		/// <param name="factory">The <see cref="IControlDesignPeerFactory" />
		/// to use when it is necessary to create a new nested <see cref="IControlDesignPeer" />.</param>
		public ContainerBoxCellManager(ContainerBox control, IDesignManagerHelper helper, IControlDesignPeerFactory factory, EmptyContainerInvitationManager emptyContainerInvitationManager)
			: base(control, helper, factory)
		{
			_emptyContainerInvitationManager = emptyContainerInvitationManager;
		}

		/// <summary>
		/// Gets a value indicating whether this instance has a current cell.
		/// </summary>
		/// <value><c>true</c> if this instance has a current cell; otherwise, <c>false</c>.</value>
		public override bool HasCurrentCell
		{
			// There is never a current cell here. Callers must check this first, because
			// GetCurrentCell throws.
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether to hide cell borders so they can track the design
		/// surface selection instead.
		/// </summary>
		public override bool HideCellBorders
		{
			get { return true; }
		}

		/// <summary>
		/// To be overridden to implement activation logic.
		/// </summary>
		public override void Activate()
		{
			base.Activate();

			// Each scroll is written to the model as its own named transaction, one for horizontal
			// and one for vertical offsets.
			Action<DataObject, double> setSelectedCellHorizontalScroll =
				(obj, scroll) =>
				Helper.ExecuteTransaction("Scroll Horizontally",
				                          () => Viewbox.SetHorizontalOffset(obj, scroll));
			Action<DataObject, double> setSelectedCellVerticalScroll =
				(obj, scroll) =>
				Helper.ExecuteTransaction("Scroll Vertically",
				                          () => Viewbox.SetVerticalOffset(obj, scroll));

			// Scrollbars come from the first ScrollableContainer in the box's visual tree. Without
			// one, these selectors throw on null.
			Helper.ActivateScrollbars(Control
			                            , element => GetScrollableContainer(element).HorizontalScrollBar
			                            , element => GetScrollableContainer(element).VerticalScrollBar
			                            , setSelectedCellHorizontalScroll
			                            , setSelectedCellVerticalScroll
			                            , true, false); // scroll parts shown; the setters above make their own transactions
            
            // The hint gets both the model and its visual, after the scrollbars are set up.
            // Deactivate turns it off again.
            _emptyContainerInvitationManager.Activate(Control, Helper.ToVisual(Control));
		}

		/// <summary>
		/// To be overridden to implement deactivation logic.
		/// </summary>
		public override void Deactivate()
		{
			base.Deactivate();

			_emptyContainerInvitationManager.Deactivate();
		}

        /// <summary>
        /// To be overridden to implement click/release moving logic.
        /// </summary>
        /// <param name="point">Where to attempt to move to the next cell (in the control coordinate system.</param>
        /// <param name="doTx">Delegate to execute actions within a transaction.</param>
        /// <returns>
        /// Always <c>false</c>; moving to the next cell is not supported.
        /// </returns>
        public override bool MoveToPosition(Point point, Action<string, Action> doTx)
		{
			// Clicking never moves between cells in a container box.
			return false;
		}

		/// <summary>
		/// Gets the cell that currently has the input focus.
		/// </summary>
		/// <returns>The <see cref="ICell"/> that has the input focus.</returns>
		public override ICell GetCurrentCell()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Deserializes the old state back into the <see cref="CellManagerBase{T,TCell}.Control"/>.
		/// </summary>
		/// <param name="oldState">The old state.</param>
		protected override void OnStateRestored(object oldState)
		{
		}

		private ScrollableContainer GetScrollableContainer(FrameworkElement containerBoxVisual)
		{
			return containerBoxVisual.FindVisualChildByType<ScrollableContainer>();
		}
	}
}
