using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Shell.Controls
{
  public partial class NotificationDialog : ExtendedChildWindow
  {
    /// <summary>
    /// Whether an instance of the dialog is currently open.
    /// </summary>
    private static bool _IsInstanceOpen;

    /// <summary>
    /// Initializes a new instance of the <see cref="NotificationDialog"/> class.
    /// </summary>
    public NotificationDialog()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Shows the specified dialog.
    /// </summary>
    public void ShowDialog(bool forced = false)
    {
      // The open flag is static and shared by all instances, so while any dialog is open this call
      // does nothing unless forced is true.
      if (_IsInstanceOpen == false || forced)
      {
        _IsInstanceOpen = true;
        base.Show();
      }
    }

    protected override void OnClosed(EventArgs e)
    {
      // Clears the shared flag so the next ShowDialog call can open a dialog again.
      _IsInstanceOpen = false;
      base.OnClosed(e);
    }
  }
}
