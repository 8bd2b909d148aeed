/*
 * Code-behind whose only work is loading its markup through InitializeComponent in the
 * constructor. It adds no members of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public partial class ViewDesignerToolboxContentWithoutScreenParts : UserControl
    {
        public ViewDesignerToolboxContentWithoutScreenParts()
        {
            InitializeComponent();
        }
    }
}
