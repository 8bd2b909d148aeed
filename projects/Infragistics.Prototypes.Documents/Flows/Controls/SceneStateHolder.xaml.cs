/*
 * Displays a Scene at a fixed design size of 430 by 322.5: the scene image as the backdrop, with
 * the Thumbnail image sized, offset, transformed and projected inside it according to the scene's
 * thumbnail settings. A change to either dependency property rebuilds all content through
 * UpdateContent. A size change only rescales LayoutRoot, so the layout itself is never recomputed
 * for the real size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace Infragistics.Prototypes.Documents.Flows.Controls
{
    public partial class SceneStateHolder : UserControl
    {

        public static readonly DependencyProperty ThumbnailProperty = DependencyProperty.Register("Thumbnail", typeof(ImageSource), typeof(SceneStateHolder), new PropertyMetadata(null, OnThumbnailChanged));
        public ImageSource Thumbnail
        {
            get
            {
                return (ImageSource)GetValue(ThumbnailProperty);
            }
            set
            {
                SetValue(ThumbnailProperty, value);
            }
        }

        public static readonly DependencyProperty SceneProperty = DependencyProperty.Register("Scene", typeof(Scene), typeof(SceneStateHolder), new PropertyMetadata(null, OnSceneChanged));

        public Scene Scene
        {
            get
            {
                return (Scene)GetValue(SceneProperty);
            }
            set
            {
                SetValue(SceneProperty, value);
            }
        }


        /// <summary>
        /// These are design coordinates. The thumbnail size and margin taken from Scene are in
        /// these units, and OnSizeChanged scales the result to the actual size.
        /// </summary>
        private const double DefaultWidth = 430;
        private const double DefaultHeight = 322.5;

        public SceneStateHolder()
        {
            InitializeComponent();
            this.SizeChanged += OnSizeChanged;
        }

        /// <summary>
        /// Both property callbacks rebuild everything, so setting Scene and then Thumbnail runs
        /// UpdateContent twice.
        /// </summary>
        private static void OnSceneChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var stateHolder = ((SceneStateHolder)sender);
            stateHolder.UpdateContent();
        }

        private static void OnThumbnailChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var stateHolder = ((SceneStateHolder)sender);
            stateHolder.UpdateContent();
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Each axis is scaled on its own, so the aspect ratio is not preserved. For example,
            // 860 by 322.5 gives ScaleX 2 and ScaleY 1.
            var ratioTransform = new ScaleTransform
            {
                ScaleX = ((SceneStateHolder)sender).ActualWidth / DefaultWidth,
                ScaleY = ((SceneStateHolder)sender).ActualHeight / DefaultHeight
            };

            LayoutRoot.RenderTransform = ratioTransform;
        }

        private void UpdateContent()
        {
            ThumbnailImage.Source = Thumbnail;
            LoadSceneImage(Scene.Image);
            
            // The scene image is pinned to the design size and grows only through the LayoutRoot
            // scale.
            this.SceneImage.Width = DefaultWidth;
            this.SceneImage.Height = DefaultHeight;

            if (Scene.Transform != null)
            {
                // A new transform is built with only the scale, rotation and skew copied.
                // Translation and center keep their defaults, and the Scene's own instance is
                // never attached to the visual tree.
                var transf = new CompositeTransform
                {
                    ScaleX = Scene.Transform.ScaleX,
                    ScaleY = Scene.Transform.ScaleY,
                    Rotation = Scene.Transform.Rotation,
                    SkewX = Scene.Transform.SkewX,
                    SkewY = Scene.Transform.SkewY
                };
                ThumbGrid.RenderTransform = transf;
            }
            else
            {
                // Clearing the transform when the scene has none stops a transform from the
                // previous scene from carrying over.
                ThumbGrid.RenderTransform = null;
            }

            if (Scene.Projection != null)
            {
                // Only the three rotation angles are copied. Centers and offsets keep their
                // defaults.
                var planProj = new PlaneProjection
                {
                    RotationX = Scene.Projection.RotationX,
                    RotationY = Scene.Projection.RotationY,
                    RotationZ = Scene.Projection.RotationZ
                };
                ThumbGrid.Projection = planProj;
            }
            else
            {
                ThumbGrid.Projection = null;
            }

            if (Scene.AlternativeTransform != null)
            {
                // This is copied the same way as Transform, but it is applied to the view box
                // instead of ThumbGrid.
                var transfViewBox = new CompositeTransform
                {
                    ScaleX = Scene.AlternativeTransform.ScaleX,
                    ScaleY = Scene.AlternativeTransform.ScaleY,
                    Rotation = Scene.AlternativeTransform.Rotation,
                    SkewX = Scene.AlternativeTransform.SkewX,
                    SkewY = Scene.AlternativeTransform.SkewY
                };
                ThumbnailViewBox.RenderTransform = transfViewBox;
            }
            else
            {
                ThumbnailViewBox.RenderTransform = null;
            }

            // The view box and the grid get the same size, and the view box is offset from the
            // top-left by the thumbnail position, all in design units.
            ThumbnailViewBox.Width = Scene.ThumbnailWidth;
            ThumbnailViewBox.Height = Scene.ThumbnailHeight;
            ThumbGrid.Width = Scene.ThumbnailWidth;
            ThumbGrid.Height = Scene.ThumbnailHeight;
            ThumbnailViewBox.Margin = new Thickness(Scene.ThumbnailPositionLeft, Scene.ThumbnailPositionTop, 0, 0);
        }

        /// <summary>
        /// Packaged resources are read through Application.GetResourceStream first. When no
        /// resource stream is found, a BitmapImage is created from the URI so the runtime loads it.
        /// The fallback reads Scene.Image, which is the same value UpdateContent passes in.
        /// </summary>
        private void LoadSceneImage(Uri image)
        {
            var sri = Application.GetResourceStream(image);
            if (sri != null)
            {
                var bi = new BitmapImage();
                bi.SetSource(sri.Stream);
                SceneImage.Source = bi;
            }
            else
            {
                SceneImage.Source = new BitmapImage(Scene.Image);
            }
        }
    }
}
