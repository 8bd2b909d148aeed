// Stands in for the Silverlight Toolkit assembly System.Windows.Controls.Toolkit: the controls WPF has under the same names are forwarded to it.
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/toolkit", "System.Windows.Controls")]
[assembly: TypeForwardedTo(typeof(DockPanel))]
[assembly: TypeForwardedTo(typeof(WrapPanel))]
[assembly: TypeForwardedTo(typeof(HeaderedContentControl))]
[assembly: TypeForwardedTo(typeof(Expander))]
[assembly: TypeForwardedTo(typeof(Viewbox))]
