/*
 * Atom that carries a ReportTarget inside text. It always uses Text.DefaultStyle with no
 * hyperlink, and reports AtomType.Target.
 */
using System;

using Infragistics.Documents.Reports.Report.Targets;

namespace Infragistics.Documents.Reports.Report.Text.Atoms
{
  class Target : Atom
  {
    #region Members

    private ReportTarget _value;

    #endregion Members


    #region Constructors

    /// <summary>
    /// The value is stored as given; null is not rejected.
    /// </summary>
    public Target(ReportTarget value)
      : base(Text.DefaultStyle, null)
    {
      _value = value;
    }

    #endregion Constructors


    #region Properties

    public override AtomType Type
    {
      get
      {
        return AtomType.Target;
      }
    }

    public ReportTarget Value
    {
      get
      {
        return _value;
      }
    }

    #endregion Properties
  }
}
