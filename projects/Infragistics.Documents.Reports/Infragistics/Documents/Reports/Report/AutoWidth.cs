/*
 * Supplies the single shared Width value whose Type is WidthType.Auto, reached through Instance.
 */
using System;

namespace Infragistics.Documents.Reports.Report
{
  public sealed class AutoWidth : Width
  {
    #region Fields
    static readonly AutoWidth instance = new AutoWidth();
    #endregion

    #region Constructors
    static AutoWidth()
    {
    }

    /// <summary>
    /// Private, so the static field holds the only instance there can be.
    /// </summary>
    private AutoWidth()
    {
    }
    #endregion

    #region Properties
    public static AutoWidth Instance { get { return instance; } }
    internal override WidthType Type { get { return WidthType.Auto; } }
    #endregion
  }
}
