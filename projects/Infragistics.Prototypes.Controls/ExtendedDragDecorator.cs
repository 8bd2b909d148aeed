/*
 * A content control that carries a SelectedItemsCount, 0 by default, and declares Move and None
 * visual states in the EffectStates group for its template.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Controls
{
    [TemplateVisualState(Name = "Move", GroupName = "EffectStates")]
    [TemplateVisualState(Name = "None", GroupName = "EffectStates")]
    public class ExtendedDragDecorator : ContentControl
    {
        /// <summary>
        /// DragDecoratorCountToVisibilityConverter maps this count to Visible only when it is above
        /// one.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsCountProperty = DependencyProperty.Register("SelectedItemsCount", typeof(int), typeof(ExtendedDragDecorator), new PropertyMetadata(0));

        public int SelectedItemsCount
        {
            get { return (int)GetValue(SelectedItemsCountProperty); }
            set { SetValue(SelectedItemsCountProperty, value); }
        }
    }
}
