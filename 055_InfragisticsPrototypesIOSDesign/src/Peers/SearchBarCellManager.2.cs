using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.IOS.Design.Controls;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Interactions.Events;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.IOS.Design.Controls;
using Infragistics.Prototypes.IOS.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    /// <summary>
    /// Provides a cell manager for a SearchBar.
    /// </summary>
    public class SearchBarCellManager : CellManagerBase<SearchBar, object>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchBarCellManager"/> class.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="helper">The helper.</param>
        /// <param name="factory">The factory.</param>
        public SearchBarCellManager(SearchBar control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }

        #endregion // Constructor

        #region Properties

        #region Public

        #region HasCurrentCell

        /// <summary>
        /// Determines whether the associated control content can be edited.
        /// </summary>
        public override bool HasCurrentCell
        {
            get
            {
                return true;
            }
        }

        #endregion HasCurrentCell

        #region HideCellBorders

        /// <summary>
        /// Determines whether cell borders of the childs of this cell manager are left visible.
        /// </summary>
        public override bool HideCellBorders
        {
            get
            {
                return true;
            }
        }

        #endregion HideCellBorders

        #endregion Public

        #endregion

        #region Methods

        #region Public

        #region MoveToPosition

        /// <summary>
        /// Receives the position of a mouse down for the given control and should determine if the current
        /// state is different and should move between the child elements.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="doTx">A delegate used to execute a command in a new undo transaction. Parameters are the transaction name and a delegate that executes the command</param>
        /// <returns>
        /// True if moves to different child state. False otherwise.
        /// </returns>
        public override bool MoveToPosition(Point point, Action<string, Action> doTx)
        {
            // Always true, so every mouse down is treated as a move into this control's single
            // cell.
            return true;
        }

        #endregion // MoveToPosition

        #endregion // Public

        #region Protected

        #region GetSingleTextElement

        /// <summary>
        /// If the Content is a string the content would be on the associated text block frame.
        /// </summary>
        public override System.Windows.UIElement GetSingleTextElement()
        {
            return this.GetActiveTextBlock();
        }

        #endregion GetSingleTextElement

        #endregion Protected

        #region Private

        #region GetActiveTextBlock

        /// <summary>
        /// Gets the SearchBox's textblock.
        /// </summary>
        public TextBlock GetActiveTextBlock()
        {
            // The cast throws if the helper maps this model to anything other than a SearchBox
            // visual.
            SearchBox searchBox = (SearchBox)this.Helper.ToVisual(this.Control);
            // The watermark block is the element that is shown and edited in place, so it stands
            // in as the cell's text element.
            return searchBox.WatermarkTextBlock;
        }

        #endregion GetActiveTextBlock

        #region GetCurrentCell

        /// <summary>
        /// Gets the associated cell object which would control the editing.
        /// </summary>
        public override ICell GetCurrentCell()
        {
            SearchBox visualSearchBox = null;

            // The visual is looked up on the first update only and then reused, so later
            // keystrokes skip the lookup on the helper.
            Action<string> updateVisual = (t) => {
                if (visualSearchBox == null)
                    visualSearchBox = (SearchBox)this.Helper.ToVisual(this.Control);

                visualSearchBox.Text = t;
            };

            // The cell has zero padding and edits the model's TextProperty, writing each change
            // into the visual's Text through updateVisual.
            return new global::Infragistics.Prototypes.Controls.Design.Cell(
                () => (System.Windows.FrameworkElement)this.Helper.ToVisual(this.Control),
                this.GetActiveTextBlock,
                () => new TextPropertyEditor(this.Control, Infragistics.Prototypes.Model.Views.Controls.TextBox.TextProperty, () => new TextBlockElement(this.GetActiveTextBlock()), this.Helper.ToVisual(this.Control), updateVisual, new Point()),
                new Thickness());
        }

        #endregion GetCurrentCell

        #region PerformClick

        /// <summary>
        /// Receives the position of a mouse down for the given control and determines what background should receive a click.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="alreadyActivated">if set to <c>true</c> this cell is already activated.</param>
        /// <param name="doTx">A delegate used to execute a command in a new undo transaction. Parameters are the transaction name and a delegate that executes the command</param>
        /// <param name="activateManager">if set to <c>true</c> [activate manager].</param>
        /// <returns>
        /// True if a child element was found for the given position
        /// </returns>
        public override bool PerformClick(Point point, bool alreadyActivated, Action<string, Action> doTx, out bool activateManager)
        {
            activateManager = false;

            // A first click only selects the control; parts react only once the cell is already
            // active.
            if (!alreadyActivated)
                return false;

            UIElement ownerControl = this.Helper.ToVisual(this.Control);

            // Hit-test results are walked until the control's own root visual is reached; reaching
            // the root first means the click landed on the control body and not on one of its
            // parts.
            foreach (UIElement element in this.Helper.VisualHitTest(point))
            {
                if (element == ownerControl)
                {
                    return false;
                }

                var controlPart = element as FrameworkElement;

                // Only a part named "Close" counts as the clear button; a click on any other part
                // passes through and the method returns false.
                if (controlPart != null && controlPart.Name == "Close")
                {
                    // Clearing goes through doTx so it becomes one undoable step that sets the
                    // model text to an empty string, and the visual follows from the model.
                    doTx(SR.ClickSearchBarCloseButton, () => ((Infragistics.Prototypes.Model.Views.Controls.TextBox)this.Control).Text = string.Empty);
                    return true;
                }
            }

            return false;
        }

        #endregion PerformClick

        #region OnStateRestored

        /// <summary>
        /// Called when the state is restored.
        /// </summary>
        /// <param name="oldState">The old state.</param>
        protected override void OnStateRestored(object oldState)
        {
        }

        #endregion OnStateRestored

        #endregion // Private

        #endregion // Methods
    }
}
