/*
 * A combo box that can give separator entries their own container style. As each item container is
 * prepared, a DropDownAction whose IsSeparator is true gets SeparatorStyle on its ComboBoxItem.
 * Other items keep the default container, and nothing is restyled while SeparatorStyle is null.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
    public class DropDownActionComboBox : ComboBox
    {
        public DropDownActionComboBox()
        {
            this.DefaultStyleKey = typeof(DropDownActionComboBox);
        }

        public Style SeparatorStyle
        {
            get { return (Style)this.GetValue(SeparatorStyleProperty); }
            set { this.SetValue(SeparatorStyleProperty, value); }
        }

        public static readonly DependencyProperty SeparatorStyleProperty = DependencyProperty.Register("SeparatorStyle", typeof(Style), typeof(DropDownActionComboBox), new PropertyMetadata(null));

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // Base preparation runs first, and the separator style is then set on top of the
            // prepared container.
            base.PrepareContainerForItemOverride(element, item);
            if (this.SeparatorStyle != null)
            {
                DropDownAction da = item as DropDownAction;
                // Items that are not DropDownAction fall through the type check and keep the
                // default style.
                if (da != null && da.IsSeparator)
                {
                    ((ComboBoxItem)element).Style = this.SeparatorStyle;
                }
            }
        }
    }
}
