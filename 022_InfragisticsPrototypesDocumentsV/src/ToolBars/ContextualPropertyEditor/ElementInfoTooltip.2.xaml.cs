/*
 * Code-behind for a user control whose constructor only loads its markup-defined content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>
    /// Interaction logic for ElementInfoTooltip.xaml
    /// </summary>
    public partial class ElementInfoTooltip : UserControl
    {
        public ElementInfoTooltip()
        {
            InitializeComponent();
        }
    }
}
