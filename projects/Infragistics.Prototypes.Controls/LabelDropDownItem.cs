using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Represents the control inside a <see cref="LabelDropDown"/>.
    /// </summary>
    public class LabelDropDownItem : ContentControl
    {
        /// <summary>
        /// Tracks the pointer only to choose between the MouseOver and Normal visual states.
        /// </summary>
        private bool _isMouseOver;

        /// <summary>
        /// Initializes a new <see cref="LabelDropDownItem"/> instance.
        /// </summary>
        public LabelDropDownItem()
        {
            DefaultStyleKey = typeof(LabelDropDownItem);
        }

        /// <summary>
        /// Called before the <see cref="E:MouseEnter"/> event occurs.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            _isMouseOver = true;

            ChangeVisualState();
        }

        /// <summary>
        /// Called before the <see cref="E:MouseLeave"/> event occurs.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            _isMouseOver = false;

            ChangeVisualState();
        }

        /// <summary>
        /// Raises the <see cref="Click"/> event.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // The menu closes only when Parent is a LabelDropDown, and it closes before Click is
            // raised.
            LabelDropDown labelDropDown = Parent as LabelDropDown;
            if (labelDropDown != null)
            {
                labelDropDown.CloseDropDown();
            }

            // The delegate is null when no handler is attached.
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }

        private void ChangeVisualState(bool useTransitions = true)
        {
            if (_isMouseOver)
            {
                GoToState(useTransitions, "MouseOver");
            }
            else
            {
                GoToState(useTransitions, "Normal");
            }
        }

        private void GoToState(bool useTransitions, string stateName)
        {
            VisualStateManager.GoToState(this, stateName, useTransitions);
        }

        /// <summary>
        /// Occurs when the <see cref="LabelDropDownItem"/> is clicked.
        /// </summary>
        public event EventHandler Click;
    }
}
