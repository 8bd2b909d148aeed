namespace Infragistics.Prototypes.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Represents a check box with an adjustable box size, position, and content.
    /// </summary>
    public class CustomCheckBox : CheckBox
    {
        #region Constants

        /// <summary>
        /// Identifies the ContentPosition dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentPositionProperty = DependencyProperty.Register(
            "ContentPosition", typeof(HorizontalPosition), typeof(CustomCheckBox), new PropertyMetadata(HorizontalPosition.Left, OnContentPositionChanged));

        /// <summary>
        /// Identifies the ContentVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentVisibilityProperty = DependencyProperty.Register(
            "ContentVisibility", typeof(Visibility), typeof(CustomCheckBox), new PropertyMetadata(Visibility.Visible, OnContentVisibilityChanged));

        /// <summary>
        /// Identifies the BoxWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty BoxWidthProperty = DependencyProperty.Register(
            "BoxWidth", typeof(double), typeof(CustomCheckBox), new PropertyMetadata(16d));

        /// <summary>
        /// Identifies the BoxHeight dependency property.
        /// </summary>
        public static readonly DependencyProperty BoxHeightProperty = DependencyProperty.Register(
            "BoxHeight", typeof(double), typeof(CustomCheckBox), new PropertyMetadata(16d));

        /// <summary>
        /// Identifies the BoxMinMeasure dependency property.
        /// </summary>
        public static readonly DependencyProperty BoxMinMeasureProperty = DependencyProperty.Register(
            "BoxMinMeasure", typeof(double), typeof(CustomCheckBox), new PropertyMetadata(16d));

        /// <summary>
        /// Identifies the BoxMeasureContentHeightRelation dependency property.
        /// </summary>
        public static readonly DependencyProperty BoxMeasureContentHeightRelationProperty = DependencyProperty.Register(
            "BoxMeasureContentHeightRelation", typeof(double), typeof(CustomCheckBox), new PropertyMetadata(.5));

        /// <summary>
        /// Identifies the BoxMargin dependency property. 
        /// </summary>
        public static readonly DependencyProperty BoxMarginProperty = DependencyProperty.Register(
            "BoxMargin", typeof(Thickness), typeof(CustomCheckBox), new PropertyMetadata(new Thickness()));
        #endregion

        #region Private Members

        /// <summary>
        /// The presenter element in this control's default template.
        /// </summary>
        private FrameworkElement _presenter;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the size of the checkbox's visual box.
        /// </summary>
        public double BoxHeight
        {
            get { return (double)GetValue(BoxHeightProperty); }
            set { SetValue(BoxHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the margin between the checkbox's visual box and its content.
        /// </summary>
        public Thickness BoxMargin
        {
            get { return (Thickness)GetValue(BoxMarginProperty); }
            set { SetValue(BoxMarginProperty, value); }
        }

        /// <summary>
        /// Gets or sets a coeficient of multiplication 
        /// between the visual check box dimentions and a arranged content height. 
        /// </summary>
        public double BoxMeasureContentHeightRelation
        {
            get { return (double)GetValue(BoxMeasureContentHeightRelationProperty); }
            set { SetValue(BoxMeasureContentHeightRelationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimal size of the visual box's width and height.
        /// It is used when the content height is too small.
        /// </summary>
        public double BoxMinMeasure
        {
            get { return (double)GetValue(BoxMinMeasureProperty); }
            set { SetValue(BoxMinMeasureProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width of the checkbox's visual box.
        /// </summary>
        public double BoxWidth
        {
            get { return (double)GetValue(BoxWidthProperty); }
            set { SetValue(BoxWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the position of the checkbox's content relative to visual box. 
        /// </summary>
        public HorizontalPosition ContentPosition
        {
            get { return (HorizontalPosition)GetValue(ContentPositionProperty); }
            set { SetValue(ContentPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the visibility of the checkbox's content.
        /// </summary>
        public Visibility ContentVisibility
        {
            get { return (Visibility)GetValue(ContentVisibilityProperty); }
            set { SetValue(ContentVisibilityProperty, value); }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Get the presenter element and updates this control.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this._presenter = this.GetTemplateChild("contentPresenter") as FrameworkElement;

            this.Update();
        }
        #endregion

        #region Protected Methods

        /// <summary>
        ///  The base measure calculation using BoxWidth and BoxSize.
        /// </summary>
        /// <param name="availableSize">The available size</param>
        /// <returns>The measured size.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Without a presenter, or with the content collapsed, the box takes the whole
            // available size and loses its margin, and measuring falls back to the base control.
            if (this._presenter == null || this.ContentVisibility == Visibility.Collapsed)
            {
                this.BoxMargin = new Thickness();
                this.BoxWidth = availableSize.Width;
                this.BoxHeight = availableSize.Height;
                return base.MeasureOverride(availableSize);
            }

            // The presenter gets the width left after the box. BoxWidth here still holds the value
            // from the previous pass, because it is only recomputed on the next line.
            this._presenter.Measure(new Size(availableSize.Width - this.BoxWidth, availableSize.Height));

            // Size checkbox according to child's height (not less than BoxMinMeasure)
            var boxMeasure = this._presenter.DesiredSize.Height * this.BoxMeasureContentHeightRelation;
            // The box is always square. It is the content height times the relation, but never
            // less than BoxMinMeasure: with the defaults, content 40 high gives 40 * 0.5 = 20, and
            // content 20 high gives 10, so the box stays at 16.
            this.BoxWidth = this.BoxHeight = boxMeasure > this.BoxMinMeasure ? boxMeasure : this.BoxMinMeasure;

            // Content shorter than the box: there is no margin and the box height sets the
            // control's height. For example, text 14 high with a 16 box gives a height of 16.
            if (this._presenter.DesiredSize.Height < this.BoxWidth)
            {
                this.BoxMargin = new Thickness();

                return new Size(this.BoxWidth + this._presenter.DesiredSize.Width, this.BoxHeight);
            }

            // Center in Y
            double verticalMargin = (this._presenter.DesiredSize.Height - this.BoxHeight) / 2;
            // The side margins are half the vertical centering margin. For example, content 40
            // high with a 20 box gives a top margin of 10 and side margins of 5.
            var margin = verticalMargin / 2;

            var textBlock = this._presenter as TextBlock;
            if (textBlock != null)
            {
                // For text content, the box's bottom is aligned one unit below the baseline
                // instead of centered, but only when the baseline is at least 3 below the box
                // height. For example, baseline 30, padding 0 and box 20 give 30 >= 23, so the top
                // margin is 30 - 20 + 1 = 11.
                if (textBlock.BaselineOffset + this.Padding.Top >= this.BoxHeight + 3)
                {
                    verticalMargin = textBlock.BaselineOffset + this.Padding.Top - this.BoxHeight + 1;
                }
            }

            this.BoxMargin = new Thickness(margin, verticalMargin, margin, 0);

            // The width includes both side margins. The height is the content height alone; the
            // top margin is not added to it.
            return new Size(this.BoxWidth + this._presenter.DesiredSize.Width + this.BoxMargin.Left + this.BoxMargin.Right,
                this._presenter.DesiredSize.Height);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Updates this control when the content visibility changes.
        /// </summary>
        /// <param name="d">
        /// The d.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void OnContentVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CustomCheckBox)d).Update();
        }

        /// <summary>
        /// Updates this control when the content position changes.
        /// </summary>
        /// <param name="d">
        /// The d.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void OnContentPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CustomCheckBox)d).Update();
        }

        /// <summary>
        /// Updates the control.
        /// </summary>
        private void Update()
        {
            // The property callbacks can run before the template is applied. OnApplyTemplate calls
            // Update again once the presenter exists.
            if (this._presenter != null)
            {
                // Left puts the content in column 0; any other position puts it in column 2.
                Grid.SetColumn(this._presenter, this.ContentPosition == HorizontalPosition.Left ? 0 : 2);
                this._presenter.Visibility = this.ContentVisibility;
            }
        }
        #endregion
    }
}
