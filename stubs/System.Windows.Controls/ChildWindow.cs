// Stands in for Silverlight's System.Windows.Controls.ChildWindow (a modal window shown over the application in a popup).
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class ChildWindow : ContentControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(object), typeof(ChildWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty HasCloseButtonProperty =
            DependencyProperty.Register("HasCloseButton", typeof(bool), typeof(ChildWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty OverlayBrushProperty =
            DependencyProperty.Register("OverlayBrush", typeof(Brush), typeof(ChildWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty OverlayOpacityProperty =
            DependencyProperty.Register("OverlayOpacity", typeof(double), typeof(ChildWindow), new PropertyMetadata(1.0));

        private Popup _popup;
        private bool? _dialogResult;

        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public bool HasCloseButton
        {
            get { return (bool)GetValue(HasCloseButtonProperty); }
            set { SetValue(HasCloseButtonProperty, value); }
        }

        public Brush OverlayBrush
        {
            get { return (Brush)GetValue(OverlayBrushProperty); }
            set { SetValue(OverlayBrushProperty, value); }
        }

        public double OverlayOpacity
        {
            get { return (double)GetValue(OverlayOpacityProperty); }
            set { SetValue(OverlayOpacityProperty, value); }
        }

        /// <summary>Setting it closes the window, as in Silverlight.</summary>
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                _dialogResult = value;
                Close();
            }
        }

        public event EventHandler<CancelEventArgs> Closing;

        public event EventHandler Closed;

        /// <summary>Opens the window in a popup over the application.</summary>
        public void Show()
        {
            if (_popup != null) return;
            _dialogResult = null;
            // No overlay is drawn and the rest of the application still takes input, unlike
            // Silverlight's ChildWindow, which covers the application with OverlayBrush at
            // OverlayOpacity while the window is open.
            _popup = new Popup { Child = this, Placement = PlacementMode.Center, IsOpen = true };
            // Silverlight raises Opened once the window's template stands: its parts are read there.
            ApplyTemplate();
            OnOpened();
        }

        /// <summary>Closes the window unless a Closing handler cancels.</summary>
        public void Close()
        {
            if (_popup == null) return;
            var e = new CancelEventArgs();
            OnClosing(e);
            if (e.Cancel) return;
            var popup = _popup;
            _popup = null;
            popup.IsOpen = false;
            popup.Child = null;
            OnClosed(EventArgs.Empty);
        }

        protected virtual void OnOpened()
        {
        }

        protected virtual void OnClosing(CancelEventArgs e)
        {
            Closing?.Invoke(this, e);
        }

        protected virtual void OnClosed(EventArgs e)
        {
            Closed?.Invoke(this, e);
        }
    }
}
