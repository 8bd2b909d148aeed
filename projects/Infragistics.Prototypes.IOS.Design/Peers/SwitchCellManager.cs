using System;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Controls.Design;
using System.Diagnostics;
using Infragistics.Prototypes.IOS.Model;
using Switch = Infragistics.Prototypes.IOS.Model.Switch;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    /// <summary>
    /// Provides a cell manager for a Switch.
    /// </summary>
    public class SwitchCellManager : CellManagerBase<Switch, object>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SwitchCellManager"/> class.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="helper">The helper.</param>
        /// <param name="factory">The factory.</param>
        public SwitchCellManager(Switch control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }

        #endregion // Constructor

        #region Properties

        #region Public

        #region EnableTexts

        /// <summary>
        /// Determines whether texts will become editable.
        /// </summary>
        public bool EnableTexts { get; set; }

        #endregion EnableTexts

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
        /// Gets the switch's textblock.
        /// </summary>
        public TextBlock GetActiveTextBlock()
        {
            // The cast throws if the visual is not a Controls.Switch.
            Controls.Switch @switch = (Controls.Switch)this.Helper.ToVisual(this.Control);

            // The visible label depends on the model's On state, so the edited block changes when
            // the switch is toggled.
            if (!this.Control.On)
                return @switch.OffTextBlock;

            else
                return @switch.OnTextBlock;
        }

        #endregion GetActiveTextBlock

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

            // An inactive cell ignores part clicks so that the first click only selects.
            if (!alreadyActivated)
                return false;

            Controls.Switch @switch = ((Controls.Switch)this.Helper.ToVisual(this.Control));

            foreach (UIElement element in this.Helper.VisualHitTest(point))
            {
                // Reaching the switch root first means nothing clickable was hit.
                if (element == @switch)
                {
                    return false;
                }

                // Only a hit on the thumb toggles the switch; other parts of the switch fall
                // through and the method returns false.
                if (element == @switch.Thumb)
                {
                    // The toggle reads On inside the transaction, so redo flips from the state
                    // current at that moment.
                    doTx("Change switch", () => this.Control.On = !this.Control.On);

                    return true;
                }
            }

            return false;
        }

        #endregion PerformClick

        #region GetCurrentCell

        /// <summary>
        /// Gets the associated cell object which would control the editing.
        /// </summary>
        public override ICell GetCurrentCell()
        {
            Action<string> updateVisual = (t) => {
                Controls.Switch @switch = (Controls.Switch)this.Helper.ToVisual(this.Control);

                // Text goes into the label for the current state, so the model property and the
                // visual side stay paired.
                if (this.Control.On)
                    @switch.CheckedText = t;

                else
                    @switch.UncheckedText = t;
            };

            return new SwitchCell(
                () => (System.Windows.FrameworkElement)this.Helper.ToVisual(this.Control),
                this.GetActiveTextBlock,
                () => new TextPropertyEditor(this.Control, this.Control.On ? Switch.OnTextProperty : Switch.OffTextProperty, () => new TextBlockElement(this.GetActiveTextBlock()), this.Helper.ToVisual(this.Control), updateVisual, new Point()),
                new Thickness(),
                this.EnableTexts);
        }

        /// <summary>
        /// Represents a custom cell for Switch cell manager
        /// </summary>
        private class SwitchCell : global::Infragistics.Prototypes.Controls.Design.Cell
        {
            /// <summary>
            /// Holds a reference to _enableEditing
            /// </summary>
            readonly bool _enableEditing;

            /// <summary>
            /// Initializes a new instance of the <see cref="SwitchCell"/> class
            /// </summary>
            /// <param name="getOwnerControl">Returns the owner control</param>
            /// <param name="getCell">Returns the cell</param>
            /// <param name="editorBuilder">Returns the editor builder</param>
            /// <param name="padding">Specifies the padding</param>
            /// <param name="enableEditing">Specifies whether editing is enabled</param>
            public SwitchCell(
                Func<System.Windows.FrameworkElement> getOwnerControl,
                Func<System.Windows.FrameworkElement> getCell,
                Func<IInlineEditor> editorBuilder,
                Thickness padding,
                bool enableEditing)
                : base(getOwnerControl, getCell, editorBuilder, padding)
            {
                _enableEditing = enableEditing;
            }

            /// <summary>
            /// Returns the EditorType
            /// </summary>
            public override EditorType EditorType
            {
                // Inline editing is turned on or off per instance, from the flag given at
                // construction.
                get { return _enableEditing ? EditorType.Inline : EditorType.None; }
            }
        }

        #endregion GetCurrentCell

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
