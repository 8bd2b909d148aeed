/*
 * A tab stop at a positive offset with a leader format, which is Spaces unless one is given. The
 * constructor and the Offset setter both reject zero and negative offsets; the leader accepts any
 * value.
 */
using System;

namespace Infragistics.Documents.Reports.Report.Text
{
  public class Tab
  {
    #region Fields
    float _offset;
    LeaderFormat _leader;
    #endregion

    #region Constructors
    public Tab(float offset)
      : this(offset, LeaderFormat.Spaces)
    {
    }

    public Tab(float offset, LeaderFormat leader)
    {
      if (offset <= 0) throw new ArgumentOutOfRangeException("offset", "(0.0, ...]");
      _offset = offset;
      _leader = leader;
    }
    #endregion

    #region Properties
    public LeaderFormat Leader { get { return _leader; } set { _leader = value; } }
    public float Offset { get { return _offset; } set { if (value <= 0) throw new ArgumentOutOfRangeException("offset", "(0.0, ...]"); _offset = value; } }
    #endregion
  }
}
