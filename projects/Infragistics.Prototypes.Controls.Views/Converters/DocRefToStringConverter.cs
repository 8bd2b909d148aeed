/*
 * Shows a DocRef by its FullName and turns a null reference into an empty string. Converting text
 * back to a DocRef throws NotSupportedException.
 */
using System;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Model;
namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    public class DocRefToStringConverter: DataConverter<Infragistics.Prototypes.Model.DocRef, string>
    {
        #region Methods
        #region Public
        public override string Convert(DocRef value, IConvertContext context)
        {
            if (value != null)
            {
                return value.FullName;
            }
            // A null reference gives an empty string rather than null, so the target always
            // receives text.
            return string.Empty;
        }

        public override Infragistics.Prototypes.Model.DocRef ConvertBack(string value, IConvertContext context)
        {
            throw new NotSupportedException();
        }
        #endregion
        #endregion 
    }
}
