/*
 * Holds document metadata for a report: descriptive text fields, creation and modification times,
 * and a name-to-value map of custom properties. The text fields start null and are plain get/set
 * storage. Both timestamps are set to the local time at construction and change only when
 * assigned. Custom properties can be added through AddProperty or changed through the dictionary
 * that Properties returns.
 */
using System;
using System.Collections.Generic;
using Infragistics.Documents.Reports.Report.Preferences.PDF;

namespace Infragistics.Documents.Reports.Report {
	internal class Info : IInfo {
		#region Private members

		private string _title;
		private string _subject;
		private string _author;
		private string _manager;
		private string _company;
		private string _copyright;
		private string _category;
		private string _keywords;
		private string _comments;
		private string _creator;
		private DateTime _created;
		private DateTime _modified;
		private Dictionary<string, string> _properties;

		#endregion Private members

		#region Construction

		/// <summary>
		/// Created and Modified come from two separate DateTime.Now reads, so they can differ
		/// slightly.
		/// </summary>
		public Info() {
			_created = DateTime.Now;
			_modified = DateTime.Now;
			_properties = new Dictionary<string, string>();
		}

		#endregion Construction

		#region IInfo members

		public string Author {
			get {
				return _author;
			}
			set {
				_author = value;
			}
		}

		public string Category {
			get {
				return _category;
			}
			set {
				_category = value;
			}
		}

		public string Comments {
			get {
				return _comments;
			}
			set {
				_comments = value;
			}
		}

		public string Company {
			get {
				return _company;
			}
			set {
				_company = value;
			}
		}

		public string Copyright {
			get {
				return _copyright;
			}
			set {
				_copyright = value;
			}
		}

		public DateTime Created {
			get {
				return _created;
			}
			set {
				_created = value;
			}
		}

		public string Creator {
			get {
				return _creator;
			}
			set {
				_creator = value;
			}
		}

		public string Keywords {
			get {
				return _keywords;
			}
			set {
				_keywords = value;
			}
		}

		public string Manager {
			get {
				return _manager;
			}
			set {
				_manager = value;
			}
		}

		public DateTime Modified {
			get {
				return _modified;
			}
			set {
				_modified = value;
			}
		}

		/// <summary>
		/// Returns the same dictionary instance that AddProperty fills, so changes made through
		/// either are seen by both.
		/// </summary>
		public Dictionary<string, string> Properties { get { return _properties; } }

		public string Title {
			get {
				return _title;
			}
			set {
				_title = value;
			}
		}

		public string Subject {
			get {
				return _subject;
			}
			set {
				_subject = value;
			}
		}

		/// <summary>
		/// Null name or value throws. An existing name has its value overwritten, so each name
		/// appears only once.
		/// </summary>
		public void AddProperty(string name, string value) {
			if (name == null)
				throw new ArgumentNullException("name");

			if (value == null)
				throw new ArgumentNullException("value");

			if (!_properties.ContainsKey(name))
				_properties.Add(name, value);
			else
				_properties[name] = value;
		}

		#endregion IInfo members
	}
}
