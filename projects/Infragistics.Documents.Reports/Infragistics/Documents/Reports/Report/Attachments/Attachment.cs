/*
 * Holds one attachment: a required name and content stream, an optional MIME type and description,
 * all fixed at construction and exposed read-only.
 */
using System;
using System.IO;

namespace Infragistics.Documents.Reports.Report.Attachments
{
	// class Attachment
	internal class Attachment
	{
		#region Member Variables

		private string _name;
		private string _mimeType;
		private string _description;
		private Stream _content;

		#endregion Member Variables

		#region Constructor

		public Attachment( string name, string mimeType, string description, Stream content )
		{
			// Name and content are required; MIME type and description may be null.
			if ( name == null ) throw new ArgumentNullException( "name" );
			if ( content == null ) throw new ArgumentNullException( "content" );
			this._name = name;
			this._mimeType = mimeType;
			this._description = description;
			// The caller's stream reference is stored, so its position and lifetime remain shared
			// with the caller.
			this._content = content;
		}

		#endregion Constructor

		#region Properties

		public Stream Content
		{
			get
			{
				return this._content;
			}
		}

		public string Description
		{
			get
			{
				return this._description;
			}
		}

		public string MimeType
		{
			get
			{
				return this._mimeType;
			}
		}

		public string Name
		{
			get
			{
				return this._name;
			}
		}

		#endregion Properties
	}
}
