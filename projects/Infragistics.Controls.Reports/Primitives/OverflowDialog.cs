namespace Infragistics.Controls.Reports.Primitives
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// The toolbar's popup that holds the buttons that do not fit on the toolbar, shown under the toolbar's expand button.
    /// </summary>
    public class OverflowDialog : Popup
    {
        private static readonly List<WeakReference> OpenedDialogs = new List<WeakReference>();
        private UIElement _relativePositionedElement;

        public OverflowDialog()
        {
            this.Placement = PlacementMode.Relative;
            this.StaysOpen = false;
        }

        /// <summary>
        /// Occurs before the dialog opens.
        /// </summary>
        public event EventHandler Opening;

        /// <summary>
        /// Occurs when the dialog closes.
        /// </summary>
        public event EventHandler<ClosingEventArgs> Closing;

        /// <summary>
        /// The element shown in the dialog (a panel that the buttons are moved into).
        /// </summary>
        public UIElement InnerElement
        {
            get { return this.Child; }
        }

        /// <summary>
        /// Closes every dialog of this kind that is open.
        /// </summary>
        public static void CloseAllOpenedDialogs()
        {
            foreach (var dialog in OpenedDialogs.Select(reference => reference.Target).OfType<OverflowDialog>().ToList())
            {
                dialog.IsOpen = false;
            }
        }

        /// <summary>
        /// The element under which the dialog opens.
        /// </summary>
        public void SetRelativePositionedElement(UIElement element)
        {
            this._relativePositionedElement = element;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == IsOpenProperty)
            {
                if ((bool)e.NewValue)
                {
                    this.Position();
                    var opening = this.Opening;
                    if (opening != null) opening(this, EventArgs.Empty);
                    OpenedDialogs.Add(new WeakReference(this));
                }
                else
                {
                    var args = new ClosingEventArgs();
                    var closing = this.Closing;
                    if (closing != null) closing(this, args);
                    if (args.Cancel)
                    {
                        this.IsOpen = true;
                        return;
                    }

                    OpenedDialogs.RemoveAll(reference => !reference.IsAlive || reference.Target == this);
                }
            }

            base.OnPropertyChanged(e);
        }

        private void Position()
        {
            var target = this.PlacementTarget;
            if (this._relativePositionedElement == null || target == null) return;
            var corner = this._relativePositionedElement.TranslatePoint(new Point(0, this._relativePositionedElement.RenderSize.Height), target);
            this.HorizontalOffset = corner.X;
            this.VerticalOffset = corner.Y;
        }
    }
}
