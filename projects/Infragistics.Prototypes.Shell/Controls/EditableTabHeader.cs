/*
 * Tab header control that switches between a view state and an edit state used for renaming. It
 * keeps no header of its own: it finds the text block in its content and reads or writes Header on
 * the IEditableHeader item behind that block's Text binding. A double click on a renamable header
 * enters edit mode. Losing focus, pressing Enter or a dismiss from the surrounding
 * DismissibleContent calls the item's ValidateHeader. A failure shows a popup and keeps the text
 * box editing. The handlers use the template's text box, so OnApplyTemplate has to run before edit
 * mode changes.
 */
namespace Infragistics.Prototypes.Shell.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Infragistics.Prototypes.Controls;
    using Infragistics.UX.Logging;

    [TemplateVisualState(GroupName = "EditStates", Name = "ViewMode")]
    [TemplateVisualState(GroupName = "EditStates", Name = "EditMode")]
    [LocalizationRequired(false)]
    public class EditableTabHeader : ContentControl
    {
        #region Public Members

        /// <summary>
        /// Represents the dependency property for the <see cref="IsInEditMode"/> property.
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty =
            DependencyProperty.Register(
                "IsInEditMode", typeof(bool), typeof(EditableTabHeader), new PropertyMetadata(OnIsInEditModeChanged));

        #endregion // Public Members

        #region Private Members

        private ExtendedTextBox _textBox;
        /// <summary>
        /// Header captured when the text box gains focus; Escape restores it and a successful
        /// validation clears it.
        /// </summary>
        private string _originalHeader;
        /// <summary>
        /// Set when validation fails so the focus loss caused by the error popup does not validate
        /// again; cleared on the next focus or when text is applied.
        /// </summary>
        private bool _hasValidationErrors;
        private DismissibleContent _dismissibleContent;
        /// <summary>
        /// Dismiss requests are honored only while the text box has focus.
        /// </summary>
        private bool _dismissEnabled;

        #endregion // Private Members

        #region Constructors

        public EditableTabHeader()
        {
            // The default style for this type supplies the template parts looked up in
            // OnApplyTemplate.
            this.DefaultStyleKey = typeof(EditableTabHeader);
            this._dismissEnabled = false;
        }

        #endregion // Constructors

        #region Public Properties

        /// <summary>
        /// Returns whether the tab header is currently in edit mode.
        /// </summary>
        public bool IsInEditMode
        {
            get
            {
                return (bool)this.GetValue(IsInEditModeProperty);
            }
            set
            {
                this.SetValue(IsInEditModeProperty, value);
            }
        }

        #endregion // Public Properties

        #region Internal Properties

        internal ExtendedTextBox TextBox
        {
            get
            {
                return this._textBox;
            }
        }

        #endregion // Internal Properties

        #region Private Properties

        private string Header
        {
            get
            {
                // Reads through the data item of the text block found in the content; empty when
                // no block or no editable item exists.
                var expression = this.GetTabTextBindingExpression();
                if (expression != null)
                {
                    IEditableHeader tabDataContext = expression.DataItem as IEditableHeader;
                    if (tabDataContext == null)
                    {
                        return string.Empty;
                    }

                    return tabDataContext.Header;
                }

                return string.Empty;
            }
            set
            {
                // Writes are dropped when no editable item is found.
                var expression = this.GetTabTextBindingExpression();
                if (expression != null)
                {
                    IEditableHeader tabDataContext = expression.DataItem as IEditableHeader;
                    if (tabDataContext != null)
                    {
                        tabDataContext.Header = value;
                    }
                }
            }
        }

        #endregion // Private Properties

        #region Public Methods

        /// <summary>
        /// Called when visual elements should have been loaded and templates applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Get all the necessary elements out of the template
            this._textBox = this.GetTemplateChild("TextBox") as ExtendedTextBox;
            this._dismissibleContent = this.GetTemplateChild("DismissibleTabHeaderContent") as DismissibleContent;

            if (this._textBox != null)
            {
                // Forces view mode; the change handler runs only if the header was editing.
                this.IsInEditMode = false;
                this._textBox.KeepPreviousTextOnUndoToEmpty = true;

                // The same text is applied no matter if it's in edit or view mode
                this._textBox.Text = this.Header;

                // Hook the textbox events
                this._textBox.GotFocus += this.OnTextBoxGotFocus;
                this._textBox.LostFocus += this.OnTextBoxLostFocus;
                this._textBox.KeyDown += this.OnTextBoxKeyDown;
            }

            if (this._dismissibleContent != null)
            {
                // Dismiss requests from the surrounding content end editing through OnDismiss.
                this._dismissibleContent.Dismiss += OnDismiss;
            }
        }

        /// <summary>
        /// Called when the left mouse button is pressed on the header.
        /// A double click toggles the edit mode of a renamable tab.
        /// </summary>
        /// <param name="e">Mouse button details</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Defaults to renamable when no editable item is found.
            bool isTabRenamable = true;

            var expression = this.GetTabTextBindingExpression();
            if (expression != null)
            {
                IEditableHeader tabDataContext = expression.DataItem as IEditableHeader;
                if (tabDataContext != null)
                {
                    isTabRenamable = tabDataContext.IsRenamable;
                }
            }

            // Make sure that the mouse only toggles the edit state if left button was double clicked
            if (e.ClickCount == 2)
            {
                if (isTabRenamable)
                {
                    // A double click toggles, so a second one leaves edit mode and applies the
                    // text.
                    this.IsInEditMode = !this.IsInEditMode;
                    e.Handled = true;
                }
            }

            base.OnMouseLeftButtonDown(e);
        }

        #endregion // Public Methods

        #region Private Methods

        /// <summary>
        /// Called when the IsInEditMode property changes
        /// </summary>
        /// <param name="sender">DependencyObject whose property changed</param>
        /// <param name="e">Event arguments</param>
        private static void OnIsInEditModeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Get the owner
            EditableTabHeader editableHeader = sender as EditableTabHeader;
            if (editableHeader != null)
            {
                // Apply or restore the header text and switch the visual state
                if (!editableHeader.IsInEditMode && !string.IsNullOrEmpty(editableHeader._textBox.Text))
                {
                    // Leaving edit mode writes non-empty text back as the header; empty text is
                    // never applied.
                    editableHeader.Header = editableHeader._textBox.Text;
                    editableHeader._hasValidationErrors = false;
                }

                // Entering edit mode with an empty box fills it with the current header.
                if (editableHeader.IsInEditMode && editableHeader._textBox != null && string.IsNullOrEmpty(editableHeader._textBox.Text))
                {
                    editableHeader._textBox.Text = editableHeader.Header;
                }
                editableHeader.ChangeVisualStates();
            }
        }

        /// <summary>
        /// Changes the visual states depending on the <see cref="IsInEditMode"/> property value.
        /// </summary>
        private void ChangeVisualStates()
        {
            if (this.IsInEditMode)
            {
                VisualStateManager.GoToState(this, "EditMode", true);
                // Focus is deferred to a later dispatcher pass, after the state switch.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    this._textBox.Focus();
                });
            }
            else
            {
                VisualStateManager.GoToState(this, "ViewMode", true);
            }
        }

        /// <summary>
        /// Event handler for the text box getting focus
        /// </summary>
        /// <param name="sender">Instance of <see cref="TextBox"/>.</param>
        /// <param name="e">Event arguments</param>
        private void OnTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            // Focus starts a fresh edit: errors cleared, dismiss enabled, text reset from the
            // current header and saved for Escape, then all selected.
            this._hasValidationErrors = false;
            this._dismissEnabled = true;

            this.OnGotFocus(e);
            if (!string.IsNullOrEmpty(this.Header))
            {
                this._textBox.Text = this.Header;
                this._originalHeader = this.Header;
            }

            this._textBox.SelectAll();
        }

        /// <summary>
        /// Event handler for the text box losing focus
        /// </summary>
        /// <param name="sender">Instance of <see cref="TextBox"/>.</param>
        /// <param name="e">Event arguments</param>
        private void OnTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            // Dismiss is disabled as soon as focus leaves.
            this._dismissEnabled = false;

            // Focus lost to the error popup must not validate a second time.
            if (this._hasValidationErrors)
            {
                return;
            }

            if (this.IsInEditMode)
            {
                // A valid name ends edit mode, which writes the text back; an invalid one
                // refocuses and reselects the text and keeps editing.
                this.ValidateHeader(result =>
                {
                    if (result.IsYes)
                    {
                        this.IsInEditMode = false;
                        this.OnLostFocus(e);
                        this._originalHeader = null;
                    }
                    else
                    {
                        this._textBox.Focus();
                        this._textBox.SelectAll();
                        this.IsInEditMode = true;
                    }
                });
            }
        }

        /// <summary>
        /// Event handler for key down events of the text box
        /// </summary>
        /// <param name="sender">Instance of <see cref="TextBox"/>.</param>
        /// <param name="keyEventArgs">Event arguments</param>
        private void OnTextBoxKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            // Home and End, and Ctrl+Z or Ctrl+Y, go to this control's key handling and are marked
            // handled before the rest of the method runs.
            if (keyEventArgs.Key == Key.Home || keyEventArgs.Key == Key.End)
            {
                this.OnKeyDown(keyEventArgs);
                keyEventArgs.Handled = true;
                return;
            }

            if (keyEventArgs.Key == Key.Z || keyEventArgs.Key == Key.Y)
            {
                if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    this.OnKeyDown(keyEventArgs);
                    keyEventArgs.Handled = true;
                    return;
                }
            }

            if (keyEventArgs.Key == Key.Enter)
            {
                // Enter validates; on success, toggling IsEnabled off and on ends editing, and on
                // failure focus returns to the box.
                this.ValidateHeader(result =>
                {
                    if (result.IsYes)
                    {
                        this.IsEnabled = false;
                        this.IsEnabled = true;
                    }
                    else
                    {
                        this._textBox.Focus();
                    }
                });
            }
            else if (keyEventArgs.Key == Key.Escape)
            {
                // Escape restores the header captured at focus, if any, then ends editing the same
                // way as Enter without validation.
                if (!string.IsNullOrEmpty(this._originalHeader))
                {
                    this.Header = this._originalHeader;
                    this._textBox.Text = this.Header;
                }

                this.IsEnabled = false;
                this.IsEnabled = true;
            }

            // Every other key, including Enter and Escape, is also passed to this control's key
            // handling.
            this.OnKeyDown(keyEventArgs);
        }

        private void ValidateHeader(Action<PopupMessageResultEventArgs> callback)
        {
            var expression = this.GetTabTextBindingExpression();
            if (expression != null)
            {
                IEditableHeader tabDataContext = expression.DataItem as IEditableHeader;
                if (tabDataContext != null)
                {
                    // The item returns an empty string for a valid name; any other text appears in
                    // a popup, and the callback gets No once the popup closes, whatever the
                    // answer.
                    string validationResult = tabDataContext.ValidateHeader(this._textBox.Text);
                    if (!string.IsNullOrEmpty(validationResult))
                    {
                        this._hasValidationErrors = true;
                        PopupMessage.Show(validationResult, result =>
                        {
                            callback(PopupMessageResultEventArgs.No);
                        });
                        return;
                    }
                }
            }

            // With no editable item, or a valid name, the callback gets Yes at once.
            callback(PopupMessageResultEventArgs.Yes);
        }

        private BindingExpression GetTabTextBindingExpression()
        {
            // An EllipticalTextBlock is searched for first, then a HighlightedTextBlock; the Text
            // binding of the one found carries the item that owns the header.
            var ellipticalTextBlock = (this.Content as DependencyObject).FindVisualChildByType<EllipticalTextBlock>(null);
            if (ellipticalTextBlock != null)
            {
                return ellipticalTextBlock.GetBindingExpression(EllipticalTextBlock.TextProperty);
            }

            var hightlightedTextBlock = (this.Content as DependencyObject).FindVisualChildByType<HighlightedTextBlock>(null);
            if (hightlightedTextBlock != null)
            {
                return hightlightedTextBlock.GetBindingExpression(HighlightedTextBlock.TextProperty);
            }

            return null;
        }

        private void OnDismiss(object sender, DismissEventArgs e)
        {
            // Acts only in edit mode while the text box has focus, and validates like a focus loss
            // but without raising OnLostFocus.
            if (this.IsInEditMode && this._dismissEnabled)
            {
                this.ValidateHeader(result =>
                {
                    if (result.IsYes)
                    {
                        this.IsInEditMode = false;
                        this._originalHeader = null;
                    }
                    else
                    {
                        this._textBox.Focus();
                        this._textBox.SelectAll();
                        this.IsInEditMode = true;
                    }
                });
            }
        }

        #endregion // Private Methods
    }
}
