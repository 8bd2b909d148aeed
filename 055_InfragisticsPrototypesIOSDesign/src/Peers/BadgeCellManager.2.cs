/*
 * Lets a badge's text be edited in place on the design surface. GetCurrentCell builds one Cell
 * whose owner is the control's visual and whose cell element comes from the inherited
 * GetTextBlock. Its editor is a TextPropertyEditor bound to Button.TextProperty, which also pushes
 * each new value into the badge through updateVisual.
 */
using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.IOS.Design.Controls;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class BadgeCellManager : ButtonCellManager
    {
        public BadgeCellManager(Button control, IDesignManagerHelper helper, IControlDesignPeerFactory factory) : base(control, helper, factory)
        { }

        public override ICell GetCurrentCell()
        {
            // The Badge visual is looked up on the first text update and then kept in the closure,
            // so later updates reuse it. The cast throws if the control's visual is not a Badge.
            Badge counter = null;
            Action<string> updateVisual = delegate(String t)
            {
                if (Object.ReferenceEquals(counter, null))
                    counter = (Badge)Helper.ToVisual(Control);

                counter.Content = t;
            };

            return new Cell(

                getOwnerControl: () => (FrameworkElement)Helper.ToVisual(Control),

                getCell: GetTextBlock,

                editorBuilder: () => new TextPropertyEditor(Control, Button.TextProperty, () => new TextBlockElement(this.GetTextBlock()), Helper.ToVisual(Control), updateVisual, positionFix: new Point()),

                padding: default(Thickness)
            );
        }
    }
}
