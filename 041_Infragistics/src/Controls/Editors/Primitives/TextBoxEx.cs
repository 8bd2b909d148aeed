namespace Infragistics.Controls.Editors.Primitives
{
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Input;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media.Effects;
    using System.Windows.Controls;

    /// <summary>
    /// A TextBox with extended functionality for IME text input.
    /// </summary>
    public class TextBoxEx : System.Windows.Controls.TextBox
    {
        #region IMEMode

        /// <summary>
        /// True while an input-method composition is in progress. It is set when a composition
        /// starts or updates and cleared when the final text arrives.
        /// </summary>
        internal bool IsInIMEMode
        {
            get;
            set;
        }

        #endregion //IMEModes

        #region Base override

        #region OnTextInput

        /// <summary>
        /// Called when the text input is completed. If the input is normal textual input, this is the only 
        /// event that is fired: single WCHAR of text input will generate a single TextInput event.
        /// 
        /// For complex textual inputs, e.g. Japanese input, the IME will fire intermediate PreviewTextInputUpdate 
        /// events befire the final TextInput event.
        /// </summary>          
        protected override void OnTextInput(System.Windows.Input.TextCompositionEventArgs e)
        {
            // The flag is cleared before the base call, so handlers of the final input already see
            // that the composition has ended.
            if (IsInIMEMode)
                IsInIMEMode = false;
            base.OnTextInput(e);
        }

        #endregion // OnTextInput

        #region OnPreviewTextInputStart

        /// <summary>
        /// Called when a new text composition has started. This event is useful to detect the start of a 
        /// TextComposition event in the IME word composition model.
        /// </summary>            
        protected override void OnTextInputStart(System.Windows.Input.TextCompositionEventArgs e)
        {
            // The flag is set before the base call, so handlers reacting to this event see the
            // composition as active.
            if (!IsInIMEMode)
                IsInIMEMode = true;
            base.OnTextInputStart(e);
        }

        #endregion //OnPreviewTextInputStart

        #region OnPreviewTextInputUpdate

        /// <summary>
        /// Called when the the input from IME is intermediate, i.e. the input may need accumulation of 
        /// more text.
        /// </summary>           
        protected override void OnTextInputUpdate(System.Windows.Input.TextCompositionEventArgs e)
        {
            // The flag is set here as well, in case an update arrives without a start being seen
            // first.
            if (!IsInIMEMode)
                IsInIMEMode = true;
            base.OnTextInputUpdate(e);
        }

        #endregion //OnPreviewTextInputUpdate


        #endregion //Base override
    }
}
