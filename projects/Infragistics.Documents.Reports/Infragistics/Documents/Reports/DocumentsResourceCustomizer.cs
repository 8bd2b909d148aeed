using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Infragistics.Documents.Reports
{
	/// <summary>
	/// Provides a way to customize the presentation of certain text in the report engines
	/// </summary>  
	[ComVisible(false)]
	public sealed class DocumentsResourceCustomizer
	{
		#region Contructor

		/// <summary>
		/// The constructor for the <see cref="DocumentsResourceCustomizer"/> class
		/// </summary>
		public DocumentsResourceCustomizer()
		{
		}

		#endregion Contructor

		#region Private/Internal Properties

		private IDictionary CustomizedStrings
		{
			get
			{
				// The dictionary is created on first use; Reset can skip creating it.
				if (this.customizedStrings == null)
					this.customizedStrings = new Dictionary<string, string>();

				return this.customizedStrings;
			}
		}

		#endregion Private/Internal Properties

		#region Public Methods

		/// <summary>
		/// Returns the customized string for the specified resource identifier
		/// </summary>
		/// <param name="name">The resource identifier</param>
		public string GetCustomizedString(string name)
		{
			// Unknown names give null, which callers can treat as "use the default string".
			if (this.CustomizedStrings.Contains(name))
				return this.CustomizedStrings[name] as string;

			return null;
		}

		/// <summary>
		/// Removes all customized strings
		/// </summary>
		public void ResetAllCustomizedStrings()
		{
			if (this.customizedStrings != null)
				this.customizedStrings.Clear();
		}

		/// <summary>
		/// Removes the customized string for the specified resource identifier
		/// </summary>
		/// <param name="name">The resource identifier</param>
		public void ResetCustomizedString(string name)
		{
			this.SetCustomizedString(name, null);
		}

		/// <summary>
		/// Sets a customized string for the specified resource identifier
		/// </summary>
		/// <param name="name">The resource identifier</param>
		/// <param name="customizedText">The customized text. If null or if the resource identifier does not identify a default string, SetCustomizedString will have no effect. Set the value to an empty string if you don't want any string to be written in that place.</param>
		public void SetCustomizedString(string name, string customizedText)
		{
			// Any existing value is removed before adding, so a later Add never hits a duplicate
			// key; null text simply leaves the entry removed.
			if (this.CustomizedStrings.Contains(name))
				this.CustomizedStrings.Remove(name);

			if (customizedText != null)
				this.CustomizedStrings.Add(name, customizedText);
		}

		#endregion Public Methods

		#region Private Variables

		private Dictionary< string, string > customizedStrings;

		#endregion Private Variables
	}
}

internal static class ResourceCustomizerLocator
{
	/// <summary>
	/// One process-wide instance, so customizations made through Resources.Customizer apply to all
	/// documents.
	/// </summary>
	internal static readonly Infragistics.Documents.Reports.DocumentsResourceCustomizer Customizer = new Infragistics.Documents.Reports.DocumentsResourceCustomizer();
}
