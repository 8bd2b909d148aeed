using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.XPS
{
	/// <summary>
	/// Holds the core properties written to the package's core-properties part, and custom
	/// properties written after them.
	/// </summary>
	internal class XpsInfo : IXpsInfo
	{
		private List<KeyValuePair<string, string>> _properties = new List<KeyValuePair<string, string>>();

		public XpsInfo()
		{
			// Created and Modified start equal, so the modified date is written only once it is set later.
			this.Created = DateTime.Now;
			this.Modified = this.Created;
		}

		public string Category { get; set; }
		public string Creator { get; set; }
		public string Title { get; set; }
		public string Subject { get; set; }
		public string Description { get; set; }
		public string Keywords { get; set; }
		public string Language { get; set; }
		public string Status { get; set; }
		public string Content { get; set; }
		public string Version { get; set; }
		public string Identifier { get; set; }
		public DateTime Created { get; set; }
		public DateTime Modified { get; set; }

		public List<KeyValuePair<string, string>> Properties
		{
			get { return this._properties; }
		}

		public void AddProperty(string name, string value)
		{
			if (name == null) throw new ArgumentNullException("name");
			if (value == null) throw new ArgumentNullException("value");
			this._properties.Add(new KeyValuePair<string, string>(name, value));
		}
	}
}
