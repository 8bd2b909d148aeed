/*
 * Converts a ControlOrString for display. Null and string values pass through, and anything else
 * is handed to the cached RenderConverter. The converter used by the latest Convert call is
 * remembered, so NotifyConvertBindingApplied relies on following its own Convert call.
 */
using System;
using System.Text;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Presentation;

namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    public class ControlOrStringToObjectConverter : DataConverter<ControlOrString, object>
    {
        #region Methods
        #region Public
        public override object Convert(ControlOrString value, IConvertContext context)
        {
            if (value.Value == null)
            {
                _lastAppliedConverter = null;
                return null;
            }

            if (value.Value is string)
            {
                _lastAppliedConverter = null;
                return (string)value.Value;
            }

            // Recording the render converter here is what lets NotifyConvertBindingApplied forward
            // the applied result. The null and string paths clear it, so no stale forward happens.
            _lastAppliedConverter = RenderConverter;

            return _lastAppliedConverter.Convert(value.Value, context);
        }

        public override ControlOrString ConvertBack(object value, IConvertContext context)
        {
            throw new NotSupportedException();
        }

        public override void NotifyConvertBindingApplied(object value, object result, IConvertContext context)
        {
            if (_lastAppliedConverter != null)
            {
                _lastAppliedConverter.NotifyConvertBindingApplied(value, result, context);
            }
        }
        #endregion
        #endregion

        #region Properties
        private RenderConverter RenderConverter
        {
            get
            {
                if (_renderConverter == null)
                {
                    // Fetched from DataConverterCatalog on first use and then cached for this
                    // converter's lifetime.
                    _renderConverter = (RenderConverter)DataConverterCatalog.GetConverterInstance(typeof(RenderConverter));
                }

                return _renderConverter;
            }
        }
        #endregion

        #region Fields
        private RenderConverter _renderConverter;
        private RenderConverter _lastAppliedConverter;
        #endregion
    }
}
