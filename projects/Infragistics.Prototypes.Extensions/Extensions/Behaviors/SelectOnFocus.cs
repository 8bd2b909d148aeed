/*
 * Changes a TextBox's caret or selection each time the box receives focus, according to the
 * Selection property. OnAttached subscribes to GotFocus and OnDetaching unsubscribes. The handler
 * selects all text for All and moves the caret past the last character for End. It leaves the
 * selection untouched for Index, which is the registered default.
 */
namespace Infragistics.Prototypes.Extensions.Behaviors
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;

    public class SelectOnFocus : Behavior<TextBox>
    {
        public static readonly DependencyProperty SelectionProperty = DependencyProperty.Register(
            "Selection",
            typeof(Selection),
            typeof(SelectOnFocus),
            new PropertyMetadata(Selection.Index));

        public Selection Selection
        {
            get
            {
                return (Selection)this.GetValue(SelectionProperty);
            }

            set
            {
                this.SetValue(SelectionProperty, value);
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.GotFocus += this.OnGotFocus;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.GotFocus -= this.OnGotFocus;
            base.OnDetaching();
        }

        /// <summary>
        /// Values other than All and End, including the default Index, fall through both branches
        /// and keep whatever selection the focus change produced.
        /// </summary>
        private void OnGotFocus(object sender, EventArgs e)
        {
            if (this.Selection == Selection.All)
            {
                this.AssociatedObject.SelectAll();
            }
            else if (this.Selection == Selection.End)
            {
                // Text.Length is one past the last character, so for "abc" the caret lands at 3,
                // after the "c".
                this.AssociatedObject.SelectionStart = AssociatedObject.Text.Length;
            }
        }
    }
}
