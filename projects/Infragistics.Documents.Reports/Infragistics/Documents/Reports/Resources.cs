using System.Runtime.InteropServices;

using Infragistics.Shared;

namespace Infragistics.Documents.Reports
{
	[ComVisible(false)]
	public static class Resources
	{
		#region Properties

		/// <summary>
		/// Gets the <see cref="DocumentsResourceCustomizer"/> for customizing the resources used in the Documents.
		/// </summary>
		public static DocumentsResourceCustomizer Customizer
		{
			get { return ResourceCustomizerLocator.Customizer; }
		}

		#endregion // Properties

		#region Methods

		/// <summary>
		/// Returns the resource string with the specified name, formatted with the specified arguments.
		/// </summary>
		/// <param name="name">The resource name.</param>
		/// <param name="args">The format arguments.</param>
		public static string GetString(string name, params object[] args)
		{
			// Formatting and lookup are handled entirely by SR.
			return SR.GetString(name, args);
		}

		/// <summary>
		/// Returns the resource string with the specified name.
		/// </summary>
		/// <param name="name">The resource name.</param>
		public static string GetString(string name)
		{
			return SR.GetString(name);
		}

		/// <summary>
		/// Returns the resource object with the specified name.
		/// </summary>
		/// <param name="name">The resource name.</param>
		public static object GetObject(string name)
		{
			return SR.GetObject(name);
		}

		#endregion // Methods
	}
}
