/*
 * Holds layout settings for an index alphabet: a text style, an alignment and indents. A new
 * instance starts from a clone of the default text style, centered alignment and a fresh Indents
 * object.
 */
using System;
using Infragistics.Documents.Reports.Report.Text;

namespace Infragistics.Documents.Reports.Report.Index
{
  //****************************************************** Model ******************************************************

  class Alphabet : IAlphabet
  {
    #region Fields
    Style _style;
    AlphabetAlignment _alignment;
    Indents _indents;
    #endregion

    #region Constructors
    public Alphabet()
    {
      _style = Text.Text.DefaultStyle.Clone();
      _alignment = AlphabetAlignment.Center;
      _indents = new Indents();
    }
    #endregion

    #region Properties
    public AlphabetAlignment Alignment { get { return _alignment; } set { _alignment = value; } }
    /// <summary>
    /// Indents and Style reject null, so both stay non-null from construction on, while Alignment
    /// accepts any value.
    /// </summary>
    public Indents Indents { get { return _indents; } set { if (value == null) throw new ArgumentNullException(); _indents = value; } }
    public Style Style { get { return _style; } set { if (value == null) throw new ArgumentNullException(); _style = value; } }
    #endregion
  }
}
