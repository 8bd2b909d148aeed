using System.Windows.Markup;

// The pages that show the viewer name it in the controls' XAML namespace.
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Reports")]
