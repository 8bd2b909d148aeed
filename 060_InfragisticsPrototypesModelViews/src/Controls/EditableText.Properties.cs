namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Views.Primitives;

    public partial class EditableText
    {
        /// <summary>
        /// Gets or sets the Text.
        /// </summary>
        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                // An unchanged value returns early, with no validation, no SetValue and no
                // TextChanged.
                if (this._text != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Text");
                    // OnTextPropertyChanged is passed as the change callback, which makes this the
                    // only setter here that raises an event.
                    DataObjectImpl.SetValue(this, EditableText.TextProperty, value, OnTextPropertyChanged, ref this._text);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the text block should resize its width to be equal to the text.
        /// </summary>
        public bool AutoSize
        {
            get
            {
                return this._autoSize;
            }
            set
            {
                // An unchanged bool stores and notifies nothing.
                if (this._autoSize != value)
                {
                    DataObjectImpl.SetValue(this, EditableText.AutoSizeProperty, value, null, ref this._autoSize);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text alignment.
        /// </summary>
        public TextAlignment Align
        {
            get
            {
                return this._align;
            }
            set
            {
                // An equal alignment is ignored.
                if (this._align != value)
                {
                    DataObjectImpl.SetValue(this, EditableText.AlignProperty, value, null, ref this._align);
                }
            }
        }

        /// <summary>
        /// Gets or sets if this element is a multiline textbox or a single line one.
        /// </summary>
        public bool Multiline
        {
            get
            {
                return this._multiline;
            }
            set
            {
                // An equal value is ignored.
                if (this._multiline != value)
                {
                    DataObjectImpl.SetValue(this, EditableText.MultilineProperty, value, null, ref this._multiline);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text shown when the input is empty.
        /// </summary>
        public string Watermark
        {
            get
            {
                return this._watermark;
            }
            set
            {
                if (this._watermark != value)
                {
                    // Validated the same way as Text, but no change callback is passed.
                    DataObjectImpl.ValidateStringValue(value, "Watermark");
                    DataObjectImpl.SetValue(this, EditableText.WatermarkProperty, value, null, ref this._watermark);
                }
            }
        }

        /// <summary>
        /// Fires when the text has been updated via binding or the text UI. Will not fire when the text is updated programmatically.
        /// </summary>
        public event EventHandler<EventArgs> TextChanged
        {
            add
            {
                // Subscription is tied to TextChangedEvent and the handler.
                DataObjectImpl.Subscribe(this, EditableText.TextChangedEvent, value);
            }
            remove
            {
                // Unsubscribe takes only the handler, with no event argument.
                DataObjectImpl.Unsubscribe(this, value);
            }
        }

        #region Fields
        /// <summary>
        /// These fields change only through the ref argument to SetValue in the setters.
        /// WriteValues reads them directly.
        /// </summary>
        private string _text;
        private bool _autoSize;
        private TextAlignment _align;
        private bool _multiline;
        private string _watermark;
        #endregion
    }
}
