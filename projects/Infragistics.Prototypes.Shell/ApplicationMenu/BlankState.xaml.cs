using System.Windows.Controls;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
  /// <summary>
  /// Usercontrol that displays GlobalFolder BlankState info
  /// </summary>
  public partial class BlankState
  {
    public BlankState()
    {
      // Only loads the markup; the control has no behaviour of its own.
      InitializeComponent();
    }
  }
}
