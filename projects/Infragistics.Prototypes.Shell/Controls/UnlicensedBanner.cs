/*
 * Code-behind for the unlicensed banner user control; it only loads its XAML content.
 */
#region Using directives

using System.Windows;
using System.Windows.Controls;

#endregion

namespace Infragistics.Prototypes.Shell.Controls
{
  public partial class UnlicensedBanner : UserControl
  {
    #region Constructors

    public UnlicensedBanner()
    {
      InitializeComponent();
    }
    #endregion
  }
}
