/*
 * Maps a boolean to Visibility for one-way bindings: true shows the target and false collapses it,
 * so it takes no layout space. Converting back is rejected with NotSupportedException.
 */
using System;
using System.Windows;
using Infragistics.Models.Data.Bindings;

namespace Infragistics.Prototypes.Controls.Design.Commons.Converters
{
    /// <summary>
    /// converter for hiding and showing editors for translate, scale and rotate
    /// </summary>
    public class VisibilityConverter : DataConverter<bool, Visibility>
    {
        public override Visibility Convert(bool value, IConvertContext context)
        {
            if (value == false)
                return Visibility.Collapsed; 
            return Visibility.Visible;
        }

        public override bool ConvertBack(Visibility value, IConvertContext context)
        {
            throw new NotSupportedException();    
        }
    }
}
