/*
 * A list of Element objects with no members of its own.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report {
	internal class ElementCollection : List<Element> {
		public ElementCollection() {
		}
	}
}
