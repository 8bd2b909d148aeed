/*
 * Builds, on first request, the cached binding groups that copy values from the iOS Badge and
 * IconButton models onto their design-time controls. Each property getter creates a
 * DataBindingGroup around a definitions array and fills that array with one SourceToTarget
 * definition per mapped property. It then stores the group in a static field, so later calls
 * return the same instance. Each definition pairs three lambdas: a reader that registers the model
 * property it depends on, a reader of the control's current value, and a writer that registers the
 * control property it sets.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    using System;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
    
    
    public static partial class Bindings
    {
		/// <summary>
        /// Gets the data binding group that links the <see cref="Infragistics.Prototypes.IOS.Model.Badge" /> model 
        /// to the <see cref="Infragistics.Prototypes.IOS.Design.Controls.Badge" /> control.
        /// </summary>
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge> BadgeContent
		{
			// The group is built only while the cached field is null; after that, every call
			// returns that same instance.
			get 
			{
				if (_badgeContent == null)
				{
					DataBindingDefinition[] bindingDefinitions;
					// The array is assigned inside the constructor argument so the same local can
					// then be filled slot by slot. Its length of 10 must equal the number of slots
					// assigned below, so adding a mapping means raising it.
					_badgeContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge>(bindingDefinitions = new DataBindingDefinition[10]); 
					// Each source lambda names the model property in RegisterDependency, which
					// tells the binding which model change should re-run it. The setter likewise
					// names the control property in RegisterBoundProperty, with a null owner type
					// because Style is an ordinary property of the control.
					bindingDefinitions[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, String, Style>(null, null, (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "Style").Style, o => o.Style, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "Style").Style = v, null, null); 					
					// The model's Text maps to the control's Content, which is typed Object, so
					// the string is set as plain content.
					bindingDefinitions[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, String, Object>(null, null, (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "Text").Text, o => o.Content, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "Content").Content = v, null, null); 					
					// The model holds a Color while the control takes a Brush, so the value is
					// converted between the reader and the setter; Background in the next slot
					// follows the same pattern.
					bindingDefinitions[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "Foreground").Foreground, o => o.Foreground, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "Foreground").Foreground = v, null, null); 					
					bindingDefinitions[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "Background").Background, o => o.Background, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "Background").Background = v, null, null); 					
					bindingDefinitions[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, Double, Double>(null, null, (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "FontSize").FontSize, o => o.FontSize, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "FontSize").FontSize = v, null, null); 					
					bindingDefinitions[5] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, String, System.Windows.Media.FontFamily>(null, null, (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "FontFamily").FontFamily, o => o.FontFamily, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "FontFamily").FontFamily = v, null, null); 					
					// Slots 6 and 7 both read the model's FontStyle. This slot drives the
					// control's FontWeight and the next one drives its FontStyle, so a single
					// model value sets both weight and slant.
					bindingDefinitions[6] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(null, null, (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "FontStyle").FontStyle, o => o.FontWeight, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "FontWeight").FontWeight = v, null, null); 					
					bindingDefinitions[7] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(null, null, (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "FontStyle").FontStyle, o => o.FontStyle, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "FontStyle").FontStyle = v, null, null); 					
					// The model's Type string becomes the control's ResourceKey unchanged, since
					// both type arguments are String.
					bindingDefinitions[8] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, String, String>(null, null, (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "Type").Type, o => o.ResourceKey, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, null, "ResourceKey").ResourceKey = v, null, null); 					
					// CornerRadius is an attached property, so it is read and written through
					// ViewsControlAttachedProperties, and RegisterBoundProperty gets that class as
					// the owner type instead of null.
					bindingDefinitions[9] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge, System.Windows.CornerRadius, System.Windows.CornerRadius>(null, null, (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Badge>(o, "CornerRadius").CornerRadius, o => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.GetCornerRadius(o), (o, e, v) => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetCornerRadius(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.Badge>(o, typeof(Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties), "CornerRadius"), v), null, null); 					
				}

                return _badgeContent;         
			}
		}

		/// <summary>
        /// Gets the data binding group that links the <see cref="Infragistics.Prototypes.IOS.Model.IconButton" /> model 
        /// to its <see cref="Infragistics.Prototypes.Controls.ReplaceableContentControl" />.
        /// </summary>
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl> IconButtonContent
		{
			// Same lazy pattern as BadgeContent, cached in its own field and built only on the
			// first read.
			get 
			{
				if (_iconButtonContent == null)
				{
					DataBindingDefinition[] bindingDefinitions;
					// Two slots, matching the two definitions assigned below; the length must
					// change with them.
					_iconButtonContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl>(bindingDefinitions = new DataBindingDefinition[2]); 
					// The model's Style string is mapped onto the control's Style through the same
					// register-then-read and register-then-set pattern as the badge.
					bindingDefinitions[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl, String, Style>(null, null, (o, e) => e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IconButton>(o, "Style").Style, o => o.Style, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.Controls.ReplaceableContentControl>(o, null, "Style").Style = v, null, null); 					
					// The ButtonType value is turned into a resource key by
					// IconButton.GetResourceKey before it reaches the control. The dependency is
					// still registered on ButtonType, so a change to ButtonType re-evaluates the
					// key.
					bindingDefinitions[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl, String, String>(null, null, (o, e) => Infragistics.Prototypes.IOS.Model.IconButton.GetResourceKey(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.IconButton>(o, "ButtonType").ButtonType), o => o.ResourceKey, (o, e, v) => e.RegisterBoundProperty<Infragistics.Prototypes.Controls.ReplaceableContentControl>(o, null, "ResourceKey").ResourceKey = v, null, null); 					
				}

                return _iconButtonContent;         
			}
		}
	}
}
