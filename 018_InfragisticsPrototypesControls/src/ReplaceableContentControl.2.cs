using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// ContentControl to replace its content with a content defined by the <see cref="ResourceKey"/> property.
    /// </summary>
    public class ReplaceableContentControl : Control
    {
        /// <summary>
        /// Identifies the <see cref="ResourceKey"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ResourceKeyProperty = DependencyProperty.Register("ResourceKey", typeof(string), typeof(ReplaceableContentControl), new PropertyMetadata(ResourceKeyChanged));

        /// <summary>
        /// Identifies the <see cref="Text"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ReplaceableContentControl), new PropertyMetadata(null));

        private Panel _root;
        private ContentControl _contentControl;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReplaceableContentControl"/> class.
        /// </summary>
        public ReplaceableContentControl()
        {
            // Makes the control pick up its implicit default style.
            DefaultStyleKey = typeof(ReplaceableContentControl);
        }

        /// <summary>
        /// Gets or sets the resource key to identify the template.
        /// </summary>
        public string ResourceKey
        {
            get
            {
                return (string)GetValue(ResourceKeyProperty);
            }
            set
            {
                SetValue(ResourceKeyProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a string used for demontration purpoce by the template.
        /// </summary>
        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// Gets the resource identified by the <see cref="ResourceKey"/> poperty.
        /// </summary>
        public object Resource
        {
            get
            {
                // Looks only in the application-level resources, never in the control's own or an
                // ancestor's resources.
                return Application.Current.Resources[ResourceKey];
            }
        }

        /// <summary>
        /// Builds the control visual structure.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The cast throws if Root is not a Panel. When the part is missing, _root is null and
            // UpdateContent does nothing.
            _root = (Panel)GetTemplateChild("Root");
            UpdateContent();
        }

        private static void ResourceKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ReplaceableContentControl)d).UpdateContent();
        }

        /// <summary>
        /// Runs both on a key change and on template application. A key set before the template
        /// exists takes effect only in OnApplyTemplate. A null or empty key leaves the current
        /// content in place.
        /// </summary>
        private void UpdateContent()
        {
            if (_root != null && !string.IsNullOrEmpty(ResourceKey))
            {
                if (_contentControl != null)
                {
                    // The previous content control is emptied and removed before its replacement
                    // is added, so at most one of them lives in Root.
                    _contentControl.ClearValue(ContentControl.ContentTemplateProperty);
                    _root.Children.Remove(_contentControl);
                }
                _contentControl = new ContentControl
                    {
                        Template = (ControlTemplate)Resource,
                        VerticalAlignment = VerticalAlignment.Stretch,
                        HorizontalAlignment = HorizontalAlignment.Stretch
                    };
                _root.Children.Add(_contentControl);
            }
        }
    }
}
