/*
 * Maps a model FontStyle to text decorations, and only the Strike flag matters. Converting back
 * throws NotSupportedException.
 */
using System;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Controls.Design.Commons;
using Infragistics.Prototypes.Model.Views.Controls;
namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    public class FontStyleCustomTextDecorationConverter : DataConverter<FontStyle, CustomTextDecorations>
    {
        #region Methods
        #region Public
        public override CustomTextDecorations Convert(FontStyle value, IConvertContext context)
        {
            // Bit test: any value with the Strike bit set, alone or combined with other flags,
            // gives Strike. All other values give None.
            if ((value & FontStyle.Strike) == FontStyle.Strike)
            {
                return CustomTextDecorations.Strike;
            }

            return CustomTextDecorations.None;
        }

        public override FontStyle ConvertBack(CustomTextDecorations value, IConvertContext context)
        {
            throw new NotSupportedException();
        } 
        #endregion
        #endregion
    }
}
