/*
 * Passes a string through unchanged as content, and turns content back into a string with
 * ToString.
 */
using System;
using Infragistics.Models.Data.Bindings;
namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    public class ContentStringConverter : DataConverter<string, object>
    {
        #region Methods
        #region Public
        public override object Convert(string value, IConvertContext context)
        {
            return value;
        }

        public override string ConvertBack(object value, IConvertContext context)
        {
            // A null value throws NullReferenceException here.
            return value.ToString();
        }
        #endregion
        #endregion
    }
}
