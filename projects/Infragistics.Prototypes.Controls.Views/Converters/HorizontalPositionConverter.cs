/*
 * Maps the model HorizontalPosition enum to the control-side enum with the same member name, one
 * way only, for the type pair registered in the catalog.
 */
using System;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Controls.Views;
using Infragistics.Prototypes.Model.Views.Controls;
namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    public class HorizontalPositionConverter : DataConverter<Model.Views.Controls.HorizontalPosition, Infragistics.Prototypes.Controls.HorizontalPosition>
    {
        #region Methods
        #region Public
        public override Infragistics.Prototypes.Controls.HorizontalPosition Convert(Model.Views.Controls.HorizontalPosition value, IConvertContext context)
        {
            Infragistics.Prototypes.Controls.HorizontalPosition result;

            // Values are matched by enum name. A model value with no view counterpart of the same
            // name becomes None.
            if (!(Enum.TryParse<Infragistics.Prototypes.Controls.HorizontalPosition>(value.ToString(), out result)))
            {
                return Infragistics.Prototypes.Controls.HorizontalPosition.None;
            }
            // Parsing is by name and case-sensitive. An undefined model value prints as digits,
            // such as "7", which Enum.TryParse accepts, so 7 passes through instead of None.
            return result;
        }

        public override Model.Views.Controls.HorizontalPosition ConvertBack(Infragistics.Prototypes.Controls.HorizontalPosition value, IConvertContext context)
        {
            // Conversion back is unsupported, so any write-back through this converter throws.
            throw new NotSupportedException();
        } 
        #endregion
        #endregion
    }
}
