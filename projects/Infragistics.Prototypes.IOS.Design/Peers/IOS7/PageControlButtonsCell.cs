using System;
using System.Windows;
using Infragistics.Prototypes.Controls.Design;

namespace Infragistics.Prototypes.IOS.Design.Peers.IOS7
{
    public class PageControlButtonsCell : Cell
    {
        public PageControlButtonsCell(Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder, Thickness padding)
            : base(getOwnerControl, getCell, editorBuilder, padding)
        {
            
        }

        /// <summary>
        /// Always reports the background editor type, whatever the base Cell would report.
        /// </summary>
        public override EditorType EditorType
        {
            get
            {
                return EditorType.Background;
            }
        }
    }
}
