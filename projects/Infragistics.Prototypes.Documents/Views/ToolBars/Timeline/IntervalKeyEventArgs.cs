/*
 * Pairs a key event with an interval index, passing Key and PlatformKeyCode through from the
 * wrapped key arguments on each read.
 */
using System;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
  public class IntervalKeyEventArgs : EventArgs
  {
    private readonly KeyEventArgs _eventArgs;
    private readonly int _index;
    /// <summary>
    /// A null eventArgs is stored as given and fails only when Key or PlatformKeyCode is read.
    /// </summary>
    public IntervalKeyEventArgs(int index, KeyEventArgs eventArgs)
    {
      _index = index;
      _eventArgs = eventArgs;
    }
    public Key Key
    {
      get { return _eventArgs.Key; }
    }
    public int PlatformKeyCode
    {
      get { return _eventArgs.PlatformKeyCode; }
    }
    public int Index
    {
      get { return _index; }
    }
  }
}
