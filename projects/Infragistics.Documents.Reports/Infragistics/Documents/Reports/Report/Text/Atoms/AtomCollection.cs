using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Text.Atoms
{
  /// <summary>
  /// The atoms of a text in the order they were added.
  /// </summary>
  class AtomCollection : List<Atom>
  {
  }
}
