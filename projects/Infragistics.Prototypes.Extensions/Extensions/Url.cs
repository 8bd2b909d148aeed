namespace Infragistics.Prototypes.Extensions
{
	using System;
	using System.Windows;
	using System.Windows.Markup;

	/// <summary>
	/// Markup extension used to simplify navigation URLs in XAML
	/// </summary>
	public class Url : MarkupExtension
	{
		/// <summary>
		/// Gets or sets the relative path
		/// </summary>
		public string Path
		{
			get;
			set;
		}

		/// <summary>
		/// Called by WPF and Silverlight to determine the value of the extension
		/// </summary>
		/// <param name="serviceProvider">
		/// A System.IServiceProvider implementation that can provide services for this
		/// markup extension. Retrieving this value is not required to return a meaningful
		/// value. </param>
		/// <returns>Combined URL</returns>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Path is combined with the server root, so an address like "Pages/Edit" resolves
			// relative to the site and not to the current page.
			return UriExtensions.Combine(UriExtensions.ServerRoot, Path);
		}
	}
}
