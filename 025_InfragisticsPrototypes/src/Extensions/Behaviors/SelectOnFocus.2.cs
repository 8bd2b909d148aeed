using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    /// <summary>
    /// Enables the auto-selection feature for the <see cref="TextBox"/>.
    /// </summary>
    public class SelectOnFocus : Behavior<TextBox>
    {
        /// <summary>
        /// Identifies the <see cref="Selection"/> property.
        /// </summary>
        public static readonly DependencyProperty SelectionProperty =
            DependencyProperty.Register("Selection", typeof(Selection), typeof(SelectOnFocus),
            new PropertyMetadata(Selection.Index));

        /// <summary>
        /// Gets or sets the selection type.
        /// </summary>
        public Selection Selection
        {
            get { return (Selection)GetValue(SelectionProperty); }
            set { SetValue(SelectionProperty, value); }
        }

        /// <summary>
        /// Is called after the behavior is attached.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.GotFocus += new RoutedEventHandler(OnGotFocus);
        }

        /// <summary>
        /// Is called when the behavior is detaching from its AssociatedObject, but before it has actually occurred.
        /// </summary>
        protected override void OnDetaching()
        {
            this.AssociatedObject.GotFocus -= new RoutedEventHandler(OnGotFocus);
            base.OnDetaching();
        }

        /// <summary>
        /// Handles the GotFocus event of the <see cref="SelectOnFocus"/> instance.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnGotFocus(object sender, EventArgs e)
        {
            // Selection.Index, the default, leaves the caret where focus placed it.
            if (this.Selection == Selection.All)
                this.AssociatedObject.SelectAll();
            else if (this.Selection == Selection.End)
                this.AssociatedObject.SelectionStart = this.AssociatedObject.Text.Length;
        }
    }
}
