/*
 * Content control that switches to its own theme style through DefaultStyleKey. It exposes two
 * bindable flags: DoClip, which defaults to true, and IsLibrary, which defaults to false. No code
 * here reads either flag.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Shell.Controls
{
  public class ShareThumbViewbox : ContentControl
  {
    public ShareThumbViewbox()
    {
      this.DefaultStyleKey = typeof(ShareThumbViewbox);
    }
    public static readonly DependencyProperty DoClipProperty =
      DependencyProperty.Register("DoClip", typeof(bool), typeof(ShareThumbViewbox), new PropertyMetadata(true));

    public bool DoClip
    {
      get { return (bool)GetValue(DoClipProperty); }
      set { SetValue(DoClipProperty, value); }
    }
    public static readonly DependencyProperty IsLibraryProperty =
      DependencyProperty.Register("IsLibrary", typeof(bool), typeof(ShareThumbViewbox), new PropertyMetadata(false));

    public bool IsLibrary
    {
      get { return (bool)GetValue(IsLibraryProperty); }
      set { SetValue(IsLibraryProperty, value); }
    }
  }
}
