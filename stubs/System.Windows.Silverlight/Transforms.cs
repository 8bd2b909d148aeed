// Stands in for Silverlight's System.Windows.Media.CompositeTransform, Projection and PlaneProjection, and UIElement.Projection.
// WPF's Transform can't be subclassed outside WPF, so CompositeTransform converts to the live TransformGroup it drives.
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "System.Windows.Media")]

namespace System.Windows.Media
{
    /// <summary>Scale, skew, rotation and translation about one center, applied in that order.</summary>
    public sealed class CompositeTransform : Animatable
    {
        public static readonly DependencyProperty CenterXProperty = Register("CenterX", 0.0);
        public static readonly DependencyProperty CenterYProperty = Register("CenterY", 0.0);
        public static readonly DependencyProperty ScaleXProperty = Register("ScaleX", 1.0);
        public static readonly DependencyProperty ScaleYProperty = Register("ScaleY", 1.0);
        public static readonly DependencyProperty SkewXProperty = Register("SkewX", 0.0);
        public static readonly DependencyProperty SkewYProperty = Register("SkewY", 0.0);
        public static readonly DependencyProperty RotationProperty = Register("Rotation", 0.0);
        public static readonly DependencyProperty TranslateXProperty = Register("TranslateX", 0.0);
        public static readonly DependencyProperty TranslateYProperty = Register("TranslateY", 0.0);

        private readonly ScaleTransform _scale = new ScaleTransform();
        private readonly SkewTransform _skew = new SkewTransform();
        private readonly RotateTransform _rotate = new RotateTransform();
        private readonly TranslateTransform _translate = new TranslateTransform();
        private readonly TransformGroup _group = new TransformGroup();

        public CompositeTransform()
        {
            _group.Children.Add(_scale);
            _group.Children.Add(_skew);
            _group.Children.Add(_rotate);
            _group.Children.Add(_translate);
        }

        public double CenterX { get { return (double)GetValue(CenterXProperty); } set { SetValue(CenterXProperty, value); } }
        public double CenterY { get { return (double)GetValue(CenterYProperty); } set { SetValue(CenterYProperty, value); } }
        public double ScaleX { get { return (double)GetValue(ScaleXProperty); } set { SetValue(ScaleXProperty, value); } }
        public double ScaleY { get { return (double)GetValue(ScaleYProperty); } set { SetValue(ScaleYProperty, value); } }
        public double SkewX { get { return (double)GetValue(SkewXProperty); } set { SetValue(SkewXProperty, value); } }
        public double SkewY { get { return (double)GetValue(SkewYProperty); } set { SetValue(SkewYProperty, value); } }
        public double Rotation { get { return (double)GetValue(RotationProperty); } set { SetValue(RotationProperty, value); } }
        public double TranslateX { get { return (double)GetValue(TranslateXProperty); } set { SetValue(TranslateXProperty, value); } }
        public double TranslateY { get { return (double)GetValue(TranslateYProperty); } set { SetValue(TranslateYProperty, value); } }

        /// <summary>The transform as a whole.</summary>
        public Matrix Value
        {
            get { return _group.Value; }
        }

        /// <summary>The WPF transform this one drives, for RenderTransform and the like.</summary>
        public static implicit operator Transform(CompositeTransform transform)
        {
            // An element given this transform holds the inner TransformGroup, not this object.
            // Reading its RenderTransform back therefore yields a TransformGroup, and a storyboard
            // path through RenderTransform to a CompositeTransform property does not resolve. Both
            // of these work in Silverlight.
            return transform == null ? null : transform._group;
        }

        protected override Freezable CreateInstanceCore()
        {
            return new CompositeTransform();
        }

        private static DependencyProperty Register(string name, double defaultValue)
        {
            return DependencyProperty.Register(name, typeof(double), typeof(CompositeTransform), new PropertyMetadata(defaultValue, (d, e) => ((CompositeTransform)d).Update()));
        }

        private void Update()
        {
            _scale.CenterX = _skew.CenterX = _rotate.CenterX = CenterX;
            _scale.CenterY = _skew.CenterY = _rotate.CenterY = CenterY;
            _scale.ScaleX = ScaleX;
            _scale.ScaleY = ScaleY;
            _skew.AngleX = SkewX;
            _skew.AngleY = SkewY;
            _rotate.Angle = Rotation;
            _translate.X = TranslateX;
            _translate.Y = TranslateY;
        }
    }

    /// <summary>A 3-D projection of an element (held, not drawn: WPF has no projections of 2-D elements).</summary>
    public abstract class Projection : Animatable
    {
    }

    public sealed class PlaneProjection : Projection
    {
        public static readonly DependencyProperty RotationXProperty = Register("RotationX", 0.0);
        public static readonly DependencyProperty RotationYProperty = Register("RotationY", 0.0);
        public static readonly DependencyProperty RotationZProperty = Register("RotationZ", 0.0);
        public static readonly DependencyProperty CenterOfRotationXProperty = Register("CenterOfRotationX", 0.5);
        public static readonly DependencyProperty CenterOfRotationYProperty = Register("CenterOfRotationY", 0.5);
        public static readonly DependencyProperty CenterOfRotationZProperty = Register("CenterOfRotationZ", 0.0);
        public static readonly DependencyProperty GlobalOffsetXProperty = Register("GlobalOffsetX", 0.0);
        public static readonly DependencyProperty GlobalOffsetYProperty = Register("GlobalOffsetY", 0.0);
        public static readonly DependencyProperty GlobalOffsetZProperty = Register("GlobalOffsetZ", 0.0);
        public static readonly DependencyProperty LocalOffsetXProperty = Register("LocalOffsetX", 0.0);
        public static readonly DependencyProperty LocalOffsetYProperty = Register("LocalOffsetY", 0.0);
        public static readonly DependencyProperty LocalOffsetZProperty = Register("LocalOffsetZ", 0.0);

        public double RotationX { get { return (double)GetValue(RotationXProperty); } set { SetValue(RotationXProperty, value); } }
        public double RotationY { get { return (double)GetValue(RotationYProperty); } set { SetValue(RotationYProperty, value); } }
        public double RotationZ { get { return (double)GetValue(RotationZProperty); } set { SetValue(RotationZProperty, value); } }
        public double CenterOfRotationX { get { return (double)GetValue(CenterOfRotationXProperty); } set { SetValue(CenterOfRotationXProperty, value); } }
        public double CenterOfRotationY { get { return (double)GetValue(CenterOfRotationYProperty); } set { SetValue(CenterOfRotationYProperty, value); } }
        public double CenterOfRotationZ { get { return (double)GetValue(CenterOfRotationZProperty); } set { SetValue(CenterOfRotationZProperty, value); } }
        public double GlobalOffsetX { get { return (double)GetValue(GlobalOffsetXProperty); } set { SetValue(GlobalOffsetXProperty, value); } }
        public double GlobalOffsetY { get { return (double)GetValue(GlobalOffsetYProperty); } set { SetValue(GlobalOffsetYProperty, value); } }
        public double GlobalOffsetZ { get { return (double)GetValue(GlobalOffsetZProperty); } set { SetValue(GlobalOffsetZProperty, value); } }
        public double LocalOffsetX { get { return (double)GetValue(LocalOffsetXProperty); } set { SetValue(LocalOffsetXProperty, value); } }
        public double LocalOffsetY { get { return (double)GetValue(LocalOffsetYProperty); } set { SetValue(LocalOffsetYProperty, value); } }
        public double LocalOffsetZ { get { return (double)GetValue(LocalOffsetZProperty); } set { SetValue(LocalOffsetZProperty, value); } }

        protected override Freezable CreateInstanceCore()
        {
            return new PlaneProjection();
        }

        private static DependencyProperty Register(string name, double defaultValue)
        {
            return DependencyProperty.Register(name, typeof(double), typeof(PlaneProjection), new PropertyMetadata(defaultValue));
        }
    }
}

// Extension members in the global namespace, as a type's own members are: no using is needed to reach them.
public static class UIElementMembers
{
    private static readonly DependencyProperty ProjectionProperty =
        DependencyProperty.RegisterAttached("Projection", typeof(Projection), typeof(UIElementMembers), new PropertyMetadata(null));

    extension(UIElement element)
    {
        // Setting this changes neither layout nor rendering, where Silverlight draws the element
        // through the projection.
        public Projection Projection
        {
            get { return (Projection)element.GetValue(ProjectionProperty); }
            set { element.SetValue(ProjectionProperty, value); }
        }
    }
}
