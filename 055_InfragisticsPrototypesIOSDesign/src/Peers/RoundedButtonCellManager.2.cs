/*
 * Gives rounded buttons a text cell whose editor is a RoundedButtonEditor bound to the model
 * Button's TextProperty. It reuses ButtonCellManager's constructor, GetTextBlock and
 * AcceptsReturn, and only replaces how the current cell is built.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.IOS.Design.Editors;
using Point = System.Windows.Point;
using Infragistics.Prototypes.Controls.Design.Peers;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class RoundedButtonCellManager : ButtonCellManager
    {
        public RoundedButtonCellManager(Prototypes.Model.Views.Controls.Button control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }

        public override ICell GetCurrentCell()
        {
            // Filled on the first text update and reused afterwards; the cast requires the model's
            // visual to be a platform Button.
            System.Windows.Controls.Button button = null;
            Action<string> updateVisual = t =>
            {
                if (button == null)
                {
                    button = (System.Windows.Controls.Button)this.Helper.ToVisual(this.Control);
                }

                button.Content = t;
            };

            // AcceptsReturn is copied from this manager onto each new editor, so the editor
            // follows the manager's setting as it stood when the editor was created.
            return new Prototypes.Controls.Design.Cell(() => (FrameworkElement)this.Helper.ToVisual(this.Control),
                this.GetTextBlock, () => new RoundedButtonEditor(this.Control, Prototypes.Model.Views.Controls.Button.TextProperty, () => new Prototypes.Controls.Design.Editors.TextBlockElement(this.GetTextBlock()), this.Helper.ToVisual(this.Control), updateVisual)
                                                                            { AcceptsReturn = this.AcceptsReturn }); 
        }
    }
}
