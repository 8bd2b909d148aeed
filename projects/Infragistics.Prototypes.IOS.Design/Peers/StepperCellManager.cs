using System;
using System.Windows.Controls;
using System.Windows;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Controls.Design;
using System.Windows.Media.Effects;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Services;
using System.Windows.Controls.Primitives;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    /// <summary>
    /// Provides a cell manager for a Stepper.
    /// </summary>
    public class StepperCellManager : CellManagerBase<Stepper, object>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StepperCellManager"/> class.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="helper">The helper.</param>
        /// <param name="factory">The factory.</param>
        public StepperCellManager(Stepper control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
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
            // Always true, so any mouse down is treated as entering the single cell.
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
            UIElement element = this.Helper.ToVisual(this.Control);
            // This returns the first TextBlock found under the visual, which need not be the block
            // that GetActiveTextBlock returns.
            return FindInVisualTree<TextBlock>(element);
        }

        #endregion GetSingleTextElement

        #endregion Protected

        #region Private

        #region GetActiveTextBlock

        /// <summary>
        /// Gets the stepper's textblock.
        /// </summary>
        public TextBlock GetActiveTextBlock()
        {
            Controls.Stepper stepper = (Controls.Stepper)this.Helper.ToVisual(this.Control);
            return stepper.TextBlock;
        }
        #endregion GetActiveTextBlock

        #region GetCurrentCell

        /// <summary>
        /// Gets the associated cell object which would control the editing.
        /// </summary>
        public override ICell GetCurrentCell()
        {
            // The visual is looked up again on each update rather than cached, so a rebuilt visual
            // is always used.
            Action<int> updateVisual = (t) => {
                Controls.Stepper stepper = (Controls.Stepper)this.Helper.ToVisual(this.Control);
                stepper.Value = t;
            };

            // The integer editor binds to Stepper.ValueProperty and edits through the stepper's
            // own text block.
            return new global::Infragistics.Prototypes.Controls.Design.Cell(
                () => (System.Windows.FrameworkElement)this.Helper.ToVisual(this.Control),
                this.GetActiveTextBlock,
                () => new IntegerPropertyEditor(this.Control, Stepper.ValueProperty, () => new TextBlockElement(this.GetActiveTextBlock()), this.Helper.ToVisual(this.Control), updateVisual, new Point()),
                new Thickness());
        }

        #endregion // GetCurrentCell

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

            // Clicks on the buttons count only while the cell is already active; otherwise the
            // click just selects the control.
            if (!alreadyActivated)
                return false;

            Controls.Stepper stepper = (Controls.Stepper)this.Helper.ToVisual(this.Control);

            foreach (UIElement element in this.Helper.VisualHitTest(point))
            {
                // Reaching the stepper root before a button means the click fell outside both
                // buttons.
                if (element == stepper)
                {
                    return false;
                }

                // Any RepeatButton ends the search and returns true, even one that matches neither
                // stepper button, in which case no transaction runs.
                if (element is RepeatButton)
                {
                    // Each step is its own undo transaction named "Change stepper", so undo
                    // reverts one step at a time.
                    if (element == stepper.DecreaseControl)
                        doTx("Change stepper", stepper.Decrease);

                    else if (element == stepper.IncreaseControl)
                        doTx("Change stepper", stepper.Increase);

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
        #endregion // OnStateRestored

        #endregion // Private

        #endregion // Methods
    }
}
