/*
 * Holds the measured width, height and ascent of a piece of text layout. All three are plain
 * settable values that start at 0, and Unit builds on this class.
 */
namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
  class Block
  {
    #region Members

    protected float _width;
    protected float _height;
    protected float _ascent;

    #endregion Members


    #region Properties
    
    public float Ascent
    {
      get
      {
        return _ascent;
      }
      set
      {
        _ascent = value;
      }
    }

    public float Height
    {
      get
      {
        return _height;
      }
      set
      {
        _height = value;
      }
    }

    public float Width
    {
      get
      {
        return _width;
      }
      set
      {
        _width = value;
      }
    }

    #endregion Properties


    #region Constructors

    public Block()
    {
    }

    #endregion Constructors
  }
}
