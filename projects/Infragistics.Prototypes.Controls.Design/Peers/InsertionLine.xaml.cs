/*
 * Code-behind for an insertion line user control whose visuals come from markup; the constructor
 * does nothing but load them.
 */
namespace Infragistics.Prototypes.Controls.Design.Peers
{
    using Infragistics.Prototypes.Controls.Design.Editors;
    using Infragistics.Prototypes.Model.Views.Controls;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;

    public partial class InsertionLine : UserControl
    {
        public InsertionLine()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
