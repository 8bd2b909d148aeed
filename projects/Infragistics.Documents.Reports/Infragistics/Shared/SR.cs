using System.Globalization;
using System.Resources;

namespace Infragistics.Shared
{
	/// <summary>
	/// Looks up the documents' resource strings: a customized string first, then the strings
	/// resource; a name with no resource stands for itself.
	/// </summary>
	internal static class SR
	{
		public static string GetString(string name, params object[] args)
		{
			string format = GetString(name);
			if (args == null || args.Length == 0)
				return format;
			return string.Format(CultureInfo.CurrentCulture, format, args);
		}

		public static string GetString(string name)
		{
			string value = ResourceCustomizerLocator.Customizer.GetCustomizedString(name);
			if (value == null)
				value = GetObject(name) as string;
			return value ?? name;
		}

		public static object GetObject(string name)
		{
			try
			{
				return Infragistics.Documents.Reports.strings.ResourceManager.GetObject(name, CultureInfo.CurrentUICulture);
			}
			catch (MissingManifestResourceException)
			{
				return null;
			}
		}
	}
}
