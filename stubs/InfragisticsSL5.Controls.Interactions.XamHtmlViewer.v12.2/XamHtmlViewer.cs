// Stand-in for the vendor's XamHtmlViewer: a browser can't be had here, so it holds and shows the address.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Interactions")]

namespace Infragistics.Controls.Interactions
{
	public class XamHtmlViewer : ContentControl
	{
		public static readonly DependencyProperty SourceUriProperty = DependencyProperty.Register(
			"SourceUri", typeof(Uri), typeof(XamHtmlViewer), new PropertyMetadata(null, (d, e) => ((ContentControl)d).Content = Convert.ToString(e.NewValue)));

		public Uri SourceUri
		{
			get { return (Uri)GetValue(SourceUriProperty); }
			set { SetValue(SourceUriProperty, value); }
		}
	}
}
