// Stands in for Silverlight's TextBox.LineHeight and TextBox.LineStackingStrategy (WPF has them as TextBlock's attached properties).
using System.Windows;
using System.Windows.Controls;

public static class TextBoxMembers
{
    extension(TextBox textBox)
    {
        /// <summary>Height of each line; 0 (Silverlight's automatic height) is WPF's NaN.</summary>
        public double LineHeight
        {
            get { var value = TextBlock.GetLineHeight(textBox); return double.IsNaN(value) ? 0 : value; }
            set { TextBlock.SetLineHeight(textBox, value > 0 ? value : double.NaN); }
        }

        public LineStackingStrategy LineStackingStrategy
        {
            get { return TextBlock.GetLineStackingStrategy(textBox); }
            set { TextBlock.SetLineStackingStrategy(textBox, value); }
        }
    }
}
