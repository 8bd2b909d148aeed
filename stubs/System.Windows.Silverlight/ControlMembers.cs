// Stands in for Silverlight's members of WPF controls: PasswordBox.PasswordProperty, TextBox.BaselineOffset, RichTextBox.Xaml.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

// Extension members in the global namespace, as a type's own members are: no using is needed to reach them.
public static class ControlMembers
{
    /// <summary>Silverlight's PasswordBox.Password dependency property, kept in step with WPF's plain Password property.</summary>
    private static readonly DependencyProperty PasswordDependencyProperty =
        DependencyProperty.RegisterAttached("Password", typeof(string), typeof(ControlMembers), new FrameworkPropertyMetadata(string.Empty, OnPasswordChanged));

    private static readonly DependencyProperty TracksPasswordProperty =
        DependencyProperty.RegisterAttached("TracksPassword", typeof(bool), typeof(ControlMembers), new PropertyMetadata(false));

    extension(PasswordBox)
    {
        public static DependencyProperty PasswordProperty => PasswordDependencyProperty;
    }

    extension(TextBox textBox)
    {
        /// <summary>Distance from the top of the box to the baseline of its first line of text.</summary>
        public double BaselineOffset
        {
            get { return textBox.BorderThickness.Top + textBox.Padding.Top + textBox.FontFamily.Baseline * textBox.FontSize; }
        }
    }

    extension(RichTextBox richTextBox)
    {
        /// <summary>The document as XAML text.</summary>
        public string Xaml
        {
            get { return XamlWriter.Save(richTextBox.Document); }
            set
            {
                var content = string.IsNullOrEmpty(value) ? null : XamlReader.Parse(value);
                var block = content as Block;
                richTextBox.Document = content as FlowDocument ?? (block != null ? new FlowDocument(block) : new FlowDocument());
            }
        }
    }

    private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var box = d as PasswordBox;
        if (box == null) return;
        if (!(bool)box.GetValue(TracksPasswordProperty))
        {
            box.SetValue(TracksPasswordProperty, true);
            box.PasswordChanged += (s, a) => box.SetCurrentValue(PasswordDependencyProperty, box.Password);
        }
        var password = (string)e.NewValue ?? string.Empty;
        if (box.Password != password) box.Password = password;
    }
}
