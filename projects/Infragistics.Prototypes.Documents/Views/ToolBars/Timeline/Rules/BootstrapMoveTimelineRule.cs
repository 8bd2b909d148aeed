/*
 * Timeline rule that admits every operation and tracks each Move it visits, keeping the move's
 * CanDefineDuration flag in line with its At value, the responsive setting and its duration. The
 * flag is recomputed when a move is visited, when it reports a change and on every responsive-mode
 * toggle. Moves removed from the timeline are dropped from tracking.
 */
using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Rules
{
  public class BootstrapMoveTimelineRule : TimelineOperationRule
  {
    private readonly ViewDesignerServices _services;
    /// <summary>
    /// A set, so visiting the same move again keeps a single entry.
    /// </summary>
    private HashSet<Move> _moves;

    public BootstrapMoveTimelineRule(ViewDesignerServices services)
    {
      _services = services;
      // The handler recomputes every tracked move whenever responsive mode is switched on or off.
      _services.ResponsiveServices.IsResponsiveEnabledChanged += ResponsiveServicesIsResponsiveEnabledChanged;
      _moves = new HashSet<Move>();
    }

    public override bool ShouldAddOperationToTimeline(Operation operation, ViewElement element)
    {
      return true;
    }

    public override void VisitOperation(Operation operation, ViewElement element)
    {
      var move = operation as Move;

      if (move == null)
        return;

      UpdateOperation(move);
      _moves.Add(move);
    }

    public override void OperationExplicitlyRemovedFromTimeline(Operation operation, ViewElement element)
    {
      var move = operation as Move;

      if (move != null)
      {
        _moves.Remove(move);
      }
    }

    public override bool ShouldNotifyOnOperationChanged(Operation operation)
    {
      return operation is Move;
    }

    public override void OperationTimelinePropertyChanged(Operation operation, Action<Operation> setValueAction)
    {
      // ShouldNotifyOnOperationChanged answers true only for Move, so the cast is expected to
      // succeed; setValueAction is not used.
      UpdateOperation(operation as Move);
    }

    private void ResponsiveServicesIsResponsiveEnabledChanged(object sender, EventArgs e)
    {
      this._moves.ForEach(UpdateOperation);
    }

    private void UpdateOperation(Move move)
    {
      // Duration can be defined when At is empty, responsive mode is off, or the duration is
      // positive; e.g. At set, responsive on and Duration 0 gives false.
      move.CanDefineDuration = string.IsNullOrEmpty(move.At) || !_services.ResponsiveServices.IsResponsiveEnabled || move.Duration > 0;
    }
  }
}
