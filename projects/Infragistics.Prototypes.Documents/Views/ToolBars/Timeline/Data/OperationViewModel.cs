/*
 * Holds one timeline operation's start, duration and description as bindable values, alongside
 * links to its animation group and model operation.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data
{
  /// <summary>
  /// One timeline row. Each setter raises change for its own property only, since the
  /// dependent-name lists are empty.
  /// </summary>
  public class OperationViewModel : ViewModelBase
  {
    private int _start;
    private int _duration;
    private string _description;

    /// <summary>
    /// Plain auto-property: reassigning it raises no change notification, unlike Start, Duration
    /// and Description.
    /// </summary>
    public AnimationGroupViewModel AnimationGroup { get; set; }

    public int Start
    {
      get
      {
        return _start;
      }
      set
      {
        this.SetValue<int>(ref _start, value, "Start");
      }
    }

    public int Duration
    {
      get
      {
        return _duration;
      }
      set
      {
        this.SetValue<int>(ref _duration, value, "Duration");
      }
    }

    public string Description
    {
      get
      {
        return _description;
      }
      set
      {
        this.SetValue<string>(ref _description, value, "Description");
      }
    }

    /// <summary>
    /// Like AnimationGroup, it is set without notification, so a binding is not told when it is
    /// replaced.
    /// </summary>
    public Operation Operation { get; set; }
  }
}
