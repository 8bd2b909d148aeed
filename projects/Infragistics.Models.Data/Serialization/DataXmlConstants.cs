/*
 * Holds the namespace URIs and prefix used in data XML, and maps between the DataXmlFormat enum,
 * its namespace URI and its short text name. Format names parse without regard to case, so "XAML"
 * and "xaml" both give Xaml, while the reverse mapping always yields lower case.
 */
namespace Infragistics.Models.Data.Serialization {
	using System;

	/// <summary>
	/// Provides constants for XML serialization of data.
	/// </summary>
	public static class DataXmlConstants {
		public const string ModelsUriPrefix = "models:";
		public const string ModelsXmlNamespace = "http://www.infragistics.com/models";
		public const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";

		private const string FormatModels = "models";
		private const string FormatXaml = "xaml";

		/// <summary>
		/// Any value other than Xaml, including undefined ones, falls back to the models namespace.
		/// </summary>
		internal static string GetFormatNamespace(DataXmlFormat format) {
			return format == DataXmlFormat.Xaml
				? XamlNamespace
				: ModelsXmlNamespace;
		}

		internal static DataXmlFormat ParseFormat(string format) {
			if (format.Equals(FormatXaml, StringComparison.OrdinalIgnoreCase))
				return DataXmlFormat.Xaml;

			if (format.Equals(FormatModels, StringComparison.OrdinalIgnoreCase))
				return DataXmlFormat.ModelsXml;

			throw DataContract.RaiseArgumentException("format", "Invalid XML format: '{0}'", format);
		}

		internal static string FormatToString(DataXmlFormat format) {
			switch (format) {
				case DataXmlFormat.Xaml:
					return FormatXaml;

				case DataXmlFormat.ModelsXml:
					return FormatModels;

				default:
					throw DataContract.RaiseArgumentException("format", "Invalid XML format: '{0}'", format);
			}
		}
	}
}
