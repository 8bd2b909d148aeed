// Test helper, compiled into the model tests beside PresentationFrameworkStandIn.cs: a stand-in for the few
// PresentationCore/PresentationFramework types that the model assemblies name, so that they load under Mono, which has no
// WPF (as ../shared/model-probe loads them). As the test assembly loads, it answers for PresentationCore with itself
// (PresentationFrameworkStandIn.cs answers for PresentationFramework).
using System;

internal static class PresentationCoreStandIn
{
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void AnswerForPresentationCore()
    {
        AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            args.Name.StartsWith("PresentationCore,") ? typeof(PresentationCoreStandIn).Assembly : null;
    }
}

namespace System.Windows.Media {
  public struct Color {
    public byte A { get; set; } public byte R { get; set; } public byte G { get; set; } public byte B { get; set; }
    public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color { A = a, R = r, G = g, B = b }; }
    public static bool operator ==(Color x, Color y) { return x.A == y.A && x.R == y.R && x.G == y.G && x.B == y.B; }
    public static bool operator !=(Color x, Color y) { return !(x == y); }
    public override bool Equals(object o) { return o is Color && this == (Color)o; }
    public override int GetHashCode() { return A ^ R ^ G ^ B; }
  }
  public class FontFamily { public FontFamily(string source) { Source = source; } public string Source { get; } }
  public class ImageSource : System.Windows.DependencyObject { } // the Flow view's screens hold their thumbnails as one
  public static class CompositionTarget { public static event EventHandler Rendering; } // the Flow view's animation waits for its frames
  public class GeneralTransform { public Rect TransformBounds(Rect rect) { return rect; } } // named with UIElement, ScrollViewer and RangeBase by 017's IDesignManagerHelper, which a model test answers; 022's template editor maps its bounds
  public class Transform : GeneralTransform { } // named by the designers' IModelViewServices, which a model test answers
  public static class Colors {
    static Color C(uint v) { return Color.FromArgb((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v); }
    public static Color Black { get { return C(0xFF000000); } } public static Color Blue { get { return C(0xFF0000FF); } }
    public static Color Brown { get { return C(0xFFA52A2A); } } public static Color Cyan { get { return C(0xFF00FFFF); } }
    public static Color DarkGray { get { return C(0xFFA9A9A9); } } public static Color Gray { get { return C(0xFF808080); } }
    public static Color Green { get { return C(0xFF008000); } } public static Color LightGray { get { return C(0xFFD3D3D3); } }
    public static Color Magenta { get { return C(0xFFFF00FF); } } public static Color Orange { get { return C(0xFFFFA500); } }
    public static Color Purple { get { return C(0xFF800080); } } public static Color Red { get { return C(0xFFFF0000); } }
    public static Color Transparent { get { return C(0x00FFFFFF); } } public static Color White { get { return C(0xFFFFFFFF); } }
    public static Color Yellow { get { return C(0xFFFFFF00); } }
  }
}
namespace System.Windows {
  public enum TextAlignment { Left, Right, Center, Justify }
  public struct FontStyle { }
  public static class FontStyles { public static FontStyle Normal { get; } public static FontStyle Italic { get; } }
  public class Application : System.Windows.Threading.DispatcherObject { public static Application Current { get; set; } } // the Shell's, as WPF's
  public class ResourceDictionary { } // named by the modules' resource registrations
  public class UIElement : DependencyObject { // named by the thumbnail services' renderer and the action manager's host
    public double Opacity { get; set; } public void UpdateLayout() { } public bool Focus() { return false; } // 022's template editor dims the page, lays out, focuses the surface
  }
  public class FrameworkElement : UIElement { // named by IDocumentTypeServices.CreateEditor, which the local repository's DocumentTypeServices implements
    public double ActualWidth { get; } public double ActualHeight { get; } // 0 until arranged, as WPF's
    public bool IsInitialized { get; } // false: a surface not loaded takes focus by Focus()
  }
  public enum HorizontalAlignment { Left, Center, Right, Stretch }
  public enum VerticalAlignment { Top, Center, Bottom, Stretch }
  public struct Thickness {
    public Thickness(double u) : this() { Left = Top = Right = Bottom = u; }
    public Thickness(double l, double t, double r, double b) : this() { Left = l; Top = t; Right = r; Bottom = b; }
    public double Left { get; set; } public double Top { get; set; } public double Right { get; set; } public double Bottom { get; set; }
    public static bool operator ==(Thickness x, Thickness y) { return x.Left == y.Left && x.Top == y.Top && x.Right == y.Right && x.Bottom == y.Bottom; }
    public static bool operator !=(Thickness x, Thickness y) { return !(x == y); }
    public override bool Equals(object o) { return o is Thickness && this == (Thickness)o; } public override int GetHashCode() { return (Left, Top, Right, Bottom).GetHashCode(); }
  }
  public struct CornerRadius {
    public CornerRadius(double u) : this() { TopLeft = TopRight = BottomLeft = BottomRight = u; }
    public CornerRadius(double a, double b, double c, double d) : this() { TopLeft = a; TopRight = b; BottomRight = c; BottomLeft = d; }
    public double TopLeft { get; set; } public double TopRight { get; set; } public double BottomLeft { get; set; } public double BottomRight { get; set; }
    public static bool operator ==(CornerRadius x, CornerRadius y) { return x.TopLeft == y.TopLeft && x.TopRight == y.TopRight && x.BottomLeft == y.BottomLeft && x.BottomRight == y.BottomRight; }
    public static bool operator !=(CornerRadius x, CornerRadius y) { return !(x == y); }
    public override bool Equals(object o) { return o is CornerRadius && this == (CornerRadius)o; } public override int GetHashCode() { return (TopLeft, TopRight, BottomRight, BottomLeft).GetHashCode(); }
  }
}
namespace System.Windows.Controls {
  public enum Dock { Left, Top, Right, Bottom }
  public enum Orientation { Horizontal, Vertical }
  public class ScrollViewer { }
  public class Control : FrameworkElement { } // with ContentControl, the base of the designers' DesignSurface, the type of a field of
  public class ContentControl : Control { } // 022's ViewDesignerServices (its Surface), which a model test makes
  public class UserControl : ContentControl { } // named by the fields of 022's ViewDesignSurface, which a model test makes uninitialized
  public class Canvas { public static void SetLeft(UIElement element, double length) { } public static void SetTop(UIElement element, double length) { } } // 022's template editor places its overlay with it
  public class TextBlock : FrameworkElement { // named by the Balsamiq import's CharacterWidthMapper, which measures text unarranged
    public System.Windows.Media.FontFamily FontFamily { get; set; } public double FontSize { get; set; } public FontStyle FontStyle { get; set; }
    public string Text { get; set; }
  }
}
namespace System.Windows.Controls.Primitives {
  public class RangeBase { }
}
namespace System.Windows.Media.Imaging { // named by the fields and signatures of the image and thumbnail services; nothing decodes
  public class BitmapSource : System.Windows.Media.ImageSource { }
  public class BitmapImage : BitmapSource { }
  public class WriteableBitmap : BitmapSource { }
}
