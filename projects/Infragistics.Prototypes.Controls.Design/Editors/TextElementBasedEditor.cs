/*
 * Base for inline editors that lay a supplied text box over a rendered text element. TryBeginEdit
 * builds the element, copies its font styling to the box, sizes the box and places it at the
 * element's position in the owner control. Size and layout events then keep the box in step with
 * the element. EndEdit either commits the value through PropagateValueToModel or restores the
 * initial value, then removes the handlers. Subclasses decide how a value reaches the visual and
 * the model, and can hook the start and end of editing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    public abstract class TextElementBasedEditor : IInlineEditor
    {
        #region Members

        public static readonly Thickness EditPadding = new Thickness(3);

        private readonly Func<ITextElement> _editedTextBlockBuilder;
        private readonly string            _initialValue;
        /// <summary>
        /// Defaults to 4. It widens wrapping text boxes and shifts centred or right-aligned boxes
        /// left.
        /// </summary>
        private          int               _textBoxPadding = 4;

        private bool      _isEditing;
        private string    _value;
        /// <summary>
        /// A fixed offset added to every computed position of the text box.
        /// </summary>
        private Point     _positionFix;

        #endregion

        protected TextElementBasedEditor(Func<ITextElement> editedTextBlockBuilder, UIElement ownerControl, string initialValue, Point positionFix=new Point())
        {
            _positionFix = positionFix;
            _editedTextBlockBuilder = editedTextBlockBuilder;
            OwnerControl = ownerControl;
            _initialValue = initialValue;
            // _initialValue stays fixed and serves both for reverting and for detecting a change
            // on commit.
            _value = initialValue;
        }

        #region Public Properies

        public string Value 
        {
            get { return _value; }
            set
            {
                _value = value;
                // Pushes the value to the visual only when the builder produced an element.
                if (EditedText.HasElement)
                {
                    UpdateValueOnVisualElement(); 
                }
            }
        }
        

        /// <summary>
        /// Write-only; it is read through GetTextBoxPadding, which subclasses may override.
        /// </summary>
        public int TextBoxPadding
        {
            set { _textBoxPadding = value; }
        }

        public bool AcceptsReturn { get; set; }

        public bool AcceptsReturnOnShift { get; set; }

        public bool IsPassword { get; set; }

        #endregion

        #region Protected Properties

        protected ITextElement EditingTextBox { get; private set; }

        protected ITextElement EditedText { get; private set; }

        protected UIElement OwnerControl { get; private set; }

        #endregion

        #region IInlineEditor

        public bool TryBeginEdit(ITextElement textBoxUsedForInput)
        {
            // The builder runs on every attempt, so EditedText holds the newest element even when
            // the attempt fails.
            EditedText = _editedTextBlockBuilder();

            if (EditedText.HasElement)
            {
                var transform = EditedText.TransformToVisual(OwnerControl);
                // With no element or no transform, the method returns false and leaves the text
                // box and the handlers untouched.
                if (transform != null)
                {
                    UpdateValueOnVisualElement(); 

                    _isEditing = true;

                    EditingTextBox = textBoxUsedForInput;

                    CloneStyleToEditTextBox();

                    // These handlers are removed in EndEdit only when the editing flag is set.
                    EditedText.SizeChanged += LabelSizeChanged;
                    EditedText.LayoutUpdated += LabelLayoutUpdated;

                    EditingTextBox.SizeChanged += EditTextBoxSizeChanged;

                    // The box is sized and placed before OnBeginEdit runs, so subclass hooks see a
                    // fully set-up text box.
                    UpdateSize();
                    UpdateCurrentPosition(transform);

                    OnBeginEdit();

                    return true;
                }
            }
            
            return false;
        }

        public void EndEdit(bool propagateValueToModel)
        {
            // On commit, the model is written only when the string differs from the initial value.
            // On cancel, assigning Value also refreshes the visual.
            if (propagateValueToModel)
            {
                // only propagate changes if needed
                if(_initialValue != Value)
                    PropagateValueToModel();
            }
            else
            {
                Value = _initialValue;
            }
            
            if (_isEditing)
            {
                EditedText.SizeChanged -= LabelSizeChanged;
                EditedText.LayoutUpdated -= LabelLayoutUpdated;
                
                EditingTextBox.SizeChanged -= EditTextBoxSizeChanged;

                OnEndEdit();
            }
        }

        protected virtual void OnBeginEdit()
        {
        }

        protected virtual void OnEndEdit()
        {
        }

        #endregion

        #region Protected API

        protected abstract void UpdateValueOnVisualElement();

        protected abstract void PropagateValueToModel();


        protected virtual void CloneStyleToEditTextBox()
        {
            EditingTextBox.FontSize = EditedText.FontSize;
            EditingTextBox.FontWeight = EditedText.FontWeight;
            EditingTextBox.FontStyle = EditedText.FontStyle;
            EditingTextBox.BorderThickness = new Thickness(0);
            EditingTextBox.Padding = EditedText.Padding;
            EditingTextBox.TextAlignment = EditedText.TextAlignment;

            if (EditedText.FontFamily != null)
                EditingTextBox.FontFamily = EditedText.FontFamily;
            else
                EditingTextBox.ClearFontFamily();
        }

        protected virtual void UpdateSize()
        {
            // NaN means automatic width for non-wrapping text. Wrapping text gets the element's
            // width plus padding, for example 120 + 4 = 124.
            var width = double.NaN;
            if (EditedText.TextWrapping == TextWrapping.Wrap)
            {
                width = GetTextActualWidth() + GetTextBoxPadding();
            }
            
            // NaN never equals NaN, so for non-wrapping text the width is reassigned and the box
            // measured on every call.
            if (width != EditingTextBox.Width)
            {
                EditingTextBox.Width = width;
                EditingTextBox.Measure(
                    new Size(double.PositiveInfinity, double.PositiveInfinity));
            }
        }

        protected virtual int GetTextBoxPadding()
        {
            return _textBoxPadding;
        }

        protected virtual double GetTextActualWidth()
        {
            return EditedText.ActualWidth;
        }

        #endregion

        protected void UpdateCurrentPosition(GeneralTransform t)
        {
            // The element's top-left corner, in owner-control coordinates.
            var translated = t.Transform(new Point(0, 0));
            var top = translated.Y;
            var left = translated.X;

            if (EditedText.TextAlignment == TextAlignment.Center)
            {
                // This is integer division, so a padding of 4 or 5 both shift the box by 2.
                // Right-aligned text shifts by the full padding.
                left -= GetTextBoxPadding()/2;
            }
            else 
            {
                if (EditedText.TextAlignment == TextAlignment.Right)
                {
                    left -= GetTextBoxPadding(); 
                }
            }

            EditingTextBox.Left = left + _positionFix.X;
            EditingTextBox.Top = top  + _positionFix.Y;
        }

        /// <summary>
        /// A resized label can move, so it is repositioned here. Layout and text box size changes
        /// only trigger a resize.
        /// </summary>
        private void LabelSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateSize();
            UpdateCurrentPosition(EditedText.TransformToVisual(OwnerControl));
        }

        private void LabelLayoutUpdated(object sender, EventArgs e)
        {
            UpdateSize();
        }

        private void EditTextBoxSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateSize();
        }
    }
}
