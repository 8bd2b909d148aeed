/*
 * Declares attached properties that can be set on any DependencyObject, with static Get/Set
 * accessors for each. Two of them act on the element when they change: ClipToBounds is copied onto
 * UIElement.ClipToBounds, and TextDecorations becomes a TextBlock's underline. CornerRadius and
 * WatermarkText only store values, which templates or code read back through their getters.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls.Design.Commons
{
    /// <summary>
    /// Attached properties for data visualization controls.
    /// </summary>
    public static class ViewsControlAttachedProperties
    {
        // Using a DependencyProperty as the backing store for TextDecorations.
        // This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TextDecorationsProperty =
            DependencyProperty.RegisterAttached("TextDecorations", typeof(CustomTextDecorations), typeof(ViewsControlAttachedProperties),
            new PropertyMetadata(OnDecorationsChanged));

        /// <summary>
        /// Stored only; nothing here applies it, so it takes effect only where a template binds to
        /// it. It defaults to zero on every corner.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.RegisterAttached("CornerRadius", typeof(CornerRadius), typeof(ViewsControlAttachedProperties), new PropertyMetadata(new CornerRadius(0)));

        /// <summary>
        /// Defaults to null; no change callback is registered, so readers fetch it through
        /// GetWatermarkText.
        /// </summary>
        public static readonly DependencyProperty WatermarkTextProperty =
            DependencyProperty.RegisterAttached("WatermarkText", typeof(string), typeof(ViewsControlAttachedProperties), new PropertyMetadata(null));

        /// <summary>
        /// Whether the element clips its content to its bounds (false by default); on a UIElement it sets ClipToBounds.
        /// </summary>
        public static readonly DependencyProperty ClipToBoundsProperty =
            DependencyProperty.RegisterAttached("ClipToBounds", typeof(bool), typeof(ViewsControlAttachedProperties), new PropertyMetadata(false, OnClipToBoundsChanged));

        public static bool GetClipToBounds(DependencyObject element)
        {
            return (bool)element.GetValue(ClipToBoundsProperty);
        }

        public static void SetClipToBounds(DependencyObject element, bool value)
        {
            element.SetValue(ClipToBoundsProperty, value);
        }

        /// <summary>
        /// Runs only when the attached value changes, so an element that never sets it keeps its
        /// own ClipToBounds. Targets that are not UIElements keep the value, but nothing is
        /// applied.
        /// </summary>
        private static void OnClipToBoundsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as UIElement;
            if (element != null)
            {
                element.ClipToBounds = (bool)e.NewValue;
            }
        }

        public static void SetWatermarkText(DependencyObject element, string value)
        {
            element.SetValue(WatermarkTextProperty, value);
        }

        public static string GetWatermarkText(DependencyObject element)
        {
            return (string)element.GetValue(WatermarkTextProperty);
        }

        public static CornerRadius GetCornerRadius(DependencyObject obj)
        {
            return (CornerRadius)obj.GetValue(CornerRadiusProperty);
        }

        public static void SetCornerRadius(DependencyObject obj, CornerRadius value)
        {
            obj.SetValue(CornerRadiusProperty, value);
        }

        public static CustomTextDecorations GetTextDecorations(DependencyObject obj)
        {
            return (CustomTextDecorations)obj.GetValue(TextDecorationsProperty);
        }

        public static void SetTextDecorations(DependencyObject obj, CustomTextDecorations value)
        {
            obj.SetValue(TextDecorationsProperty, value);
        }

        /// <summary>
        /// Only TextBlock targets are affected and only the Underline bit is used: Underline |
        /// Strike gives an underline, while Strike alone or None clears the decorations to null.
        /// </summary>
        private static void OnDecorationsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBlock f = d as TextBlock;

            if (f != null)
            {
                f.TextDecorations = (((CustomTextDecorations)e.NewValue & CustomTextDecorations.Underline) != 0) ? System.Windows.TextDecorations.Underline : null;
            }
        }
    }
}
