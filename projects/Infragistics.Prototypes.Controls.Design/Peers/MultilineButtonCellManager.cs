/*
 * Splits a multiline button into two editable text cells, the title and the hint, with None
 * meaning no cell is chosen. Keyboard moves switch between the two, and a click picks whichever
 * named TextBlock is hit before the button's own visual. Each edit reads CurrentState when it runs
 * to choose the model property, the text block to measure and the visual property to refresh; None
 * falls back to the title.
 */
namespace Infragistics.Prototypes.Controls.Design.Peers
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Controls.Design.Editors;

    public class MultilineButtonCellManager : CellManagerBase<Infragistics.Prototypes.Model.Views.Controls.MultilineButton, MultilineButtonCellManager.Position>
    {
        public enum Position { Title, Hint, None }

        public MultilineButtonCellManager(Infragistics.Prototypes.Model.Views.Controls.MultilineButton control, IDesignManagerHelper helper, IControlDesignPeerFactory factory) : base(control, helper, factory)
        {
            CurrentState = Position.None;
        }

        public override bool HasCurrentCell
        {
            get { return true; }
        }

        public override bool HideCellBorders
        {
            // Borders show only while a title or hint cell is chosen.
            get { return CurrentState == Position.None; }
        }

        public override bool MoveToStart()
        {
            CurrentState = Position.Title;
            return true;
        }

        public override ICell GetCurrentCell()
        {
            return CreateCell();
        }

        public override bool CanMoveDown()
        {
            // From Title or None, moving down lands on Hint; from Hint there is nowhere lower.
            return CurrentState != Position.Hint;
        }

        public override bool MoveDown()
        {
            if (CurrentState != Position.Hint)
            {
                CurrentState = Position.Hint;
                return true;
            }
            else
            {
                return false;
            }
        }

        public override bool MoveUp()
        {
            if (CurrentState != Position.Title)
            {
                CurrentState = Position.Title;
                return true;
            }
            else
            {
                return false;
            }
        }

        public override bool MoveToPosition(Point point, Action<string, Action> doTx)
        {
            var button = (MultilineButton)Helper.ToVisual(Control);

            var hits = Helper.VisualHitTest(point);

            // The text blocks are found by the names "Title" and "Hint", taken from the enum
            // member names, so renaming a member changes the lookup.
            var title = GetTextBlock(Position.Title.ToString());
            var hint = GetTextBlock(Position.Hint.ToString());

            // Hits are checked in order. Reaching the button's visual before either text block
            // ends the search, and the state becomes None; the method still reports success.
            foreach (var hit in hits)
            {
                if (hit == title)
                {
                    CurrentState = Position.Title;
                    return true;
                }

                if (hit == hint)
                {
                    CurrentState = Position.Hint;
                    return true;
                }

                if (hit == button)
                {
                    break;
                }
            }

            CurrentState = Position.None;
            return true;
        }

        protected override void OnStateRestored(Position oldState)
        {
        }

        private ICell CreateCell()
        {
            MultilineButton button = null;
            // Hint text is shown through the visual's Content and title text through its Title.
            Action<string> updateVisual = (t) =>
            {
                if (button == null) button = (MultilineButton)Helper.ToVisual(Control);

                if (CurrentState == Position.Hint)
                {
                    button.Content = t;
                }
                else
                {
                    button.Title = t;
                }
            };

            return new Cell(
                () => (FrameworkElement)Helper.ToVisual(Control),
                GetTextBlock,
                () => new TextPropertyEditor(
                          Control,
                          GetProperty(),
                          () => new TextBlockElement(GetTextBlock()),
                          Helper.ToVisual(Control),
                          updateVisual),
                           TextElementBasedEditor.EditPadding);
        }

        /// <summary>
        /// Only Hint maps to HintProperty; Title and None both edit the title.
        /// </summary>
        private DataProperty GetProperty()
        {
            if (CurrentState == Position.Hint)
                return Infragistics.Prototypes.Model.Views.Controls.MultilineButton.HintProperty;
            else
                return Infragistics.Prototypes.Model.Views.Controls.MultilineButton.TitleProperty;
        }

        private TextBlock GetTextBlock()
        {
            Position cell = CurrentState;
            // With no cell chosen, the title block stands in, so the cell still has an element to
            // show.
            if (cell == Position.None) cell = Position.Title;
            return GetTextBlock(cell.ToString());
        }

        private TextBlock GetTextBlock(string name)
        {
            return FindInVisualTree<TextBlock>(Helper.ToVisual(Control), name);
        }
    }
}
