/*
 * Builds a watermarked search box that pushes its text to the bound source after typing pauses, or
 * at once on Enter, and shows a clear button while it holds text. Every text change raises
 * SearchTextChanged immediately, then restarts a one-shot timer of DelayTime milliseconds; when it
 * fires, the binding's UpdateSource is sent to the Dispatcher. BindingCanProceed gates both the
 * Enter path and the timer, so nothing is pushed without a Text binding with a data item, or when
 * the binding uses an Explicit trigger.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System;
using System.Windows.Input;
using System.Windows;
using System.Threading;

namespace Infragistics.Prototypes.Controls
{  
    public class SearchTextBox : WatermarkedTextBox
    {
        /// <summary>
        /// Pause in milliseconds after the last change before the source is updated; 660 by
        /// default.
        /// </summary>
        public static readonly DependencyProperty DelayTimeProperty = DependencyProperty.Register( "DelayTime", typeof( Int32 ), typeof( SearchTextBox ), new PropertyMetadata( 660 ) );

        /// <summary>
        /// Only the most recent pending timer; each text change disposes it and replaces it.
        /// </summary>
        private Timer _timer;
        private Button _clearButton;

        /// <summary>
        /// Dispatcher.BeginInvoke takes a Delegate, so the UpdateSource method group needs a
        /// concrete delegate type to be converted to.
        /// </summary>
        private delegate void Method();

        public SearchTextBox()
        {
            this.DefaultStyleKey = typeof( SearchTextBox );
        }

        public Int32 DelayTime
        {
            get { return (Int32)GetValue( DelayTimeProperty ); }
            set { SetValue( DelayTimeProperty, value ); }
        }

        public void Unbind()
        {
            // Setting DataContext to null drops the data item, so BindingCanProceed returns false
            // and no later change is pushed.
            this.DataContext = null;
        }

        public override void OnApplyTemplate()
        {
            this._clearButton = this.GetTemplateChild( "ClearTextButton" ) as Button;

            if ( this._clearButton != null )
            {
                this._clearButton.Click += OnClearButtonClick;
                // Starts hidden; OnTextChanged shows it once the box holds text.
                this._clearButton.Visibility = Visibility.Collapsed;
            }

            base.OnApplyTemplate();
        }

        protected override void OnKeyDown( KeyEventArgs e )
        {
            // Enter commits only in single-line mode. With AcceptsReturn set, every key goes to the
            // base handler.
            if ( this.AcceptsReturn )
            {
                base.OnKeyDown( e );
                return;
            }

            if ( e.Key == Key.Enter )
            {
                // Enter pushes the text at once and is not passed to the base handler.
                BindingExpression bindingExpression = this.GetBindingExpression( TextBox.TextProperty );

                if ( this.BindingCanProceed( bindingExpression ) )
                {
                    bindingExpression.UpdateSource();
                }
            }
            else
            {
                base.OnKeyDown( e );
            }
        }

        protected override void OnTextChanged( object sender, TextChangedEventArgs e )
        {
            base.OnTextChanged( sender, e );
            BindingExpression bindingExpression = this.GetBindingExpression( TextBox.TextProperty );
            if ( this._clearButton != null )
            {
                // Visible only for non-empty text, so clearing the box hides it again.
                this._clearButton.Visibility = String.IsNullOrEmpty( this.Text ) ? Visibility.Collapsed : Visibility.Visible;
            }

            if ( this.SearchTextChanged != null )
            {
                this.SearchTextChanged( this, e );
            }

            if ( this.BindingCanProceed( bindingExpression ) )
            {
                if ( this._timer != null )
                {
                    // Disposing the pending timer makes rapid typing a debounce: typing "abc"
                    // quickly with the default delay updates the source once, 660 ms after "c".
                    this._timer.Dispose();
                }

                Timer timer = null;
                // The local timer is captured so the callback disposes its own instance, not
                // whatever _timer holds by then.
                this._timer = timer = new Timer( o => {
                    Method action = bindingExpression.UpdateSource;

                    if ( this.BindingCanProceed( bindingExpression ) )
                    {
                        // The timer fires on a thread-pool thread, so the update is marshalled to
                        // the UI thread.
                        this.Dispatcher.BeginInvoke( action );
                    }

                    if ( timer != null )
                    {
                        timer.Dispose();
                    }
                }, null, this.DelayTime, -1 );
            }
        }

        private void OnClearButtonClick( object sender, RoutedEventArgs e )
        {
            // Clearing goes through OnTextChanged, so it hides the button and schedules a source
            // update like any edit.
            this.Text = String.Empty;
            this.Focus();
        }

        /// <summary>
        /// Each check returns false on its own, so a missing binding, data item or parent binding,
        /// or an Explicit trigger, each stops the update.
        /// </summary>
        private Boolean BindingCanProceed( BindingExpression bindingExpression )
        {
            if ( bindingExpression == null )
            {
                return false;
            }

            if ( bindingExpression.DataItem == null )
            {
                return false;
            }

            if ( bindingExpression.ParentBinding == null )
            {
                return false;
            }

            if ( bindingExpression.ParentBinding.UpdateSourceTrigger == UpdateSourceTrigger.Explicit )
            {
                return false;
            }

            return true;
        }

        public event EventHandler<TextChangedEventArgs> SearchTextChanged;
    }
}
