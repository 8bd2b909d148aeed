/*
 * Cell manager for a Button shown as a Badge, with one cell that edits the Button's Text. The
 * cell's visual is the text block from GetTextBlock, and the editor takes its text style from that
 * block. Typed text is pushed into the Badge's Content through updateVisual.
 */
using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.IOS.Design.Controls;
using Button = Infragistics.Prototypes.Model.Views.Controls.Button;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class BadgeCellManager:ButtonCellManager
    {
        #region Constructor
        public BadgeCellManager(Button control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }
        #endregion // Constructor

        #region Methods
        public override ICell GetCurrentCell()
        {
            Badge counter = null;
            // The Badge visual is looked up on the first call and reused after that.
            Action<string> updateVisual = c =>
            {
                if (counter == null)
                    counter = (Badge)Helper.ToVisual(Control);

                counter.Content = c;
            };
            Func<FrameworkElement> getOwnerControl = () => (FrameworkElement)Helper.ToVisual(Control);
            // A new editor is built each time the cell asks for one.
            Func<IInlineEditor> getEditor = () => new TextPropertyEditor(Control, Button.TextProperty, () => new TextBlockElement(GetTextBlock()), Helper.ToVisual(Control), updateVisual);

            return new Cell(getOwnerControl, GetTextBlock, getEditor, new Thickness());
        }

        private FrameworkElement GetOwnerControl()
        {
            return (FrameworkElement)Helper.ToVisual(Control);
        }
        #endregion // Methods
    }
}
