/*
 * A ToggleButton with three bool switches, all false by default, that change how it responds: an
 * indeterminate state can go straight to checked, Space key events can bypass the base key
 * handling, and clicks can be ignored while checked or indeterminate. Each switch is read when the
 * matching override runs, so changing one needs no callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Infragistics.Prototypes.Controls
{
    public class ExtendedToggleButton:
        ToggleButton
    {
        public bool HandlesClickForUncheck
        {
            get { return (bool)GetValue( HandlesClickForUncheckProperty ); }
            set { SetValue( HandlesClickForUncheckProperty, value ); }
        }


        public bool IgnoresSpaceKey
        {
            get { return (bool)GetValue( IgnoresSpaceKeyProperty ); }
            set { SetValue( IgnoresSpaceKeyProperty, value ); }
        }


        public bool FromIndeterminateToChecked
        {
            get { return (bool)GetValue( FromIndeterminateToCheckedProperty ); }
            set { SetValue( FromIndeterminateToCheckedProperty, value ); }
        }


        /// <summary>
        /// When enabled, a toggle from the indeterminate (null) state always lands on checked
        /// instead of the base class's next state.
        /// </summary>
        protected override void OnToggle()
        {
            if ( FromIndeterminateToChecked )
            {
                if ( IsChecked == null )
                {
                    IsChecked = true;
                    return;
                }
            }

            base.OnToggle();
        }


        protected override void OnKeyDown( KeyEventArgs e )
        {
            // When IgnoresSpaceKey is set, Space key events are not passed to the base handlers,
            // so Space does not work the button; other keys still do.
            if ( !IgnoresSpaceKey || e.Key != Key.Space )
            {
                base.OnKeyDown( e );
            }
        }


        protected override void OnKeyUp( KeyEventArgs e )
        {
            if ( !IgnoresSpaceKey || e.Key != Key.Space )
            {
                base.OnKeyUp( e );
            }
        }


        /// <summary>
        /// Skipping base.OnClick skips both the Click event and the toggle that ToggleButton runs
        /// from it, so a checked or indeterminate button cannot be unchecked by clicking and must
        /// be changed in code.
        /// </summary>
        protected override void OnClick()
        {
            if ( HandlesClickForUncheck &&
                ( IsChecked == null ||
                 IsChecked == true ) )
            {
                // don't fire the OnClick: pass
            }
            else
            {
                base.OnClick();
            }
        }


        #region Dependency Properties


        public static readonly DependencyProperty FromIndeterminateToCheckedProperty =
            DependencyProperty.Register("FromIndeterminateToChecked",
                                        typeof (bool),
                                        typeof (ExtendedToggleButton ),
                                        new PropertyMetadata( false ));

        public static readonly DependencyProperty IgnoresSpaceKeyProperty =
            DependencyProperty.Register("IgnoresSpaceKey",
                                        typeof (bool),
                                        typeof (ExtendedToggleButton ),
                                        new PropertyMetadata( false ));

        public static readonly DependencyProperty HandlesClickForUncheckProperty =
            DependencyProperty.Register("HandlesClickForUncheck",
                                        typeof (bool),
                                        typeof (ExtendedToggleButton ),
                                        new PropertyMetadata( false ));


        #endregion

    }
}
