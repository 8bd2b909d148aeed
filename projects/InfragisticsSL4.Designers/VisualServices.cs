/*
 * Reads the application's root visual and pulls pointer positions out of input gestures, returning
 * null when the gesture carries no such position.
 */
using System.Windows;
using Infragistics.Designers.Input;

namespace Infragistics.Designers
{
    public static class VisualServices
    {

        public static UIElement RootVisual { get => Application.Current.RootVisual; }

        // ----------------------------------------------------------
        public static Point? GetMousePosition(InputGesture gesture)
        {
            MouseGesture mouseGesture = gesture as MouseGesture;
            if (mouseGesture != null)
            {
                return mouseGesture.MousePosition;
            }
            return null;
        }


        // ----------------------------------------------------------
        public static Point? GetMouseHostPosition(InputGesture gesture)
        {
            MouseGesture mouseGesture = gesture as MouseGesture;
            if (mouseGesture != null)
            {
                return mouseGesture.MouseHostPosition;
            }
            return null;
        }


        // ----------------------------------------------------------
        public static Point? GetMouseHostOriginalPosition(InputGesture gesture)
        {
            // The specific gesture types are tested before plain MouseGesture. A press-hold-move
            // or left-click gesture therefore reports its OriginalPositionRootVisual even if it is
            // also a MouseGesture.
            PressHoldMoveGesture pressHoldGesture = gesture as PressHoldMoveGesture;
            if (pressHoldGesture != null)
            {
                return pressHoldGesture.OriginalPositionRootVisual;
            }
            MouseLeftClickGesture leftClickGesture = gesture as MouseLeftClickGesture;
            if (leftClickGesture != null)
            {
                return leftClickGesture.OriginalPositionRootVisual;
            }
            MouseGesture mouseGesture = gesture as MouseGesture;
            if (mouseGesture != null)
            {
                // Any other mouse gesture falls back to its current host position, and a non-mouse
                // or null gesture gives null.
                return mouseGesture.MouseHostPosition;
            }
            return null;
        }

    }
}
