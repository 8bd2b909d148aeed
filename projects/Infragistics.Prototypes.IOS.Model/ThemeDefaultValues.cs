/*
 * Exposes one fixed font family name as a theme default value.
 */
using System.Windows.Media;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.IOS.Model
{
	public static class ThemeDefaultValues
	{
		/// <summary>
		/// Returns the same literal that Stepper uses as its FontFamily default.
		/// </summary>
		public static string FontFamily { get { return "Open Sans"; } }
	}
}
