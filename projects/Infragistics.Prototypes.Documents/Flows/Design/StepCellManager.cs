/*
 * Manages design-time editing of a Step shown as a FlowStep, treating it as two cells, Title and
 * Description, with CurrentState recording which one is active. Hit testing and the up and down
 * moves change CurrentState. GetCurrentCell then builds a Cell whose editor is bound to
 * TitleProperty or TextProperty according to that state. The Description text block is shown when
 * editing enters it, and collapsed when the step has no text and editing leaves or returns to
 * Title.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Model.Flows;

namespace Infragistics.Prototypes.Documents.Flows.Design
{
    public class StepCellManager : CellManagerBase<Step, StepCellManager.Position>
    {
        public StepCellManager(Step control, IDesignManagerHelper helper, IControlDesignPeerFactory factory) : base(control, helper, factory)
        {
        }

        public override bool IgnoresTab { get { return true; } }
        public override bool HasCurrentCell { get { return true; } }

        public enum Position
        {
            Title,
            Description
        }

        public override bool HideCellBorders { get { return false; } }

        public override bool DisableArrowMoves { get { return false; } }

        /// <summary>
        /// The description is revealed only when activation lands on the Description cell.
        /// Activating on Title leaves its visibility unchanged.
        /// </summary>
        public override void Activate()
        {
            if (CurrentState == Position.Description)
            {
                var flowStep = (FlowStep) Helper.ToVisual(Control);
                if (flowStep != null)
                    flowStep.Description.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The description is hidden whenever Step.Text is empty, whichever cell was active, so an
        /// empty description does not stay visible after editing ends.
        /// </summary>
        public override void Deactivate()
        {
            if (string.IsNullOrEmpty(Control.Text))
            {
                var flowStep = (FlowStep)Helper.ToVisual(Control);
                if (flowStep != null)
                    flowStep.Description.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The state starts as Title, and hit-test results are walked in the order VisualHitTest
        /// yields them. The first element that is the title container, the description container or
        /// the step itself decides the state, and only the description container selects
        /// Description. The method always reports success.
        /// </summary>
        public override bool MoveToPosition(Point point, Action<string, Action> doTx)
        {
            var flowStep = (FlowStep) Helper.ToVisual(Control);
            IEnumerable<UIElement> coll = Helper.VisualHitTest(point);
            FrameworkElement titleContainer = GetPanel(Position.Title);
            FrameworkElement textContainer = GetPanel(Position.Description);
            CurrentState = Position.Title;
            foreach (var item in coll)
            {
                if (item == titleContainer)
                {
                    break;
                }
                else if (item == textContainer)
                {
                    CurrentState = Position.Description;
                    break;
                }
                else if (item == flowStep)
                {
                    break;
                }
            }
            return true; 
        }

        public override bool CanMoveDown()
        {
            // A step with neither a title nor a description cannot move down. Its edit stays in
            // the Title cell.
            return CurrentState == Position.Title && (!string.IsNullOrEmpty(Control.Title) || !string.IsNullOrEmpty(Control.Text));
        }

        public override bool MoveDown()
        {
            if (CanMoveDown())
            {
                // Deactivate or OnStateRestored may have collapsed the description, so it is made
                // visible before the state switches to it.
                GetTextBlock(Position.Description).Visibility = Visibility.Visible;
                CurrentState = Position.Description;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moving up needs no content check. It is refused only when editing is already in Title.
        /// </summary>
        public override bool MoveUp()
        {
            if (CurrentState == Position.Description)
            {
                CurrentState = Position.Title;
                return true;
            }
            return false;
        }

        public override ICell GetCurrentCell()
        {
            FlowStep step = null;
            // The typed text is written to the text block of whatever cell CurrentState names when
            // the delegate runs.
            Action<string> updateVisual = (t) =>
                {
                    if (step == null)
                        step = (FlowStep)Helper.ToVisual(Control);
                    GetTextBlock().Text = t;
                };

            Func<ITextElement> getTextElement = () => new TextBlockElement(GetTextBlock());

            // The editor is created lazily by the third delegate, so AcceptsReturn and the bound
            // property reflect the state at that moment. Only Description accepts line breaks.
            return new Cell(
                () => (FrameworkElement)Helper.ToVisual(Control),
                GetPanel,
                () => new TextPropertyEditor(Control, GetProperty(), getTextElement, Helper.ToVisual(Control), updateVisual) { AcceptsReturn = (CurrentState == Position.Description) });
        }

        /// <summary>
        /// After a restore, the description is collapsed only when the step has no text and the
        /// state is Title. Every other case shows it.
        /// </summary>
        protected override void OnStateRestored(Position oldState)
        {
            var flowStep = (FlowStep)Helper.ToVisual(Control);
            if (flowStep != null)
            {
                if (string.IsNullOrEmpty(Control.Text) && CurrentState == Position.Title)
                {
                    flowStep.Description.Visibility = Visibility.Collapsed;
                }
                else
                    flowStep.Description.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Maps the current cell to the data property it edits: Description to TextProperty, Title
        /// to TitleProperty.
        /// </summary>
        private DataProperty GetProperty()
        {
            if (CurrentState == Position.Description)
                return Step.TextProperty;
            return Step.TitleProperty;
        }

        /// <summary>
        /// Any position other than Description resolves to the title element. The same mapping is
        /// used by GetPanel.
        /// </summary>
        private System.Windows.Controls.TextBlock GetTextBlock(Position position)
        {
            var flowStep = (FlowStep)Helper.ToVisual(Control);
            if (position == Position.Description)
                return flowStep.Description;
            return flowStep.Title;
        }

        private FrameworkElement GetPanel(Position position)
        {
            var flowStep = (FlowStep) Helper.ToVisual(Control);
         
            if (position == Position.Description)
                return flowStep.DescriptionContainer;
            return flowStep.TitleContainer;
        }
        private FrameworkElement GetPanel()
        {
            return GetPanel(CurrentState);
        }
        private System.Windows.Controls.TextBlock GetTextBlock()
        {
            return GetTextBlock(CurrentState);
        }
    }
}
