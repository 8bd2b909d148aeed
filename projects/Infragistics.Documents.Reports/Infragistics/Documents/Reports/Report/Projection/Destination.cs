/*
 * Records a position on a projection page as the page plus x and y coordinates. X is fixed at
 * construction, while Page and Y can be changed later.
 */
namespace Infragistics.Documents.Reports.Report.Projection
{
  class Destination
  {
    #region Fields
    ProjectionPage _page;
    float _x;
    float _y;
    #endregion

    #region Constructors
    public Destination()
    {
    }

    public Destination(ProjectionPage page, float x, float y)
    {
      _page = page;
      _x = x;
      _y = y;
    }
    #endregion

    #region Properties
    public ProjectionPage Page { get { return _page; } set { _page = value; } }
    public float X { get { return _x; } }
    public float Y { get { return _y; } set { _y = value; } }
    #endregion
  }
}
