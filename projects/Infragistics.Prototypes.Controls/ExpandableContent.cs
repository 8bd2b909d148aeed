using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Enables the user to display the content item with only a part of its height visible.
    /// </summary>
    /// <example>
    /// Basic Usage: 
    ///  <code>
    ///  &lt;Grid&gt;
    ///     &lt;edc:ExpandableComboBox&gt;
    ///         &lt;edc:ExpandableComboBox.ItemsSource&gt;
    ///             &lt;collections:ArrayList&gt;
    ///                 &lt;system:String&gt;three&lt;/system:String&gt;
    ///                 &lt;system:String&gt;four&lt;/system:String&gt;
    ///                 &lt;system:String&gt;five&lt;/system:String&gt;
    ///             &lt;/collections:ArrayList&gt;
    ///         &lt;/edc:ExpandableComboBox.ItemsSource&gt;
    ///     &lt;/edc:ExpandableComboBox&gt;
    ///     &lt;edc:ExpandableContent VerticalAlignment=&quot;Top&quot; HorizontalAlignment=&quot;Center&quot; HeightPercentage=&quot;0.1&quot;&gt;
    ///         &lt;edc:ExpandableContent.Content&gt;
    ///             &lt;ScrollViewer&gt;
    ///                 &lt;StackPanel Orientation=&quot;Horizontal&quot; HorizontalAlignment=&quot;Left&quot; VerticalAlignment=&quot;Center&quot;&gt;
    ///                     &lt;TextBlock Text=&quot;{Binding SelectedItem, ElementName=myComboBox}&quot; Margin=&quot;0,0,10,0&quot; /&gt;
    ///                     &lt;TextBlock Text=&quot;{Binding SelectedItem, ElementName=myComboBox}&quot; Margin=&quot;0,0,10,0&quot; /&gt;
    ///                 &lt;/StackPanel&gt;
    ///             &lt;/ScrollViewer&gt;
    ///         &lt;/edc:ExpandableContent.Content&gt;
    ///     &lt;/edc:ExpandableContent&gt;
    /// &lt;/Grid&gt;
    /// </code>
    /// <para>
    /// In the example above ExpandableContent shows only the part of its content given by the HeightPercentage property; a value of 1 or more shows the whole content.
    /// </para>
    /// </example>
    public class ExpandableContent : ContentControl
    {
        /// <summary>
        /// The identifier for the
        /// <see cref="HeightPercentage"/>
        /// dependency property.
        /// </summary>
        public static readonly DependencyProperty HeightPercentageProperty =
            DependencyProperty.Register("HeightPercentage", typeof(double), typeof(ExpandableContent), new PropertyMetadata((double)1, OnChange));

        /// <summary>
        /// The original content, kept while it is hosted inside _wrapper.
        /// </summary>
        private UIElement _content;
        private Canvas _wrapper;
        private RectangleGeometry _clip;

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="ExpandableContent"/>
        ///  class.
        /// </summary>
        public ExpandableContent()
        {
            // One wrapper and one clip are created per instance and reused on every wrap.
            this._wrapper = new Canvas();
            this._clip = new RectangleGeometry();
            this.SizeChanged += (sender, e) =>
            {
                if (e.PreviousSize.Width != e.NewSize.Width)
                {
                    this.HeightUpdate();
                }
            };
        }

        /// <summary>
        /// Gets or sets the height of the content expressed as percentage of its actual height.
        /// </summary>
        public double HeightPercentage
        {
            get { return (double)GetValue(HeightPercentageProperty); }
            set { SetValue(HeightPercentageProperty, value); }
        }

        /// <summary>
        /// Called when the content of a System.Windows.Controls.ContentControl changes.
        /// </summary>
        /// <param name="oldContent">The old value of the System.Windows.Controls.ContentControl.Content property.</param><param name="newContent">The new value of the System.Windows.Controls.ContentControl.Content property.</param>
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            this.HeightUpdate();
        }

        private static void OnChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ExpandableContent)d).HeightUpdate();
        }

        /// <summary>
        /// Below 1, the content goes into a clipped Canvas, which does not constrain its child. It
        /// is measured at the current width with unbounded height, and only the given fraction
        /// stays visible. For example, a desired height of 400 at 0.25 gives Height 100 and a clip
        /// of (0, 0, width, 100). At 1 or more, the content is restored and Height is set back to
        /// automatic.
        /// </summary>
        private void HeightUpdate()
        {
            if (this.HeightPercentage < 1)
            {
                this.WrapContent();
                // Content that is not a UIElement is never wrapped, and its height is left as is.
                if (_content == null)
                {
                    return;
                }

                this._content.Measure(new Size(this.ActualWidth, double.PositiveInfinity));

                this.Height = this._content.DesiredSize.Height * this.HeightPercentage;
                this._clip.Rect = new Rect(0, 0, this.ActualWidth, this.Height);
            }
            else
            {
                this.UnwrappContent();
                this.Height = double.NaN;
            }
        }

        private void UnwrappContent()
        {
            // Setting Content below re-enters HeightUpdate through OnContentChanged. This guard,
            // and the one in WrapContent, end that re-entry.
            if (this.Content != this._wrapper)
            {
                return;
            }

            // The wrapper must release the content before it becomes Content again, since an
            // element can have only one parent.
            this._wrapper.Children.Clear();
            this.Content = this._content;
        }

        private void WrapContent()
        {
            if (this.Content == this._wrapper)
            {
                return;
            }

            this._content = this.Content as UIElement;
            if (_content != null)
            {
                this.Content = this._wrapper;
                this._wrapper.Children.Clear();
                this._wrapper.Children.Add(_content);
            }

            this._wrapper.Clip = this._clip;
        }
    }
}
