/*
 * A Cell for page-control buttons that differs from Cell only by reporting EditorType.Background.
 * All four constructor arguments pass straight through to the base, so the owner, cell element,
 * editor factory and padding behave exactly as in Cell.
 */
using System;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.Peers.IOS7
{
    public class PageControlButtonsCell : Cell
    {
        #region Constructor

        public PageControlButtonsCell(Func<System.Windows.FrameworkElement> getOwnerControl, Func<System.Windows.FrameworkElement> getCell, 
            Func<IInlineEditor> editorBuilder, System.Windows.Thickness padding) 
            : base(getOwnerControl, getCell, editorBuilder, padding)
        {
        }

        #endregion

        #region Properties

        public override EditorType EditorType
        {
            get { return EditorType.Background; }
        }

        #endregion
    }
}
