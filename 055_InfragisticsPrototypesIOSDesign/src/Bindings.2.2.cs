namespace Infragistics.Prototypes.IOS.Design
{
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
	
	/// <summary>
	///     Static class for binding definitions.
	/// </summary>

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")] 
    public static partial class Bindings
    {
        #region Binding : ActionButton

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.ActionButton, Controls.ActionButton> _actionButtonContent;

        /// <summary>
        /// Definitions for Binding Items from <see cref="Model.ActionButton"/> to <see cref="Controls.ActionButton"/>.
        /// </summary>
        /// <remarks>
        /// Binding Items are used to specify the information necessary to transfer values between an object of the specified 
        /// source type and an object of the specified target type.
        /// </remarks>
        public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.ActionButton, Controls.ActionButton> ActionButtonContent
        {
            get
            {
                if (_actionButtonContent == null)
                {
                    var definitions = new DataBindingDefinition[12];
                    _actionButtonContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.ActionButton, Controls.ActionButton>(definitions);

                    /*
                        <Bind @SourceToTarget Style="Style"/>
                    */
                    definitions[0] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Controls.ActionButton, System.String, System.Windows.Style>
                        (
                            sourceProperty: null,
                            targetProperty: null,
                            getSourceProperty: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ActionButton>(o, "Style").Style,
                            getTargetProperty: o => o.Style,
                            setTargetProperty: (o, e, v) => e.RegisterBoundProperty<Controls.ActionButton>(o, null, "Style").Style = v,
                            converter: null           
                        );

                    /*
                        <Bind @SourceToTarget Background="Background"/>
                    */
                    definitions[1] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Controls.ActionButton, System.Windows.Media.Color, System.Windows.Media.Brush>
                        (
                            sourceProperty: null,
                            targetProperty: null,
                            getSourceProperty: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ActionButton>(o, "Background").Background,
                            getTargetProperty: o => o.Background,
                            setTargetProperty: (o, e, v) => e.RegisterBoundProperty<Controls.ActionButton>(o, null, "Background").Background = v,
                            converter: null           
                        );

                    /*
                        <Bind @SourceToTarget Foreground="Foreground"/>
                    */
                    definitions[2] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Controls.ActionButton, System.Windows.Media.Color, System.Windows.Media.Brush>
                        (
                            sourceProperty: null,
                            targetProperty: null,
                            getSourceProperty: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ActionButton>(o, "Foreground").Foreground,
                            getTargetProperty: o => o.Foreground,
                            setTargetProperty: (o, e, v) => e.RegisterBoundProperty<Controls.ActionButton>(o, null, "Foreground").Foreground = v,
                            converter: null           
                        );

                    /*
                        <Bind @SourceToTarget BorderColor="BorderBrush"/>
                    */
                    definitions[3] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Controls.ActionButton, System.Windows.Media.Color, System.Windows.Media.Brush>
                        (
                            sourceProperty: null,
                            targetProperty: null,
                            getSourceProperty: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ActionButton>(o, "BorderColor").BorderColor,
                            getTargetProperty: o => o.BorderBrush,
                            setTargetProperty: (o, e, v) => e.RegisterBoundProperty<Controls.ActionButton>(o, null, "BorderBrush").BorderBrush = v,
                            converter: null           
                        );

                    /*
                        <Bind @SourceToTarget Background="TopBorderBrush"/>
                    */
                    definitions[4] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Controls.ActionButton, System.Windows.Media.Color, System.Windows.Media.Brush>
                        (
                            sourceProperty: null,
                            targetProperty: null,
                            getSourceProperty: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ActionButton>(o, "Background").Background,
                            getTargetProperty: o => o.TopBorderBrush,
                            setTargetProperty: (o, e, v) => e.RegisterBoundProperty<Controls.ActionButton>(o, null, "TopBorderBrush").TopBorderBrush = v,
                            converter: null           
                        );

                    /*
                        <Bind @SourceToTarget FontSize="FontSize"/>
                    */
                    definitions[5] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Controls.ActionButton, System.Double, System.Double>
                        (
                            sourceProperty: null,
                            targetProperty: null,
                            getSourceProperty: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ActionButton>(o, "FontSize").FontSize,
                            getTargetProperty: o => o.FontSize,
                            setTargetProperty: (o, e, v) => e.RegisterBoundProperty<Controls.ActionButton>(o, null, "FontSize").FontSize = v,
                            converter: null           
                        );

                    /*
                        <Bind @SourceToTarget FontFamily="FontFamily"/>
                    */
                    definitions[6] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Controls.ActionButton, System.String, System.Windows.Media.FontFamily>
                        (
                            sourceProperty: null,
                            targetProperty: null,
                            getSourceProperty: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ActionButton>(o, "FontFamily").FontFamily,
                            getTargetProperty: o => o.FontFamily,
                            setTargetProperty: (o, e, v) => e.RegisterBoundProperty<Controls.ActionButton>(o, null, "FontFamily").FontFamily = v,
                            converter: null           
                        );

                    /*
                        <Bind @SourceToTarget FontStyle="FontWeight"/>
                    */
                    definitions[7] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Controls.ActionButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>
                        (
                            sourceProperty: null,
                            targetProperty: null,
                            getSourceProperty: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ActionButton>(o, "FontStyle").FontStyle,
                            getTargetProperty: o => o.FontWeight,
                            setTargetProperty: (o, e, v) => e.RegisterBoundProperty<Controls.ActionButton>(o, null, "FontWeight").FontWeight = v,
                            converter: null           
                        );

                    /*
                        <Bind @SourceToTarget FontStyle="FontStyle"/>
                    */
                    definitions[8] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Controls.ActionButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>
                        (
                            sourceProperty: null,
                            targetProperty: null,
                            getSourceProperty: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ActionButton>(o, "FontStyle").FontStyle,
                            getTargetProperty: o => o.FontStyle,
                            setTargetProperty: (o, e, v) => e.RegisterBoundProperty<Controls.ActionButton>(o, null, "FontStyle").FontStyle = v,
                            converter: null           
                        );

                    /*
                        <Bind @SourceToTarget Text="Content"/>
                    */
                    definitions[9] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Controls.ActionButton, System.String, System.Object>
                        (
                            sourceProperty: null,
                            targetProperty: null,
                            getSourceProperty: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ActionButton>(o, "Text").Text,
                            getTargetProperty: o => o.Content,
                            setTargetProperty: (o, e, v) => e.RegisterBoundProperty<Controls.ActionButton>(o, null, "Content").Content = v,
                            converter: null           
                        );

                    /*
                        <Bind @SourceToTarget BorderThickness="BorderThickness"/>
                    */
                    definitions[10] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Controls.ActionButton, System.Windows.Thickness, System.Windows.Thickness>
                        (
                            sourceProperty: null,
                            targetProperty: null,
                            getSourceProperty: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ActionButton>(o, "BorderThickness").BorderThickness,
                            getTargetProperty: o => o.BorderThickness,
                            setTargetProperty: (o, e, v) => e.RegisterBoundProperty<Controls.ActionButton>(o, null, "BorderThickness").BorderThickness = v,
                            converter: null           
                        );

                    /*
                        <Bind @SourceToTarget GradientType="IOSControlAttachedProperties.GradientType"/>
                    */
                    definitions[11] =
                        DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.ActionButton, Controls.ActionButton, Infragistics.Prototypes.IOS.Model.GradientType, Infragistics.Prototypes.IOS.Model.GradientType>
                        (
                            sourceProperty: null,
                            targetProperty: null,
                            getSourceProperty: (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.ActionButton>(o, "GradientType").GradientType,
                            getTargetProperty: o => Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.GetGradientType(o),
                            setTargetProperty: (o, e, v) => Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.SetGradientType(e.RegisterBoundProperty<Controls.ActionButton>(o, typeof(Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties), "GradientType"), v),
                            converter: null           
                        );
                }
                return _actionButtonContent;
            }
        }



        #endregion // Binding : ActionButton

    }
}
