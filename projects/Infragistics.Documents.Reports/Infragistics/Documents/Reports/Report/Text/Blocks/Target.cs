/*
 * Layout unit that marks a Destination in the text flow. It uses Text.DefaultStyle with no
 * hyperlink and reports UnitType.Target.
 */
using System;

using Infragistics.Documents.Reports.Report.Projection;

namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
  class Target : Unit
  {
    #region Members

    private Destination _destination;

    #endregion Members


    #region Constructors

    /// <summary>
    /// Stores the destination as given; null is not rejected.
    /// </summary>
    public Target(Destination destination)
      : base(Text.DefaultStyle, null)
    {
      _destination = destination;
    }

    #endregion Constructors


    #region Properties

    public override UnitType Type
    {
      get
      {
        return UnitType.Target;
      }
    }

    public Destination Destination
    {
      get
      {
        return _destination;
      }
    }

    #endregion Properties
  }
}
