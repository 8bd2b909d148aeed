// Stands in for Silverlight's SDK assembly System.Windows.Controls: the controls WPF has under the same names are forwarded to it.
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Controls")]
[assembly: TypeForwardedTo(typeof(TabControl))]
[assembly: TypeForwardedTo(typeof(TabItem))]
[assembly: TypeForwardedTo(typeof(DatePicker))]
[assembly: TypeForwardedTo(typeof(Calendar))]
[assembly: TypeForwardedTo(typeof(GridSplitter))]
[assembly: TypeForwardedTo(typeof(Label))]
