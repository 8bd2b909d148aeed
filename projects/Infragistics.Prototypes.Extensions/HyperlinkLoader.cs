using System;
using System.Text;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Extensions
{
	/// <summary>
	/// Provides support for loading hyperlinks on .NET Platforms.
	/// </summary>
	public static class HyperlinkLoader
	{
		/// <summary>
		/// The implementation of loading a URI within a browser window: a HyperlinkButton that
		/// is clicked with the URI as its target.
		/// </summary>
		public class Loader : System.Windows.Controls.HyperlinkButton
		{
			/// <summary>
			/// Opens a URI in a pop-up browser window.
			/// </summary>
			/// <param name="uri">The URI to open.</param>
			public void OpenUri(Uri uri)
			{
				this.TargetName = "_blank";
				this.NavigateUri = uri;
				this.OnClick();
			}

		} // Loader

		private static readonly ILog _Log =
			LogFactory.GetLogger(typeof(HyperlinkLoader));

		/// <summary>
		/// Opens a hyperlink on the .NET platform.
		/// </summary>
		/// <param name="uri">The URI to open.</param>
		public static void Open(Uri uri)
		{
			Loader l = new Loader();
			l.OpenUri(uri);
		}

		/// <summary>
		/// Opens the mail URL with a recipient, subject and body.
		/// </summary>
		/// <param name="recipient">The recipient.</param>
		/// <param name="subject">The subject.</param>
		/// <param name="body">The body.</param>
		public static void OpenMailUrl(string recipient, string subject, string body)
		{
			// Get the escaped subject.
			string subj = Uri.EscapeDataString(subject);
			// Get the escaped recipient.
			string user = Uri.EscapeUriString(recipient);

			// Start with a truncated string.
			string hack = Uri.EscapeDataString(body.Substring(0, Math.Min(body.Length, 1536)));

			// Remember that the escaped version may be *larger* than the original.
			// Compute a conservative estimate for the allowable length
			// (which will always be smaller than the actual amount allowed).
			int target = 1536 - (user.Length + subj.Length + "mailto:{0}?subject={1}&body={2}".Length);

			// Test against our conservative estimate, and trim further if needed.
			if (hack.Length > target)
			{
				// Start by truncating.
				string trunc = Uri.EscapeDataString("...(trimmed)\r\n");
				// Reserve room for the escaped marker so that the trimmed text plus the marker
				// still fits within the target.
				target -= trunc.Length;

				// Trim the original string first to avoid extra costly conversions.
				StringBuilder sb = new StringBuilder(body);
				// Escaping never shortens text, so cutting the raw body to the target length is a
				// cheap first bound. Max keeps the length at zero or more when a long recipient
				// and subject push the target negative, since a negative Length would throw.
				sb.Length = Math.Max(0, Math.Min(sb.Length, target));

				// Test the escaped length against our target and trim the escaped hack string further.
				hack = Uri.EscapeDataString(sb.ToString());
				if (hack.Length > target)
				{
					// Trim the string again, accounting for the lengthened string with the new escape characters.
					int diff = hack.Length - sb.Length;
					// diff is how much escaping grew the text. For example, 1000 raw characters
					// that escape to 1120 characters give a diff of 120, leaving 880 raw
					// characters.
					sb.Length = Math.Max(0, sb.Length - diff);

					// Escape the string again.
					hack = Uri.EscapeDataString(sb.ToString());
				}

				// Now add in our truncated indicator.
				// This will make the final value slightly longer then 1536, but the ending quote is not actually needed.
				hack += trunc;
			}

			// Add the hack into our body string.
			// Use the plain string to finish forming mailto:...
			Open(new Uri(String.Format(
				"mailto:{0}?subject={1}&body={2}",
				user,
				subj,
				hack)));
		}
	} // HyperlinkLoader
} // Infragistics.Prototypes.Extensions
