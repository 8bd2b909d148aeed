namespace Infragistics.Prototypes.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using Infragistics.Prototypes.Model.Views.Controls;

    /// <summary>
    /// Provides an <see cref="Icon"/> view in the UI for optional creating icons from the repository icon control and other custom representation.
    /// The CustomIcon was designed to have a simple interface, where the user can generate the icon using two ways:
    /// 1) setting a catalogId (in this case the icon will be resolved from the repository 'icon catalog');
    /// 2) or setting properties for a specific application design e.g. (Stroke="Black" StrokeThickness="1" Fill="White" 
    ///    PathData="M 0 9L 0 5L 3 9L 11 1L 15 5L 6 14L 0 9 Z M 0 0L 0 0 Z M 16 16L 16 16 Z"/>
    /// </summary>
    public class CustomIcon : Control
    {
        #region Fields

        public static readonly DependencyProperty StrokeProperty =
            DependencyProperty.Register("Stroke", typeof(Brush), typeof(CustomIcon), null);

        public static readonly DependencyProperty FillProperty =
            DependencyProperty.Register("Fill", typeof(Brush), typeof(CustomIcon), null);

        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.Register("StrokeThickness", typeof(double), typeof(CustomIcon), new PropertyMetadata(0.0));

        public static readonly DependencyProperty PathDataProperty =
            DependencyProperty.Register("PathData", typeof(string), typeof(CustomIcon), new PropertyMetadata(PathDataChanged));

        public static readonly DependencyProperty CatalogIdProperty = DependencyProperty.Register("CatalogId", typeof(string), typeof(CustomIcon), null);

        #endregion
        #region Private Fields

        private Panel _root;

        private Path _path;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomIcon"/> class. 
        /// </summary>
        public CustomIcon()
        {
            this.DefaultStyleKey = typeof(CustomIcon);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a brush used to fill the path.
        /// </summary>
        public Brush Fill
        {
            get { return (Brush)this.GetValue(FillProperty); }
            set { this.SetValue(FillProperty, value); }
        }

        public Brush Stroke
        {
            get
            {
                return (Brush)GetValue(StrokeProperty);
            }

            set
            {
                SetValue(StrokeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a string defining the shape of the path, using the Path Mini-Language.
        /// </summary>
        public string PathData
        {
            get { return (string)this.GetValue(PathDataProperty); }
            set { this.SetValue(PathDataProperty, value); }
        }

        public string CatalogId
        {
            get { return (string)GetValue(CatalogIdProperty); }
            set { SetValue(CatalogIdProperty, value); }
        }

        public double StrokeThickness
        {
            get
            { return (double)GetValue(StrokeThicknessProperty); }

            set
            { SetValue(StrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Overrides the base - OnApplyTemplate.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The direct cast throws if the Root part is not a Panel. A missing part gives null,
            // which UpdateContent tolerates.
            this._root = (Panel)this.GetTemplateChild("Root");
            this.UpdateContent();
        }
        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Transforms a CustomIcon to the Icon model with a string reference to catalog CustomIcon
        /// The instance properties like Fill, Stroke, Path and other will be ignored in the serialization process.
        /// </summary>
        /// <returns>The <see cref="Icon"/>.</returns>
        public Icon ToIcon()
        {
            // Only the catalog id is carried into the model; null becomes an empty string.
            return new Icon(){CatalogId = this.CatalogId ?? string.Empty};
        }
        #endregion

        #region Methods

        /// <summary>
        /// Updates the path data.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void PathDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CustomIcon icon = (CustomIcon)d;
            icon.UpdateContent();
        }

        /// <summary>
        /// Updates the content.
        /// </summary>
        private void UpdateContent()
        {
            // Until the template supplies Root, nothing is built. Empty PathData returns early and
            // leaves any previously built path in place.
            if (this._root == null || string.IsNullOrEmpty(this.PathData))
            {
                return;
            }

            // Only one generated path is kept in Root; the old one is removed before its
            // replacement is added.
            if (this._path != null)
            {
                this._path.ClearValue(Shape.FillProperty);
                this._root.Children.Remove(this._path);
            }

            // The path data is spliced into the markup. Two zero-length segments at 0,0 and 26,26
            // make the geometry's bounds always cover that square, so uniform stretching keeps
            // small icons in proportion to one another instead of filling the control.
            this._path = (Path)XamlReader.Load("<Path xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"" + " Data=\"" + this.PathData + @" M 0 0 L 0 0 M 26 26 L 26 26""" + " Stretch=\"Uniform\" VerticalAlignment=\"Center\" HorizontalAlignment=\"Center\" />");

            // Fill, Stroke and StrokeThickness are bound to this control, so changing them updates
            // the existing path. Only a PathData change rebuilds it.
            this._path.SetBinding(Shape.FillProperty, new Binding("Fill") { Source = this });
            this._path.SetBinding(Shape.StrokeProperty, new Binding("Stroke") { Source = this });
            this._path.SetBinding(Shape.StrokeThicknessProperty, new Binding("StrokeThickness") { Source = this });
            this._root.Children.Add(this._path);
        }

        #endregion
    }
}
