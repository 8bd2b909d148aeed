/*
 * Templated content control that carries a header string. Its look comes from the default style
 * keyed to Group. After its template is applied, it is put into the "Normal" visual state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CALTADEX.GUI
{
    public class Group : ContentControl
    {
        public Group()
        {
            DefaultStyleKey = typeof(Group);
        }

        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }

        /// <summary>
        /// Defaults to null. The change callback is empty, so no code here reacts when the header
        /// changes.
        /// </summary>
        public static readonly DependencyProperty HeaderTextProperty =
            DependencyProperty.Register(
                "HeaderText",
                typeof(string),
                typeof(Group),
                new PropertyMetadata(null, (Object, Args) =>
                {
                }));

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Passing false selects the state without running transitions, so the control first
            // appears without animation.
            VisualStateManager.GoToState(this, "Normal", false);
        }
    }

}
