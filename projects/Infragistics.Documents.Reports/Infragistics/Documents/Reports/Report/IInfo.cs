/*
 * Declares document metadata: string fields, Created and Modified timestamps, and a read-only
 * Properties dictionary of string names and values, alongside AddProperty, which takes a name and
 * a value.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report
{
	public interface IInfo
	{
		string Author { get; set; }
		string Category { get; set; }
		string Comments { get; set; }
		string Company { get; set; }
		string Copyright { get; set; }
		DateTime Created { get; set; }
		string Creator { get; set; }
		string Keywords { get; set; }
		string Manager { get; set; }
		DateTime Modified { get; set; }
		Dictionary<string, string> Properties { get; }
		string Title { get; set; }
		string Subject { get; set; }
		void AddProperty(string name, string value);
	}
}
