/*
 * Event data that hands handlers one TargetViewModel, fixed at construction and read back through
 * Target.
 */
using System;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
  public class StateSelectedEventArgs : EventArgs
  {
    private readonly TargetViewModel _target;

    public StateSelectedEventArgs(TargetViewModel target)
    {
      // Stored as given, with no null check.
      _target = target;
    }

    public TargetViewModel Target
    {
      get
      {
        return _target;
      }
    }
  }
}
