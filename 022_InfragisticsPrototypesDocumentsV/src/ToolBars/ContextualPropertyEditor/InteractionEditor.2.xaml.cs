/*
 * Code-behind for the interaction editor user control; the constructor only loads the content
 * defined in markup through InitializeComponent, and no further logic lives here.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>
    /// Interaction logic for InteractionEditor.xaml
    /// </summary>
    public partial class InteractionEditor : UserControl
    {
        public InteractionEditor()
        {
            InitializeComponent();
        }
    }
}
