/*
 * An attached bool DoRendering property. Every change of its value invalidates the element's
 * measure, forcing a new layout pass.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CALTADEX.GUI {
    /// <summary>
    /// Вспомогательные функции работы с рендерингом
    /// </summary>
    public static class DoRendering {
        /// <summary>
        /// The callback casts to FrameworkElement, so the property must be set on a
        /// FrameworkElement. The default is false.
        /// </summary>
        public static readonly DependencyProperty PropDoRendering = DependencyProperty.RegisterAttached("DoRendering", typeof(bool), typeof(UIElement), new PropertyMetadata(false, (DependencyObject d, DependencyPropertyChangedEventArgs e) => { ((FrameworkElement)d).InvalidateMeasure(); }));
        public static void Set(UIElement element, bool value) => element.SetValue(PropDoRendering, value);
        public static bool Get(UIElement element) => (bool)element.GetValue(PropDoRendering);
    }
}
