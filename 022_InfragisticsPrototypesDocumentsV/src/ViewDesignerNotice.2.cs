/*
 * A WPF control that exposes a notice's settings as dependency properties so they can be bound and
 * styled. It has no behaviour of its own: each CLR property only reads or writes its registered
 * dependency property. The defaults are true for IsOpen and ShowCloseButton, false for the other
 * flags, and null for the texts, element, style, template and commands.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Views
{
    public class ViewDesignerNotice : Control
    {
        /// <summary>
        /// Defaults to true, so a new notice starts open unless it is set or bound to false.
        /// </summary>
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so the close button setting is on unless turned off.
        /// </summary>
        public bool ShowCloseButton
        {
            get { return (bool)GetValue(ShowCloseButtonProperty); }
            set { SetValue(ShowCloseButtonProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        /// <summary>
        /// The element the notice is positioned against. It is null unless set.
        /// </summary>
        public UIElement RelativeTo
        {
            get { return (UIElement)GetValue(RelativeToProperty); }
            set { SetValue(RelativeToProperty, value); }
        }

        public Style CloseButtonStyle
        {
            get { return (Style)GetValue(CloseButtonStyleProperty); }
            set { SetValue(CloseButtonStyleProperty, value); }
        }

        /// <summary>
        /// The command for the OK action, kept apart from OnDismiss. OkLabel holds its caption.
        /// </summary>
        public ICommand OkCommand
        {
            get { return (ICommand)GetValue(OkCommandProperty); }
            set { SetValue(OkCommandProperty, value); }
        }
        
        public string OkLabel
        {
            get { return (string)GetValue(OkLabelProperty); }
            set { SetValue(OkLabelProperty, value); }
        }

        public DataTemplate IconTemplate
        {
            get { return (DataTemplate)GetValue(IconTemplateProperty); }
            set { SetValue(IconTemplateProperty, value); }
        }

        public bool IsIconVisible
        {
            get { return (bool)GetValue(IsIconVisibleProperty); }
            set { SetValue(IsIconVisibleProperty, value); }
        }

        /// <summary>
        /// Defaults to false. OnDismiss holds the command for dismissal.
        /// </summary>
        public bool DismissOnInteraction
        {
            get { return (bool)GetValue(DismissOnInteractionProperty); }
            set { SetValue(DismissOnInteractionProperty, value); }
        }

        public ICommand OnDismiss
        {
            get { return (ICommand)GetValue(OnDismissProperty); }
            set { SetValue(OnDismissProperty, value); }
        }

        /// <summary>
        /// Each property is registered once per type. The bool properties get a non-null default,
        /// so the unboxing (bool) casts in their getters always find a value.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(ViewDesignerNotice), new PropertyMetadata(null));
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(string), typeof(ViewDesignerNotice), new PropertyMetadata(null));
        public static readonly DependencyProperty RelativeToProperty =
            DependencyProperty.Register("RelativeTo", typeof(UIElement), typeof(ViewDesignerNotice), new PropertyMetadata(null));
        public static readonly DependencyProperty CloseButtonStyleProperty =
            DependencyProperty.Register("CloseButtonStyle", typeof(Style), typeof(ViewDesignerNotice), new PropertyMetadata(null));
        public static readonly DependencyProperty IconTemplateProperty =
            DependencyProperty.Register("IconTemplate", typeof(DataTemplate), typeof(ViewDesignerNotice), new PropertyMetadata(null));
        public static readonly DependencyProperty IsIconVisibleProperty =
            DependencyProperty.Register("IconVisible", typeof(bool), typeof(ViewDesignerNotice), new PropertyMetadata(false));
        public static readonly DependencyProperty DismissOnInteractionProperty =
            DependencyProperty.Register("DismissOnInteraction", typeof(bool), typeof(ViewDesignerNotice), new PropertyMetadata(false));
        public static readonly DependencyProperty OnDismissProperty =
            DependencyProperty.Register("OnDismiss", typeof(ICommand), typeof(ViewDesignerNotice), new PropertyMetadata(null));
        public static readonly DependencyProperty OkLabelProperty =
           DependencyProperty.Register("OkLabel", typeof(string), typeof(ViewDesignerNotice), new PropertyMetadata(null));

        public static readonly DependencyProperty OkCommandProperty =
           DependencyProperty.Register("OkCommand", typeof(ICommand), typeof(ViewDesignerNotice), new PropertyMetadata(null));

        /// <summary>
        /// A default of true means a notice shows its close button unless the setting is cleared.
        /// </summary>
        public static readonly DependencyProperty ShowCloseButtonProperty =
            DependencyProperty.Register("ShowCloseButton", typeof(bool), typeof(ViewDesignerNotice), new PropertyMetadata(true));

        /// <summary>
        /// A default of true makes every new instance report IsOpen as true.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(ViewDesignerNotice), new PropertyMetadata(true));
    }
}
