/*
 * Item container for LabelDropDown. It shows the MouseOver state while the pointer is over it, and
 * on a left-button release it closes the owning drop-down and then raises Click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Infragistics.Prototypes.Controls
{
    public class LabelDropDownItem : ContentControl
    {
        #region Fields

        /// <summary>
        /// Set on enter and cleared on leave; it chooses between the MouseOver and Normal states.
        /// </summary>
        private bool _isMouseOver;

        #endregion

        #region CTor

        public LabelDropDownItem()
        {
            DefaultStyleKey = typeof(LabelDropDownItem);
        }

        #endregion

        #region Methods

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            _isMouseOver = true;
            ChangeVisualState();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            _isMouseOver = false;
            ChangeVisualState();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // Parent is the logical parent. When that parent is not a LabelDropDown, the close
            // step is skipped but Click still fires.
            var parent = Parent as LabelDropDown;
            if (parent != null)
            {
                parent.CloseDropDown();
            }

            // The close step comes first, so Click handlers run with the drop-down already shut.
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

        #endregion

        #region Events

        public event EventHandler Click;

        #endregion
    }
}
