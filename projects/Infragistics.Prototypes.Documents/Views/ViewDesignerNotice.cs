using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Infragistics.Prototypes.Documents.Views
{
    /// <summary>
    /// Represents a notice in the <see cref="ViewDesignerNoticesLayer" />.
    /// </summary>
    public class ViewDesignerNotice : ContentControl
    {
        /// <summary>
        /// The identifier for the <see cref="IsOpen" /> property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="IsOpen" />
        /// dependency property.
        /// </value>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(
            "IsOpen",
            typeof(bool),
            typeof(ViewDesignerNotice),
            new PropertyMetadata(true));

        /// <summary>
        /// The identifier for the <see cref="ShowCloseButton" /> property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="ShowCloseButton" />
        /// dependency property.
        /// </value>
        public static readonly DependencyProperty ShowCloseButtonProperty =
            DependencyProperty.Register(
            "ShowCloseButton",
            typeof(bool),
            typeof(ViewDesignerNotice),
            new PropertyMetadata(true));

        /// <summary>
        /// The identifier for the <see cref="Title" /> property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="Title" />
        /// dependency property.
        /// </value>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(
            "Title",
            typeof(string),
            typeof(ViewDesignerNotice),
            new PropertyMetadata(null));

        /// <summary>
        /// The identifier for the <see cref="RelativeTo" /> property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="RelativeTo" />
        /// dependency property.
        /// </value>
        public static readonly DependencyProperty RelativeToProperty =
            DependencyProperty.Register(
            "RelativeTo",
            typeof(UIElement),
            typeof(ViewDesignerNotice),
            new PropertyMetadata(null));

        /// <summary>
        /// The identifier for the <see cref="IconTemplate" /> property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="IconTemplate" />
        /// dependency property.
        /// </value>
        public static readonly DependencyProperty IconTemplateProperty =
            DependencyProperty.Register(
            "IconTemplate",
            typeof(DataTemplate),
            typeof(ViewDesignerNotice),
            new PropertyMetadata(null));

        /// <summary>
        /// The identifier for the <see cref="IsIconVisible" /> property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="IsIconVisible" />
        /// dependency property.
        /// </value>
        public static readonly DependencyProperty IsIconVisibleProperty =
            DependencyProperty.Register(
            "IconVisible",
            typeof(bool),
            typeof(ViewDesignerNotice),
            new PropertyMetadata(false));

        /// <summary>
        /// The identifier for the <see cref="DismissOnInteraction" /> property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="DismissOnInteraction" />
        /// dependency property.
        /// </value>
        public static readonly DependencyProperty DismissOnInteractionProperty =
            DependencyProperty.Register(
            "DismissOnInteraction",
            typeof(bool),
            typeof(ViewDesignerNotice),
            new PropertyMetadata(false));

        /// <summary>
        /// The identifier for the <see cref="OnDismiss" /> property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="OnDismiss" />
        /// dependency property.
        /// </value>
        public static readonly DependencyProperty OnDismissProperty =
            DependencyProperty.Register(
            "OnDismiss",
            typeof(ICommand),
            typeof(ViewDesignerNotice),
            new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets whether the notice is open.
        /// </summary>
        /// <value>
        /// True if the notice is open; otherwise, False (if hidden).
        /// </value>
        public bool IsOpen
        {
            // Defaults to true, so a notice shows as soon as it is created unless set otherwise.
            // The cast cannot fail because the registered type and default are bool.
            get { return (bool)GetValue(IsOpenProperty); }

            // Keep this setter to a bare SetValue call. XAML, bindings and styles set the value
            // through the property identifier and never run this wrapper, so extra logic here
            // would be skipped.
            set { SetValue(IsOpenProperty, value); }
        }


        /// <summary>
        /// Gets or sets whether the CLOSE icon is visible.
        /// </summary>
        /// <value>
        /// True if the CLOSE icon is visible;
        /// otherwise, False (if hidden).
        /// </value>
        public bool ShowCloseButton
        {
            // Defaults to true, so the close button shows unless it is turned off.
            get { return (bool)GetValue(ShowCloseButtonProperty); }

            set { SetValue(ShowCloseButtonProperty, value); }
        }


        /// <summary>
        /// Gets or sets the title text.
        /// </summary>
        /// <value>
        /// An instance of <see cref="string" /> containing the title text.
        /// </value>
        public string Title
        {
            // Returns null until a title is set, because the registered default is null.
            get { return (string)GetValue(TitleProperty); }

            set { SetValue(TitleProperty, value); }
        }


        /// <summary>
        /// Gets or sets the anchor point.
        /// </summary>
        /// <value>
        /// An instance of <see cref="UIElement" /> containing
        /// the anchor point.
        /// </value>
        public UIElement RelativeTo
        {
            get
            {
                // Null by default, meaning the notice has no anchor element.
                return (UIElement)GetValue(RelativeToProperty);
            }

            set
            {
                SetValue(RelativeToProperty, value);
            }
        }


        /// <summary>
        /// Gets or sets the optional icon template.
        /// </summary>
        /// <value>
        /// An instance of <see cref="DataTemplate" /> containing the
        /// optional icon template..
        /// </value>
        public DataTemplate IconTemplate
        {
            get
            {
                // Null by default, because the icon template is optional.
                return (DataTemplate)GetValue(IconTemplateProperty);
            }

            set
            {
                SetValue(IconTemplateProperty, value);
            }
        }


        /// <summary>
        /// Gets or sets whether the icon area is visible.
        /// </summary>
        /// <value>
        /// True if the icon area is visible; otherwise, False (if hidden).
        /// </value>
        public bool IsIconVisible
        {
            get
            {
                // Defaults to false and is not derived from IconTemplate. Assigning a template
                // leaves this false until it is set explicitly.
                return (bool)GetValue(IsIconVisibleProperty);
            }

            set
            {
                SetValue(IsIconVisibleProperty, value);
            }
        }


        /// <summary>
        /// Gets or sets whether the notice should be automatically dismissed
        /// upon user interaction.
        /// </summary>
        /// <value>
        /// True if the notice should be automatically dismissed upon user
        /// interaction; otherwise, False (if not related to interaction).
        /// </value>
        public bool DismissOnInteraction
        {
            get
            {
                // Defaults to false, so interaction alone does not dismiss a notice unless this is
                // turned on.
                return (bool)GetValue(DismissOnInteractionProperty);
            }

            set
            {
                SetValue(DismissOnInteractionProperty, value);
            }
        }


        /// <summary>
        /// Gets or sets the optional action.
        /// </summary>
        /// <value>
        /// An instance of <see cref="ICommand" /> to execute when the
        /// notice gets dismissed.
        /// </value>
        public ICommand OnDismiss
        {
            get
            {
                // Null by default. Code that runs this command must allow for no command being
                // set.
                return (ICommand)GetValue(OnDismissProperty);
            }

            set
            {
                SetValue(OnDismissProperty, value);
            }
        }
    }
}
