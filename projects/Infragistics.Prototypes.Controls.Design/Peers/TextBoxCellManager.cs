/*
 * Treats the whole text box as one cell, so it always reports a current cell and accepts any
 * position. GetCurrentCell builds a cell whose owner and cell visual are both the text box. Its
 * editor is a TextFieldEditor bound to TextProperty, which writes each typed value back into the
 * WPF text box. AcceptsReturn and OverflowsHeight are write-only settings copied into each editor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model.Views.Controls;
using TextBox = Infragistics.Prototypes.Model.Views.Controls.TextBox;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    public class TextBoxCellManager : CellManagerBase<TextBox, object>
    {
        /// <summary>
        /// Both flags are read when the editor factory runs, not when the cell is created.
        /// </summary>
        private bool _acceptsReturn;
        private bool _overflowsHeight;


        public TextBoxCellManager(TextBox control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }

        public override bool HasCurrentCell
        {
            get { return true; }
        }

        public override bool HideCellBorders
        {
            get { return true; }
        }

        public bool AcceptsReturn
        {
            set { _acceptsReturn = value; }
        }

        public bool OverflowsHeight
        {
            set
            {
                _overflowsHeight = value;
            }
        }

        public override bool MoveToPosition(System.Windows.Point point, Action<string, Action> doTx)
        {
            // Any point is accepted, since there is only one cell to move to.
            return true;
        }

        public override UIElement GetSingleTextElement()
        {
            return Helper.ToVisual(Control);
        }

        public override ICell GetCurrentCell()
        {
            System.Windows.Controls.TextBox textBox = null;

            // The WPF text box is resolved on the first update and reused for later updates from
            // this cell.
            Action<string> doUpdate =
                (t) =>
                    {
                        if (textBox == null)
                        {
                            textBox = (System.Windows.Controls.TextBox)Helper.ToVisual(Control);
                        }

                        textBox.Text = t;
                    };

            // Resolves the visual afresh on each call. It serves as both the owner and the cell,
            // so the cell spans the whole box.
            Func<System.Windows.Controls.TextBox> getTextBox = () => (System.Windows.Controls.TextBox)Helper.ToVisual(Control);
            return new Cell(getTextBox,
                            getTextBox,
                            () => new TextFieldEditor(Control, TextBox.TextProperty, () => new TextBoxElement(getTextBox(), null), Helper.ToVisual(Control), doUpdate)
                                  {
                                          // Because these are read inside the factory lambda,
                                          // setting AcceptsReturn after GetCurrentCell but before
                                          // the editor is built still takes effect.
                                          AcceptsReturn = _acceptsReturn,
                                          OverflowsHeight = _overflowsHeight
                                  });
        }

        protected override void OnStateRestored(object oldState)
        {
        }
    }
}
