/*
 * A search field whose template supplies the text entry and a close button; Text, WatermarkText
 * and CornerRadius are dependency properties for the template to bind. OnApplyTemplate finds the
 * close button and the watermarked text box. A click on the close button empties Text and moves
 * focus back to the text box.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
    public class SearchBox : Control
    {
        #region Dependency Properties

        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
            "CornerRadius", typeof(CornerRadius), typeof(SearchBox), new PropertyMetadata(new CornerRadius()));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(SearchBox), new PropertyMetadata(null));

        public static readonly DependencyProperty WatermarkTextProperty = DependencyProperty.Register(
            "WatermarkText", typeof(string), typeof(SearchBox), new PropertyMetadata(null));

        #endregion

        #region Properties

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string WatermarkText
        {
            get { return (string)GetValue(WatermarkTextProperty); }
            set { SetValue(WatermarkTextProperty, value); }
        }

        /// <summary>
        /// Runs the search of visual children on each read rather than caching a field, so it
        /// reflects the current template.
        /// </summary>
        public TextBlock WatermarkTextBlock
        {
            get { return this.FindVisualChildByType<TextBlock>(x => x.Name == "WatermarkTextBlock", false); }
        }

        #endregion

        #region Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Both parts are optional. The as casts leave a field null when a part is absent or of
            // another type, and later code checks for null.
            _watermark = GetTemplateChild("Watermark") as WatermarkedTextBox;
            _closeButton = GetTemplateChild("Close") as Button;
            if (_closeButton != null)
            {
                _closeButton.Click += CloseClick;
            }
        }

        private void CloseClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Skipping null or empty text means a null Text stays null instead of becoming an
            // empty string.
            if (!string.IsNullOrEmpty(Text))
            {
                Text = string.Empty;
            }

            // Focus moves back to the watermarked box so that a new search can be typed straight
            // away.
            if (_watermark != null)
            {
                _watermark.Focus();
            }
        }
        #endregion

        #region Fields

        private Button _closeButton;
        private WatermarkedTextBox _watermark;

        #endregion

    }
}
