// Stands in for Silverlight's SDK assembly System.Windows.Controls.Navigation: Frame and Page are forwarded to WPF's types of the same names.
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Navigation;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Navigation")]
[assembly: TypeForwardedTo(typeof(Frame))]
[assembly: TypeForwardedTo(typeof(Page))]
[assembly: TypeForwardedTo(typeof(NavigationService))]
[assembly: TypeForwardedTo(typeof(NavigationEventArgs))]
[assembly: TypeForwardedTo(typeof(NavigatingCancelEventArgs))]
