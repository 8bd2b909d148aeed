/*
 * Shows bound text through its content and, in edit mode, swaps in a template text box whose text
 * is validated and written back to the data item behind the content's text binding. That binding
 * is found on the first EllipticalTextBlock, else HighlightedTextBlock, in the visual tree of
 * Content, and its DataItem, when it implements IEditableText, supplies the text, the rename
 * permission, the validator and an extra validation-failure event. Setting IsInEditMode drives
 * UpdateState, which copies text and swaps visibility on the dispatcher once the control is loaded
 * and its template applied. Enter, Tab and a first dismissal keep the editor open when validation
 * fails, while focus loss and unloading close it anyway and report the message in a popup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Infragistics.Prototypes.Extensions;
using runtimeWindows = System.Windows;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Represents an editable text element.
    /// </summary>
    /// <remarks>
    /// The <see cref="M:Infragistics.Prototypes.Controls.EditableTextBlock" /> is a ContentControl, 
    /// and you can style it with a Style, a ControlTemplate, or by setting its properties.
    /// </remarks>
    public class EditableTextBlock : ContentControl
    {
        #region Private Fields
        /// <summary>
        /// Identifies the <see cref="P:Infragistics.Prototypes.Controls.EditableTextBlock.IsInEditMode" /> dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="P:Infragistics.Prototypes.Controls.EditableTextBlock.IsInEditMode" /> dependency property. 
        /// </returns>
        public static readonly DependencyProperty IsInEditModeProperty =
            DependencyProperty.Register(
            "IsInEditMode", 
            typeof(bool), 
            typeof(EditableTextBlock), 
            new PropertyMetadata(false, OnIsInEditModeChanged));

        /// <summary>
        /// Identifies the <see cref="P:Infragistics.Prototypes.Controls.EditableTextBlock.HasValidationErrors" /> dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="P:Infragistics.Prototypes.Controls.EditableTextBlock.HasValidationErrors" /> dependency property. 
        /// </returns>
        public static readonly DependencyProperty HasValidationErrorsProperty =
            DependencyProperty.Register(
            "HasValidationErrors",
            typeof(bool),
            typeof(EditableTextBlock),
            new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="P:Infragistics.Prototypes.Controls.EditableTextBlock.ValidationMessage" /> dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="P:Infragistics.Prototypes.Controls.EditableTextBlock.ValidationMessage" /> dependency property. 
        /// </returns>
        public static readonly DependencyProperty ValidationMessageProperty =
            DependencyProperty.Register(
            "ValidationMessage",
            typeof(string),
            typeof(EditableTextBlock),
            new PropertyMetadata(null));

        /// <summary>
        /// The value itself is never used; a change while in edit mode with a validation error
        /// shown closes the editor.
        /// </summary>
        public static readonly DependencyProperty ParentScrollViewerOffsetProperty =
            DependencyProperty.Register(
            "ParentScrollViewerOffset",
            typeof(double),
            typeof(EditableTextBlock),
            new PropertyMetadata(0.0, OnParentScrollViewerOffsetChanged));

        /// <summary>
        /// Identifies the <see cref="P:Infragistics.Prototypes.Controls.EditableTextBlock.RenameOnDoubleClick" /> dependency property.
        /// </summary>
        /// <returns>
        /// The identifier for the <see cref="P:Infragistics.Prototypes.Controls.EditableTextBlock.RenameOnDoubleClick" /> dependency property. The default value is <c>true</c>.
        /// </returns>
        public static readonly DependencyProperty RenameOnDoubleClickProperty =
            DependencyProperty.Register(
            "RenameOnDoubleClick",
            typeof(bool),
            typeof(EditableTextBlock),
            new PropertyMetadata(true));

        /// <summary>
        /// Records what last ended or tried to end an edit: GotFocus resets it to None, the
        /// focus-loss handler validates only while it is None, and the alternative
        /// validation-failure handler shows a popup instead of reopening the editor when it is
        /// LostFocus.
        /// </summary>
        enum UpdatedOnEventType
        {
            None,
            Dismiss,
            LostFocus,
            Unload,
            KeyDown
        }

        /// <summary>
        /// Null until OnApplyTemplate finds a part named TextBox of this type.
        /// </summary>
        private ExtendedTextBox _textBox;
        private DismissibleContent _dismissibleContent;
        private ContentPresenter _contentPresenter;
        /// <summary>
        /// Stays null, so later template applications retry, until a binding whose data item is
        /// IEditableText is found.
        /// </summary>
        private IEditableText _iEditableText;
        private UpdatedOnEventType _updatedOn;
        /// <summary>
        /// True only between the text box's GotFocus and LostFocus, so a Dismiss raised while the
        /// editor is unfocused is ignored.
        /// </summary>
        private bool _dismissEnabled;
        /// <summary>
        /// UpdateState does nothing while this is false; Loaded sets it and replays a pending
        /// edit-mode state.
        /// </summary>
        private bool _isLoaded;
        #endregion // Private Fields

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="EditableTextBlock"/> class.
        /// </summary>
        public EditableTextBlock()
        {
            DefaultStyleKey = typeof(EditableTextBlock);

            Unloaded += EditableTextBlockUnloaded;
            Loaded += EditableTextBlockLoaded;
        }
        #endregion // Constructor

        #region Public Properties
        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="M:Infragistics.Prototypes.Controls.EditableTextBlock" /> should enter edit mode on double click.
        /// </summary>
        /// <returns>
        /// <c>True</c> if the control should enter edit mode on double click.
        /// </returns>
        public bool RenameOnDoubleClick
        {
            get
            {
                return (bool)GetValue(RenameOnDoubleClickProperty);
            }
            set
            {
                SetValue(RenameOnDoubleClickProperty, value);
            }
        }

        public double ParentScrollViewerOffset
        {
            get
            {
                return (double)GetValue(ParentScrollViewerOffsetProperty);
            }
            set
            {
                SetValue(ParentScrollViewerOffsetProperty, value);
            }
        }

        /// <summary>
        ///  Gets or sets a message describing the validation error. 
        /// </summary>
        public string ValidationMessage
        {
            get
            {
                return (string)GetValue(ValidationMessageProperty);
            }
            set
            {
                SetValue(ValidationMessageProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="M:Infragistics.Prototypes.Controls.EditableTextBlock" /> has validation errrors.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the <see cref="M:Infragistics.Prototypes.Controls.EditableTextBlock" /> has validation errrors.
        /// </returns>
        public bool HasValidationErrors
        {
            get
            {
                return (bool)GetValue(HasValidationErrorsProperty);
            }
            set
            {
                SetValue(HasValidationErrorsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="M:Infragistics.Prototypes.Controls.EditableTextBlock" /> is in edit mode.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the <see cref="M:Infragistics.Prototypes.Controls.EditableTextBlock" /> is in edit mode.
        /// </returns>
        public bool IsInEditMode
        {
            get
            {
                return (bool)GetValue(IsInEditModeProperty);
            }
            set
            {
                SetValue(IsInEditModeProperty, value);
            }
        }

        internal ExtendedTextBox TextBox
        {
            get
            {
                return _textBox;
            }
        }

        /// <summary>
        /// Goes through the data item of the content's text binding, not the binding itself; with
        /// no binding or a non-IEditableText item the getter returns an empty string and the setter
        /// does nothing.
        /// </summary>
        private string EditableText
        {
            get
            {
                BindingExpression bindingExpr = GetTextBindingExpression();
                if (bindingExpr != null)
                {
                    IEditableText iet = bindingExpr.DataItem as IEditableText;
                    return iet != null ? iet.EditableText : string.Empty;
                }
                return string.Empty;
            }
            set
            {
                BindingExpression bindingExpr = GetTextBindingExpression();
                if (bindingExpr != null)
                {
                    IEditableText iet = bindingExpr.DataItem as IEditableText;
                    if (iet != null)
                    {
                        iet.EditableText = value;
                    }
                }
            }
        }
        #endregion // Public Properties

        #region Overrides
        /// <summary>
        /// Called when the control root template has been applied to the control.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Parts are cast with as, so a missing or differently typed part leaves its field null
            // and the wiring below is skipped.
            _textBox = GetTemplateChild("TextBox") as ExtendedTextBox;
            _dismissibleContent = GetTemplateChild("DismissibleContent") as DismissibleContent;
            _contentPresenter = GetTemplateChild("ContentPresenter") as ContentPresenter;

            if (_textBox != null)
            {
                _textBox.KeepPreviousTextOnUndoToEmpty = true;
                _textBox.Text = EditableText;
                _textBox.GotFocus += new RoutedEventHandler(OnTextBoxGotFocus);
                _textBox.LostFocus += new RoutedEventHandler(OnTextBoxLostFocus);
                _textBox.KeyDown += new KeyEventHandler(OnTextBoxKeyDown);
            }

            if (_dismissibleContent != null)
            {
                _dismissibleContent.Dismiss += new EventHandler<DismissEventArgs>(OnDismiss);
            }

            if (_iEditableText == null)
            {
                // Deferred to the dispatcher so the binding lookup runs after this call returns;
                // removing before adding keeps the handler attached once if this repeats for the
                // same item.
                System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    BindingExpression bindingExpr = GetTextBindingExpression();
                    if (bindingExpr != null)
                    {
                        _iEditableText = bindingExpr.DataItem as IEditableText;
                        if (_iEditableText != null)
                        {
                            _iEditableText.EditableTextAlternativeValidationFailed -= EditableTextAlternativeValidationFailed;
                            _iEditableText.EditableTextAlternativeValidationFailed += EditableTextAlternativeValidationFailed;
                        }
                    }
                });

            }

            // Covers IsInEditMode set before the template existed, when OnIsInEditModeChanged
            // skipped the update because _textBox was null.
            if (IsInEditMode && _textBox != null && _dismissibleContent != null)
            {
                UpdateState();
            }
        }

        /// <summary>
        /// Occurs when a mouse clicked while the EditableTextBlock is focused.
        /// </summary>
        /// <param name="e">The event data for the <see cref="E:Infragistics.Prototypes.Controls.EditableTextBlock.MouseLeftButtonDown" /> occurence.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Returning here also skips the base handling.
            if (!RenameOnDoubleClick)
            {
                return;
            }

            var isRenamable = true;
            var bindingExpression = GetTextBindingExpression();
            if (bindingExpression != null)
            {
                var ieditable = bindingExpression.DataItem as IEditableText;
                if (ieditable != null)
                {
                    isRenamable = ieditable.IsRenamable;
                }
            }

            // Only the second click of a double click enters edit mode, and it is marked handled
            // only when the item allows renaming.
            if (e.ClickCount == 2)
            {
                if (isRenamable)
                {
                    IsInEditMode = true;
                    e.Handled = true;
                }
            }
            
            base.OnMouseLeftButtonDown(e);
        }
        #endregion // Overrides

        #region Handlers

        private static void OnIsInEditModeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var editableTextBlock = sender as EditableTextBlock;
            // Without a text box the change waits; OnApplyTemplate applies it later.
            if (editableTextBlock != null &&
                editableTextBlock._textBox != null)
            {
                editableTextBlock.UpdateState();
            }
        }

        private void UpdateState()
        {
            // A change before Loaded is not lost: Loaded calls UpdateState again while
            // IsInEditMode is true.
            if (!_isLoaded)
            {
                return;
            }
            // The body reads IsInEditMode when it runs, not when queued, so quick toggles settle
            // on the last value.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    if (IsInEditMode)
                    {
                        _textBox.Text = EditableText;
                        _contentPresenter.Visibility = Visibility.Collapsed;
                        _textBox.Visibility = Visibility.Visible;
                        this.SetFocus();
                    }
                    else
                    {
                        // Closing with an error flagged discards the editor text and clears the
                        // flag; closing without one writes the editor text to the data item.
                        if (!HasValidationErrors)
                        {
                            EditableText = _textBox.Text;
                        }
                        else
                        {
                            HasValidationErrors = false;
                        }
                        _contentPresenter.Visibility = Visibility.Visible;
                        _textBox.Visibility = Visibility.Collapsed;
                    }
                });
        }

        private static void OnParentScrollViewerOffsetChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var editableTextBlock = sender as EditableTextBlock;
            if (editableTextBlock != null &&
                editableTextBlock.IsInEditMode &&
                editableTextBlock.HasValidationErrors)
            {
                // HasValidationErrors is still true, so the queued UpdateState discards the
                // rejected text and clears the flag.
                editableTextBlock.IsInEditMode = false;
            }
        }

        private void EditableTextAlternativeValidationFailed(object sender, EditableTextValidationFailedEventArgs e)
        {
            // When unloaded or after focus loss the editor is not reopened; the message only goes
            // to a popup whose result is ignored.
            if (!_isLoaded || _updatedOn == UpdatedOnEventType.LostFocus)
            {
                PopupMessage.Show(e.Message, (PopupMessageResultEventArgs popupResult) => { });
                return;
            }

            // Otherwise the error is shown and edit mode is set again so the text can be
            // corrected.
            HasValidationErrors = true;
            ValidationMessage = e.Message;
            IsInEditMode = true;
        }

        private void EditableTextBlockLoaded(object sender, RoutedEventArgs e)
        {
            _isLoaded = true;

            if (IsInEditMode)
            {
                UpdateState();
            }
        }

        private void EditableTextBlockUnloaded(object sender, RoutedEventArgs e)
        {
            if (IsInEditMode)
            {
                // Unloading never keeps the editor open: it leaves edit mode whether validation
                // passes or fails.
                ValidateEditableText((PopupMessageResultEventArgs result) =>
                {
                    if (result.IsYes)
                    {
                        IsInEditMode = false;
                    }
                    else
                    {
                        IsInEditMode = false;
                        // Queued behind the UpdateState work queued by the line above, so that
                        // work still sees the error and discards the rejected text instead of
                        // writing it back.
                        System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            HasValidationErrors = false;
                        });

                        PopupMessage.Show(ValidationMessage, (PopupMessageResultEventArgs popupResult) => { });
                    }
                });
            }

            // Cleared only after validation, so the UpdateState reached synchronously through
            // IsInEditMode above still runs.
            _isLoaded = false;
        }

        private void OnTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            _dismissEnabled = true;
            // Each new focus starts a fresh edit attempt.
            _updatedOn = UpdatedOnEventType.None;
        }

        private void OnTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            _dismissEnabled = false;

            // Skipped when Enter, Tab, Escape or a dismissal already handled the edit, so one
            // commit is not validated twice.
            if (IsInEditMode && _updatedOn == UpdatedOnEventType.None)
            {
                _updatedOn = UpdatedOnEventType.LostFocus;

                ValidateEditableText((PopupMessageResultEventArgs result) =>
                {
                    if (result.IsYes)
                    {
                        IsInEditMode = false;
                    }
                    else
                    {
                        IsInEditMode = false;
                        System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            HasValidationErrors = false;
                        });

                        PopupMessage.Show(ValidationMessage, (PopupMessageResultEventArgs popupResult) => { });
                    }
                });
            }
        }

        private void OnTextBoxKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (IsInEditMode)
            {
                // Restoring the bound text first means a close without an error flagged writes the
                // unchanged text back.
                if (keyEventArgs.Key == Key.Escape)
                {
                    _updatedOn = UpdatedOnEventType.KeyDown;
                    _textBox.Text = EditableText;
                    IsInEditMode = false;
                    keyEventArgs.Handled = true;
                    return;
                }

                // Any other key clears the error flag, so a later close writes the edited text
                // instead of discarding it.
                HasValidationErrors = false;

                // These keys, and the undo and redo shortcuts below, are marked handled and
                // returned before being forwarded to OnKeyDown.
                if (keyEventArgs.Key == Key.Home || keyEventArgs.Key == Key.End)
                {
                    keyEventArgs.Handled = true;
                    return;
                }
                else if (keyEventArgs.Key == Key.Delete ||
                    (EnvironmentHelper.IsMac && keyEventArgs.Key == Key.Back))
                {
                    keyEventArgs.Handled = true;
                    return;
                }
                else if (keyEventArgs.Key == Key.Z || keyEventArgs.Key == Key.Y)
                {
                    // Modifiers must equal Control or Apple exactly, so Ctrl+Shift+Z is not caught
                    // and is forwarded like other keys.
                    if (Keyboard.Modifiers == ModifierKeys.Control || Keyboard.Modifiers == ModifierKeys.Apple)
                    {
                        keyEventArgs.Handled = true;
                        return;
                    }
                }
                else if (keyEventArgs.Key == Key.Enter ||
                    (keyEventArgs.Key == Key.Tab && (Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control))
                {
                    // Enter, or Tab without Control, commits; Enter is marked handled while Tab is
                    // left unhandled.
                    _updatedOn = UpdatedOnEventType.KeyDown;
                    RequestValidation();

                    if (keyEventArgs.Key == Key.Enter)
                    {
                        keyEventArgs.Handled = true;
                    }
                }
            }
            // Keys not returned above, in or out of edit mode, reach this control's own key
            // handling.
            this.OnKeyDown(keyEventArgs);
        }

        private void RequestValidation()
        {
            // A failed validation keeps the editor open and refocuses it with all text selected; a
            // pass leaves edit mode so UpdateState writes the text.
            ValidateEditableText((PopupMessageResultEventArgs result) =>
            {
                if (result.IsYes)
                {
                    IsInEditMode = false;
                }
                else
                {
                    this.SetFocus();
                }
            });
        }

        private void OnDismiss(object sender, DismissEventArgs e)
        {
            if (IsInEditMode && _dismissEnabled)
            {
                _updatedOn = UpdatedOnEventType.Dismiss;

                // With no error flagged the text is validated first; with one already flagged the
                // editor closes and the rejected text is discarded.
                if (!HasValidationErrors)
                {
                    RequestValidation();
                }
                else
                {
                    IsInEditMode = false;
                }
            }
        }
        #endregion // Handlers

        #region Utility Methods
        /// <summary>
        /// Focuses on the text-box control.
        /// </summary>
        private void SetFocus()
        {
            // Queued so focus and selection apply after the UpdateState work that makes the text
            // box visible.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                _textBox.Focus();
                _textBox.SelectAll();
            });
        }

        /// <summary>
        /// Runs the item's validator on the editor text and calls back synchronously: a non-empty
        /// message sets the error flag and passes No, a null or empty one clears it and passes Yes.
        /// Without a binding or an IEditableText item the callback is never called, so callers
        /// leave edit mode unchanged.
        /// </summary>
        private void ValidateEditableText(Action<PopupMessageResultEventArgs> callback)
        {
            BindingExpression bindingExpr = GetTextBindingExpression();
            if (bindingExpr != null)
            {
                IEditableText iet = bindingExpr.DataItem as IEditableText;

                if (iet != null)
                {
                    ValidationMessage = iet.ValidateEditableText(_textBox.Text);

                    if (!string.IsNullOrEmpty(ValidationMessage))
                    {
                        HasValidationErrors = true;
                        callback(PopupMessageResultEventArgs.No);
                    }
                    else
                    {
                        HasValidationErrors = false;
                        callback(PopupMessageResultEventArgs.Yes);
                    }
                }
            }
        }

        /// <summary>
        /// Searches Content's visual tree for an EllipticalTextBlock first, then a
        /// HighlightedTextBlock, and returns the Text binding of the first found, or null when
        /// neither exists or its Text is not bound.
        /// </summary>
        private BindingExpression GetTextBindingExpression()
        {
            {
                var childElement = (this.Content as DependencyObject).FindVisualChildByType<EllipticalTextBlock>(null, false);
                if (childElement != null)
                {
                    return childElement.GetBindingExpression(EllipticalTextBlock.TextProperty);
                }
            }

            {
                var childElement = (this.Content as DependencyObject).FindVisualChildByType<HighlightedTextBlock>(null, false);
                if (childElement != null)
                {
                    return childElement.GetBindingExpression(HighlightedTextBlock.TextProperty);
                }
            }

            return null;
        }
        #endregion
    }
}
