using System;

namespace Infragistics.Documents.Reports.XPS
{
	/// <summary>
	/// The core properties of an XPS package.
	/// </summary>
	public interface IXpsInfo
	{
		string Category { get; set; }
		string Creator { get; set; }
		string Title { get; set; }
		string Subject { get; set; }
		string Keywords { get; set; }
		DateTime Created { get; set; }
		DateTime Modified { get; set; }
		void AddProperty(string name, string value);
	}
}
