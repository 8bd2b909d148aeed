using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{    using global::System;

	/// <summary>
	/// Derived from System.Windows.Controls.Buton, 
	/// allows the Content property to be set to a simple string without reinterpretation (newlines, spaces, etc)
	/// </summary>
	[TemplatePart(Name = TitleContentName, Type = typeof(ContentControl))]
    public class MultilineButton : Button
    {
        #region const, ctor

        /// <summary>
        /// The template is expected to contain a ContentControl with this name.
        /// </summary>
        private const string TitleContentName = "TitleContent";

		/// <summary>
		/// Creates a new MultilineButton
		/// </summary>
        public MultilineButton()
        {
			// Selects the default style keyed on this type instead of Button's style.
			base.DefaultStyleKey = typeof(MultilineButton);
            // The title properties register no default, so these two get one here. Because they
            // are local values, style setters for them do not take effect. TitleFontWeight,
            // TitleFontStyle and TitleForeground get no value here.
            this.TitleFontFamily = new FontFamily("Arial");
            this.TitleFontSize = 12;
        }

        #endregion const, ctor

        #region properties

        #region Title

        /// <summary>
        /// This is a proxy property to the Content. Use this instead of Content if you will be sharing the Content between complex controls.
        /// This property is actually used as the content in the button template.
        /// </summary>
        public object Title
        {
            // Kept apart from Content. The template displays Title, so setting only Content does
            // not change the title.
            get { return this.GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Identifies the Title dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
			DependencyProperty.Register("Title", typeof(object), typeof(MultilineButton), null);

        #endregion //Title

        #region Title font/style/size etc

        #region FontFamily

        /// <summary>
        /// Title FontFamily
        /// </summary>
        public FontFamily TitleFontFamily
        {
            get { return (FontFamily)this.GetValue(TitleFontFamilyProperty); }
            set { this.SetValue(TitleFontFamilyProperty, value); }
        }

        /// <summary>
        /// Identifies the TitleFontFamily dependency property.
        /// </summary>
		public static readonly DependencyProperty TitleFontFamilyProperty =
			DependencyProperty.Register("TitleFontFamily", typeof(FontFamily), typeof(MultilineButton), null);

        #endregion //FontFamily

        #region FontWeight

        /// <summary>
        /// Title FontWeight
        /// </summary>
        public FontWeight TitleFontWeight
        {
            get { return (FontWeight)this.GetValue(TitleFontWeightProperty); }
            set { this.SetValue(TitleFontWeightProperty, value); }
        }

        /// <summary>
        /// Identifies the TitleFontWeight dependency property.
        /// </summary>
		public static readonly DependencyProperty TitleFontWeightProperty =
			DependencyProperty.Register("TitleFontWeight", typeof(FontWeight), typeof(MultilineButton), null);

        #endregion //FontWeight

        #region FontSize

        /// <summary>
        /// Title FontSize
        /// </summary>
        public double TitleFontSize
        {
            get { return (double)this.GetValue(TitleFontSizeProperty); }
            set { this.SetValue(TitleFontSizeProperty, value); }
        }

        /// <summary>
        /// Identifies the TitleFontSize dependency property.
        /// </summary>
		public static readonly DependencyProperty TitleFontSizeProperty =
			DependencyProperty.Register("TitleFontSize", typeof(double), typeof(MultilineButton), null);

        #endregion //FontSize

        #region FontStyle

        /// <summary>
        /// Title FontStyle
        /// </summary>
        public FontStyle TitleFontStyle
        {
            get { return (FontStyle)this.GetValue(TitleFontStyleProperty); }
            set { this.SetValue(TitleFontStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the TitleFontStyle dependency property.
        /// </summary>
		public static readonly DependencyProperty TitleFontStyleProperty =
			DependencyProperty.Register("TitleFontStyle", typeof(FontStyle), typeof(MultilineButton), null);

        #endregion //FontStyle

        #region Foreground

        /// <summary>
        /// Title Foreground
        /// </summary>
        public Brush TitleForeground
        {
            get { return (Brush)this.GetValue(TitleForegroundProperty); }
            set { this.SetValue(TitleForegroundProperty, value); }
        }

        /// <summary>
        /// Identifies the TitleForeground dependency property.
        /// </summary>
		public static readonly DependencyProperty TitleForegroundProperty =
			DependencyProperty.Register("TitleForeground", typeof(Brush), typeof(MultilineButton), null);

        #endregion //Foreground

        #endregion //Title font/style/size etc

        #endregion //properties




		internal virtual void OnLoaded(object sender, RoutedEventArgs e)
		{
			base.ApplyTemplate();
		}
    }
}
