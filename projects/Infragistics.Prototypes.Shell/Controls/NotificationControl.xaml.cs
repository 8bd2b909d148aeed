/*
 * Code-behind for a notification user control that only loads its XAML content through
 * InitializeComponent.
 */
#region Using directives

using System.Windows;
using System.Windows.Controls;

#endregion

namespace Infragistics.Prototypes.Shell.Controls
{
  public partial class NotificationControl : UserControl
  {
    #region Constructors

    public NotificationControl()
    {
      InitializeComponent();
    }

    #endregion
  }
}
