namespace Infragistics.Prototypes.Updater.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    [TemplatePart(Name = "TitleContent", Type = typeof(ContentControl))]
    public class MultilineButton : Button
    {
        private const string TitleContentName = "TitleContent";

        /// <summary>
        /// Identifies the Title dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty
            = DependencyProperty.Register(
                "Title",
                typeof(object),
                typeof(MultilineButton),
                null);
        /// <summary>
        /// Identifies the TitleFontFamily dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleFontFamilyProperty
            = DependencyProperty.Register(
                "TitleFontFamily",
                typeof(FontFamily),
                typeof(MultilineButton),
                null);

        /// <summary>
        /// Identifies the TitleFontWeight dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleFontWeightProperty
            = DependencyProperty.Register(
                "TitleFontWeight",
                typeof(FontWeight),
                typeof(MultilineButton),
                null);

        /// <summary>
        /// Identifies the TitleFontSize dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleFontSizeProperty
            = DependencyProperty.Register(
                "TitleFontSize",
                typeof(double),
                typeof(MultilineButton),
                null);

        /// <summary>
        /// Identifies the TitleFontStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleFontStyleProperty
            = DependencyProperty.Register(
                "TitleFontStyle",
                typeof(FontStyle),
                typeof(MultilineButton),
                null);

        /// <summary>
        /// Identifies the TitleForeground dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleForegroundProperty
            = DependencyProperty.Register(
                "TitleForeground",
                typeof(Brush),
                typeof(MultilineButton),
                null);

        /// <summary>
        /// Initializes a new instance of the <see cref="MultilineButton"/> class.
        /// </summary>
        public MultilineButton()
        {
            this.DefaultStyleKey = typeof(MultilineButton);

            this.TitleFontFamily = new FontFamily("Arial");
            this.TitleFontSize = 12;
        }

        /// <summary>
        /// Gets or sets the title of the button.
        /// </summary>
        /// <value>The title.</value>
        public object Title
        {
            get { return this.GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font family used in the Title part of the <see cref="MultilineButton"/>.
        /// </summary>
        /// <value>The font family.</value>
        public FontFamily TitleFontFamily
        {
            get { return (FontFamily)this.GetValue(TitleFontFamilyProperty); }
            set { this.SetValue(TitleFontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font weight used in the Title part of the <see cref="MultilineButton"/>.
        /// </summary>
        /// <value>The font weight.</value>
        public FontWeight TitleFontWeight
        {
            get { return (FontWeight)this.GetValue(TitleFontWeightProperty); }
            set { this.SetValue(TitleFontWeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of the font used in the Title part of the <see cref="MultilineButton"/>.
        /// </summary>
        /// <value>The size of the font.</value>
        public double TitleFontSize
        {
            get { return (double)this.GetValue(TitleFontSizeProperty); }
            set { this.SetValue(TitleFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font style used in the Title part of the <see cref="MultilineButton"/>.
        /// </summary>
        /// <value>The font style.</value>
        public FontStyle TitleFontStyle
        {
            get { return (FontStyle)this.GetValue(TitleFontStyleProperty); }
            set { this.SetValue(TitleFontStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground brush of the Title part of the <see cref="MultilineButton"/>.
        /// </summary>
        /// <value>The foreground brush.</value>
        public Brush TitleForeground
        {
            get { return (Brush)this.GetValue(TitleForegroundProperty); }
            set { this.SetValue(TitleForegroundProperty, value); }
        }

        internal virtual void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.ApplyTemplate();
        }
    }
}
