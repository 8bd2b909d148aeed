using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// The parts of a <see cref="DismissiblePopup"/>, built from DismissiblePopup.xaml. WPF's markup compiler
    /// refuses named elements inside an element whose class is built from XAML (MC3093), and pages fill
    /// DismissiblePopup with named content, so DismissiblePopup holds these parts instead of being built itself.
    /// </summary>
    public partial class DismissiblePopupParts : UserControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(object), typeof(DismissiblePopupParts), null);

        private readonly RoutedEventHandler _closeClick;

        internal DismissiblePopupParts(DismissiblePopup owner, RoutedEventHandler closeClick)
        {
            _closeClick = closeClick;
            this.InitializeComponent();
            // The XAML binds the title part to Top's Title: that is the owner's.
            this.SetBinding(TitleProperty, new Binding("Title") { Source = owner });
        }

        public object Title
        {
            get { return GetValue(TitleProperty); }
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            _closeClick(sender, e);
        }
    }

    public partial class DismissiblePopup
    {
        private DismissiblePopupParts _parts;

        private DismissibleContent DismissableContent { get { return _parts.DismissableContent; } }

        private ContentControl TitleContentControl { get { return _parts.TitleContentControl; } }

        private Button CloseButton { get { return _parts.CloseButton; } }

        private ContentControl PopupContentControl { get { return _parts.PopupContentControl; } }

        private void InitializeComponent()
        {
            _parts = new DismissiblePopupParts(this, this.OnCloseClick);
            // DismissableContent is detached, as the constructor expects, so a host can take it on open.
            _parts.Content = null;
        }
    }
}
