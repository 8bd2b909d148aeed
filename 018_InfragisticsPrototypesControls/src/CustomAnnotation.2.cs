/*
 * A TextBox whose templated inner panel ("InnerRoot") is moved between an in-place content host
 * and a Popup, depending on whether the control's bounds reach outside RootElement. Outside design
 * mode, loading hooks LayoutUpdated and queues a first UpdatePosition on the dispatcher. Each
 * layout pass then recomputes the origin relative to RootElement, decides whether the control is
 * clipped, moves the panel, opens or closes the popup, and sizes the panel to the control. Changes
 * to Origin and Size raise PositionChanged. While the popup is open, the panel is registered with
 * the nearest ViewContent ancestor; closing the popup or unloading the control undoes this.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// The annotation control.
    /// </summary>
    public class CustomAnnotation : TextBox, IVisualAnnoation
    {
        /// <summary>
        /// Template part "Popup"; it holds the panel while the control is clipped by the root
        /// element.
        /// </summary>
        private Popup _popup;
        /// <summary>
        /// Template part "InnerRoot"; the one panel that moves between _popup.Child and
        /// _content.Content, and each branch of UpdatePosition empties one host before filling the
        /// other.
        /// </summary>
        private Panel _border;
        private ContentControl _content;
        private Point _origin;
        private Size _size;
        /// <summary>
        /// The ViewContent the panel was registered with when the popup opened, kept so that
        /// ClosePopup unregisters from that same instance.
        /// </summary>
        private ViewContent _viewContent;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomAnnotation"/> class.
        /// </summary>
        public CustomAnnotation()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        #region public properties

        /// <summary>
        /// Возвращает или задает признак работы режима дизайнера.
        /// </summary>
        /// <value>Значение <c>true</c> если режим дизайнера запущен.</value>
        public bool IsDesignMode { get; set; }

        /// <summary>
        /// returns the root panel that owns the annotation.
        /// </summary>
        public UIElement RootElement { get; set; }

        /// <summary>
        /// returns the annotation origin relative to the root element.
        /// </summary>
        public Point Origin
        {
            get
            {
                return _origin;
            }
            private set
            {
                // Raising only on a real change keeps repeated layout passes at the same place
                // from repeatedly firing PositionChanged.
                if (_origin != value)
                {
                    _origin = value;
                    RaisPositionChanged();
                }
            }
        }

        /// <summary>
        /// returns the annotation size.
        /// </summary>
        public Size Size
        {
            get
            {
                return _size;
            }
            private set
            {
                if (_size != value)
                {
                    _size = value;
                    RaisPositionChanged();
                }
            }
        }

        #endregion

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // A re-applied template replaces the parts, so the old popup is closed before its
            // reference is overwritten.
            if (_popup != null)
            {
                ClosePopup();
            }

            _popup = GetTemplateChild("Popup") as Popup;
            _border = GetTemplateChild("InnerRoot") as Panel;
            _content = GetTemplateChild("Content") as ContentControl;
            // The parts may be missing in design mode, but at runtime all three must be present.
            DataContract.Requires(IsDesignMode || ((_popup != null) && (_border != null) && (_content != null)), "Missing parts in runtime note style.");
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler first keeps a repeated Loaded event from subscribing twice.
            LayoutUpdated -= OnLayoutUpdated;
            if (!IsDesignMode)
            {
                LayoutUpdated += OnLayoutUpdated;
                // Queued on the dispatcher rather than called directly, so the first placement
                // runs after this Loaded handler returns.
                Deployment.Current.Dispatcher.BeginInvoke(UpdatePosition);
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            LayoutUpdated -= OnLayoutUpdated;
            if (_popup != null)
            {
                ClosePopup();
            }
        }

        private void OnLayoutUpdated(object sender, EventArgs args)
        {
            UpdatePosition();
        }

        private void UpdatePosition()
        {
            // The first call can arrive before the template is applied; it is applied here, and
            // the update is skipped if the part is still missing.
            if (_content == null)
            {
                ApplyTemplate();
                if (_content == null)
                {
                    return;
                }
            }
            if (IsBeingClipped())
            {
                // A null Child means the panel still sits in _content, so it is moved into the
                // popup only once.
                if (_popup.Child == null)
                {
                    _content.Content = null;
                    _popup.Child = _border;
                }
                // When clipped, the popup opens only if the control itself has no Clip; if a Clip
                // is set, the popup is closed instead.
                if (Clip == null)
                {
                    OpenPopup();
                }
                else 
                {
                    ClosePopup();
                }
            }
            else
            {
                // A null Content means the panel is in the popup, so it is moved back inline.
                if (_content.Content == null)
                {
                    _popup.Child = null;
                    _content.Content = _border;
                }
                ClosePopup();
            }
            // The panel follows the control's size in either host, and the Size setter raises
            // PositionChanged if the size differs.
            _border.Width = ActualWidth;
            _border.Height = ActualHeight;
            Size = new Size(ActualWidth, ActualHeight);
        }

        /// <summary>
        /// Clipped means some edge lies outside RootElement's RenderSize; for example, with a
        /// 400x300 root, origin (350,10) and width 100, 450 &gt; 400 gives true. Setting Origin
        /// here may raise PositionChanged, and any exception, such as one from a null RootElement,
        /// counts as not clipped.
        /// </summary>
        private bool IsBeingClipped()
        {
            bool result;
            try
            {
                Origin = TransformToVisual(RootElement).Transform(new Point(0, 0));
                Size rootSize = RootElement.RenderSize;
                result = Origin.X < 0 || Origin.Y < 0 || Origin.X + ActualWidth > rootSize.Width || Origin.Y + ActualHeight > rootSize.Height;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        private void RaisPositionChanged()
        {
            // The local copy keeps the check and the call on the same handler list.
            EventHandler handler = PositionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #region OutSide popup

        /// <summary>
        /// position changed event.
        /// </summary>
        public event EventHandler PositionChanged;

        /// <summary>
        /// Walks up the visual parents and returns the nearest ViewContent, or null once a parent
        /// is missing or is not a FrameworkElement.
        /// </summary>
        private ViewContent GetOwnerViewContent()
        {
            FrameworkElement parent = this;
            while (parent != null)
            {
                DependencyObject obj = VisualTreeHelper.GetParent(parent);
                ViewContent view = obj as ViewContent;
                if (view != null)
                {
                    return view;
                }
                parent = obj as FrameworkElement;
            }
            return null;
        }

        private void OpenPopup()
        {
            // Because of this guard, calls made on every layout pass register the panel only once
            // per opening.
            if (_popup.IsOpen)
            {
                return;
            }
            _viewContent = GetOwnerViewContent();
            if (_viewContent != null)
            {
                _viewContent.RegisterOutsideElement(_border, this);
            }
            _popup.IsOpen = true;
        }

        private void ClosePopup()
        {
            if (!_popup.IsOpen)
            {
                return;
            }
            // Unregisters only if OpenPopup found a ViewContent.
            if (_viewContent != null)
            {
                _viewContent.UnregisterOutsideElement(_border);
                _viewContent = null;
            }
            _popup.IsOpen = false;
        }

        #endregion
    }
}
