// Stands in for Silverlight's SDK assembly System.Windows.Controls.Navigation: Frame and the navigation types are forwarded to WPF's of the same names (Page is the stand-in's own, Page.cs).
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Navigation;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Navigation")]
[assembly: TypeForwardedTo(typeof(Frame))]
[assembly: TypeForwardedTo(typeof(NavigationService))]
[assembly: TypeForwardedTo(typeof(NavigationEventArgs))]
[assembly: TypeForwardedTo(typeof(NavigatingCancelEventArgs))]
