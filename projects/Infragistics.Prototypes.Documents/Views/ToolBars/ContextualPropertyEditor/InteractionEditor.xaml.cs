/*
 * Code-behind for the interaction editor control; its constructor only loads the XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public partial class InteractionEditor : UserControl
    {
        public InteractionEditor()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
