/*
 * Shows a color as a read-only hex string whose background paints that color. Its choose action
 * opens ColorPickerForm modally and writes the chosen value back through the Text binding.
 */
using System.Windows;
using System.Windows.Controls;
using CALTADEX.GUI;
using CALTADEX.Maps;
using System.Windows.Media;

namespace CALTADEX.Storage
{
    public class ColorBox : TextBoxEx
    {
        public ColorBox()
        {
            IsReadOnly = true;
            HasOpenButton = false;

            OnChoose += new System.Action(() =>
            {
                var Form = new ColorPickerForm();

                Form.SelectedColor = Text;

                Desktop.ShowModal(this, Form, () =>
                {
                    Text = Form.SelectedColor;
                    // With TextBox's default update trigger, a Text value set in code reaches the
                    // bound source only on lost focus, so the source is updated here directly.
                    var BE = GetBindingExpression(TextBox.TextProperty);
                    if (BE != null) BE.UpdateSource();
                });
            });

            this.TextChanged += new TextChangedEventHandler((object Sender, TextChangedEventArgs Args) =>
            {
                // Text that fails to parse leaves default(Color), whose zero alpha makes the
                // background transparent.
                Color BoxColor = default(Color);
                try
                {
                    BoxColor = ColorHelper.FromHexString(Text);
                }
                catch
                {
                }
                Background = new SolidColorBrush(BoxColor);
            });
        }
    }
}
