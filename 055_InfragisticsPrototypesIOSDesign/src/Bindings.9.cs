using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Controls.Views;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.IOS.Design.Controls;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using System;

namespace Infragistics.Prototypes.IOS.Design
{
    /// <summary>
    /// A helper class containing data bindings for a model class.
    /// </summary>
    public static partial class Bindings
    {
        #region Model Binding Definitions
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton> _navigationButtonContent;
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton> NavigationButtonContent 
        { 
            get
            {
                if (_navigationButtonContent == null)
                { 
                    _navigationButtonContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton>(
                        // Style (Style)
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                        (
                            (o) => o.Style, 
                            (o) => o.Style, 
                            (o, v) => o.Style = v 
                        ),
                        // Content (NavigationButtonContent)
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                        (
                            (o) => o.Text, 
                            (o) => o.Content, 
                            (o, v) => o.Content = v 
                        ),
                        // Direction (NavigationButtonDirection)
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                        (
                            (o) => o.Direction, 
                            (o) => o.Direction, 
                            (o, v) => o.Direction = v
                        ),
                        // Foreground (Brush)
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                        (
                            (o) => o.Foreground, 
                            (o) => o.Foreground, 
                            (o, v) => o.Foreground = v 
                        ),
                        // Background (Brush)
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                        (
                            (o) => o.Background, 
                            (o) => o.Background, 
                            (o, v) => o.Background = v 
                        ),
                        // BorderColor (Brush)
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                        (
                            (o) => o.BorderColor, 
                            (o) => o.BorderBrush, 
                            (o, v) => o.BorderBrush = v 
                        ),
                        // FontSize (Double)
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                        (
                            (o) => o.FontSize, 
                            (o) => o.FontSize, 
                            (o, v) => o.FontSize = v 
                        ),
                        // FontFamily (FontFamily)
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                        (
                            (o) => o.FontFamily, 
                            (o) => o.FontFamily, 
                            (o, v) => o.FontFamily = v 
                        ),
                        // FontWeight (FontWeight)
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                        (
                            (o) => o.FontStyle, 
                            (o) => o.FontWeight, 
                            (o, v) => o.FontWeight = v 
                        ),
                        // FontStyle (FontStyle)
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                        (
                            (o) => o.FontStyle, 
                            (o) => o.FontStyle, 
                            (o, v) => o.FontStyle = v 
                        ),
                        // HeightForIphoneLandscape (Boolean)
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                        (
                            (o) => o.HeightForIphoneLandscape, 
                            (o) => o.HeightForIphoneLandscape, 
                            (o, v) => o.HeightForIphoneLandscape = v
                        ),
                        // GradientType (GradientType)
                        Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget
                        (
                            (o) => o.GradientType, 
                            (o) => Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.GetGradientType(o), 
                            (o, v) => Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.SetGradientType(o, v)
                        )
                    );
                }
                return _navigationButtonContent;
            } 
        }
        
        #endregion
    }
}
