/*
 * Names a report target with a caption and a Destination created empty at construction. Name and
 * caption are fixed, while the destination's page and Y can be set later through the Destination
 * property.
 */
using Infragistics.Documents.Reports.Report.Projection;

namespace Infragistics.Documents.Reports.Report.Targets
{
  class ReportTarget
  {
    #region Fields
    string _name;
    string _caption;
    Destination _destination;
    #endregion

    #region Constructors
    public ReportTarget(string name, string caption)
    {
      _name = name;
      _caption = caption;
      _destination = new Destination();
    }
    #endregion

    #region Properties
    public string Caption { get { return _caption; } }
    public Destination Destination { get { return _destination; } }
    public string Name { get { return _name; } }
    #endregion
  }
}
