/*
 * Four properties backed by private fields, where each setter returns early when the new value
 * equals the current one. Header validates the string first. Content passes its field by ref to
 * SetDataObjectValue, while the other three use SetValue. None of them supplies a change callback.
 */
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Views.Primitives;

    public partial class Expander
    {
        /// <summary>
        /// Gets or sets the Header.
        /// </summary>
        public string Header
        {
            get
            {
                return this._header;
            }
            set
            {
                if (this._header != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Header");
                    DataObjectImpl.SetValue(this, Expander.HeaderProperty, value, null, ref this._header);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Content.
        /// </summary>
        public Container Content
        {
            get
            {
                return this._content;
            }
            set
            {
                if (this._content != value)
                {
                    // SetDataObjectValue receives the field by ref along with the new Container.
                    // This matches the WriteDataObject call used for this property when
                    // serializing.
                    DataObjectImpl.SetDataObjectValue(this, Expander.ContentProperty, value, null, ref this._content);
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the header configurable.
        /// </summary>
        public Color Color
        {
            get
            {
                return this._color;
            }
            set
            {
                if (this._color != value)
                {
                    DataObjectImpl.SetValue(this, Expander.ColorProperty, value, null, ref this._color);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether or not the expander shows the header and contents.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return this._isExpanded;
            }
            set
            {
                if (this._isExpanded != value)
                {
                    // A new instance starts as true because Initialize writes true, so assigning
                    // true again is skipped by the check above.
                    DataObjectImpl.SetValue(this, Expander.IsExpandedProperty, value, null, ref this._isExpanded);
                }
            }
        }

        #region Fields
        private string _header;
        private Container _content;
        private Color _color;
        private bool _isExpanded;
        #endregion
    }
}
