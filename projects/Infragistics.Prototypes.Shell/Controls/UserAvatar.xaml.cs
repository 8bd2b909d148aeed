/*
 * Code-behind for the user avatar control; it only loads its XAML layout.
 */
using System.Windows.Controls;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.Controls
{
  public partial class UserAvatar : UserControl
  {
    public UserAvatar()
    {
      InitializeComponent();
    }
  }
}
