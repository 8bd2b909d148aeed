/*
 * Window that shows a library name and offers a button to open a given folder. A static flag lets
 * ShowDialog open only one instance at a time, and it does not block: it shows the window and
 * returns at once.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
  public partial class LibraryImported : ExtendedChildWindow
  {
    private static bool _IsInstanceOpen;
    private readonly string _globalFolder;

    public LibraryImported(string libraryName, string globalFolder)
    {
      _globalFolder = globalFolder;
      InitializeComponent();
      FileName.Text = libraryName;
    }

    public static void ShowDialog(string libraryName, string globalFolder)
    {
      if (!_IsInstanceOpen)
      {
        _IsInstanceOpen = true;
        var win = new LibraryImported(libraryName, globalFolder);
        win.Show();
      }
    }

    /// <summary>
    /// Clears the flag so that a later ShowDialog can open a new window; calls made while one is
    /// open are ignored, not queued.
    /// </summary>
    protected override void OnClosed(EventArgs e)
    {
      _IsInstanceOpen = false;
    }

    private void OnCloseClick(object sender, RoutedEventArgs e)
    {
      Close();
    }

    private void OnOpenFolderClick(object sender, RoutedEventArgs e)
    {
      NativeExtensions.OpenFolder(_globalFolder);
    }
  }
}
