/*
 * A templated control that holds a caption and a command as dependency properties, so a style
 * keyed on its own type can bind both in its template.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Prototypes.Controls.Design.Controls
{
    public class TemplateEditInvite : Control
    {
        /// <summary>
        /// Registered with an empty-string default, so the caption reads as empty rather than null
        /// until it is set.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(TemplateEditInvite), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to null. The control never runs the command itself, so any invocation is left
        /// to its template.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(TemplateEditInvite), new PropertyMetadata(null));

        public TemplateEditInvite()
        {
            this.DefaultStyleKey = typeof(TemplateEditInvite);
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
    }
}
