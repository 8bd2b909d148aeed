/*
 * Lazily builds and caches one binding group that copies a prototype model ListBox onto a WPF
 * ListBox. The group holds eleven definitions for the list itself and nests a second group of five
 * definitions that each list entry uses to fill a ListBoxItem. Most definitions follow the same
 * three-lambda shape: a source getter that reads a model property after registering it as a
 * dependency, a target getter that reads the current WPF value, and a target setter that registers
 * the bound WPF property and then assigns it. The property getter fills every slot on its first
 * call, and each later call returns the cached group.
 */
namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    public static partial class ControlBindings
    {
        /// <summary>
        /// Backing field for ListBoxContent: it stays null until the first get, then holds the
        /// fully populated group for the rest of the process.
        /// </summary>
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.ListBox, System.Windows.Controls.ListBox> _listBoxContent;
        
        /// <summary>
        /// Entry point for callers that need the ListBox mapping; the generic arguments fix the
        /// model type as the source and the WPF ListBox as the target for every definition inside.
        /// </summary>
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.ListBox, System.Windows.Controls.ListBox> ListBoxContent
        {
            get
            {
                // The whole construction runs only while the field is null, so later reads skip
                // straight to the return and reuse the same definition objects.
                if ((_listBoxContent == null))
                {
                    // Eleven slots, indexed 0 to 10 below; a change in the number of list-level
                    // mappings must change this size too, or an assignment will throw
                    // IndexOutOfRangeException or leave a slot null.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] definitions = new Infragistics.Models.Data.Bindings.DataBindingDefinition[11];
                    // The group is created from the still-empty array and stored in the field
                    // before the slots are filled below.
                    _listBoxContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.ListBox, System.Windows.Controls.ListBox>(definitions);
                    // Five slots, indexed 0 to 4, one for each per-entry mapping defined next.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] itemsDefinitions = new Infragistics.Models.Data.Bindings.DataBindingDefinition[5];
                    // Built before definitions[1] because that collection binding takes this group
                    // as an argument; it maps each model Item to a WPF ListBoxItem.
                    Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Item, System.Windows.Controls.ListBoxItem> itemsConverter = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Item, System.Windows.Controls.ListBoxItem>(itemsDefinitions);
                    // One-time mapping whose source is the model Item itself rather than one of
                    // its properties, so the ListBoxItem's Tag ends up referring back to the model
                    // entry it shows.
                    itemsDefinitions[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.OneTime<Infragistics.Prototypes.Model.Views.Controls.Item, System.Windows.Controls.ListBoxItem, Infragistics.Prototypes.Model.Views.Controls.Item, object>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.Item o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                    {
                        return o;
                    }), ((System.Windows.Controls.ListBoxItem o) =>
                    {
                        return o.Tag;
                    }), ((System.Windows.Controls.ListBoxItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, object v) =>
                    {
                        // Registering the bound property before assigning it lets the evaluation
                        // know which target property this write affects; a null owner type marks
                        // Tag as the control's own property and not an attached one.
                        var target = e.RegisterBoundProperty<System.Windows.Controls.ListBoxItem>(o, null, "Tag");
                        target.Tag = v;
                    }), null, null);
                    // Each per-entry definition names the value types on both sides: here the
                    // model exposes Style as a string while the ListBoxItem takes a
                    // System.Windows.Style, so the lambdas never convert between the two
                    // themselves.
                    itemsDefinitions[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Item, System.Windows.Controls.ListBoxItem, string, System.Windows.Style>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.Item o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                    {
                        // The dependency is registered on the Item under the name "Style" before
                        // the read, and the result is cast to the model Control type to reach its
                        // Style property.
                        var source = ((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Item>(o, "Style")));
                        return source.Style;
                    }), ((System.Windows.Controls.ListBoxItem o) =>
                    {
                        return o.Style;
                    }), ((System.Windows.Controls.ListBoxItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Style v) =>
                    {
                        var target = e.RegisterBoundProperty<System.Windows.Controls.ListBoxItem>(o, null, "Style");
                        target.Style = v;
                    }), null, null);
                    // Opacity is a double on both sides, so the value read from the model is the
                    // one the setter writes to the ListBoxItem.
                    itemsDefinitions[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Item, System.Windows.Controls.ListBoxItem, double, double>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.Item o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                    {
                        var source = ((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Item>(o, "Opacity")));
                        return source.Opacity;
                    }), ((System.Windows.Controls.ListBoxItem o) =>
                    {
                        return o.Opacity;
                    }), ((System.Windows.Controls.ListBoxItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, double v) =>
                    {
                        var target = e.RegisterBoundProperty<System.Windows.Controls.ListBoxItem>(o, null, "Opacity");
                        target.Opacity = v;
                    }), null, null);
                    // Tooltip text comes from the model as a string and is stored on the
                    // ListBoxItem through an attached property instead of a regular control
                    // property.
                    itemsDefinitions[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Item, System.Windows.Controls.ListBoxItem, string, string>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.Item o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                    {
                        var source = ((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Item>(o, "Tooltip")));
                        return source.Tooltip;
                    }), ((System.Windows.Controls.ListBoxItem o) =>
                    {
                        // The target getter reads the attached Tooltip value from the ListBoxItem
                        // rather than its ToolTip property.
                        return Infragistics.Prototypes.Controls.CustomAttachedProperties.GetTooltip(o);
                    }), ((System.Windows.Controls.ListBoxItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, string v) =>
                    {
                        // Unlike the other setters, the owner type passed here is
                        // CustomAttachedProperties, matching the attached property that SetTooltip
                        // writes on the next line.
                        var target = e.RegisterBoundProperty<System.Windows.Controls.ListBoxItem>(o, typeof(Infragistics.Prototypes.Controls.CustomAttachedProperties), "Tooltip");
                        Infragistics.Prototypes.Controls.CustomAttachedProperties.SetTooltip(target, v);
                    }), null, null);
                    // The entry's visible content: the model's Text string is written to
                    // ListBoxItem.Content, which is typed object on the WPF side.
                    itemsDefinitions[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Item, System.Windows.Controls.ListBoxItem, string, object>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.Item o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                    {
                        // Here the dependency result is read directly with no cast, since Text is
                        // read straight from the object returned for the Item.
                        var source = e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Item>(o, "Text");
                        return source.Text;
                    }), ((System.Windows.Controls.ListBoxItem o) =>
                    {
                        return o.Content;
                    }), ((System.Windows.Controls.ListBoxItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, object v) =>
                    {
                        var target = e.RegisterBoundProperty<System.Windows.Controls.ListBoxItem>(o, null, "Content");
                        target.Content = v;
                    }), null, null);
                    // List-level mappings start here; each is registered against the model ListBox
                    // and the WPF ListBox, and this first one carries the string Style across as
                    // in the per-entry version.
                    definitions[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListBox, System.Windows.Controls.ListBox, string, System.Windows.Style>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                    {
                        var source = ((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ListBox>(o, "Style")));
                        return source.Style;
                    }), ((System.Windows.Controls.ListBox o) =>
                    {
                        return o.Style;
                    }), ((System.Windows.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Style v) =>
                    {
                        var target = e.RegisterBoundProperty<System.Windows.Controls.ListBox>(o, null, "Style");
                        target.Style = v;
                    }), null, null);
                    // The only collection mapping in the group: it pairs the model's Items with
                    // the WPF list's Items and passes itemsConverter, so the five per-entry
                    // definitions above serve as its converter.
                    definitions[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceItems<Infragistics.Prototypes.Model.Views.Controls.ListBox, System.Windows.Controls.ListBox>(((Infragistics.Prototypes.Model.Views.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                    {
                        // Registers "Items" as a dependency on the model list, then casts to the
                        // generic ItemsControl over Item and ItemEventArgs to reach its Items
                        // collection.
                        var source = ((Infragistics.Prototypes.Model.Views.Controls.ItemsControl<Infragistics.Prototypes.Model.Views.Controls.Item, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>)(e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ListBox>(o, "Items")));
                        return source.Items;
                    }), ((System.Windows.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                    {
                        // On the target side the dependency and the bound property are both
                        // registered, in that order, before the collection is returned; no setter
                        // is given because the lambda hands back the existing ItemCollection.
                        var source = e.RegisterDependency<System.Windows.Controls.ListBox>(o, "Items");
                        // The object returned by the dependency registration is the one passed
                        // here as the owner of the bound "Items" property.
                        var target = e.RegisterBoundProperty<System.Windows.Controls.ListBox>(source, null, "Items");
                        return target.Items;
                    }), itemsConverter, null);
                    // Foreground is a Color in the model and a Brush on the WPF list, as the type
                    // arguments show; the source read goes through the TextItemsControl type,
                    // which is where the font and foreground properties are read for the rest of
                    // this group.
                    definitions[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListBox, System.Windows.Controls.ListBox, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                    {
                        // Same register-then-cast pattern as the Items source, but with the
                        // text-aware base type, because Foreground is read from TextItemsControl
                        // here.
                        var source = ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.Item, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>)(e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ListBox>(o, "Foreground")));
                        return source.Foreground;
                    }), ((System.Windows.Controls.ListBox o) =>
                    {
                        return o.Foreground;
                    }), ((System.Windows.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) =>
                    {
                        var target = e.RegisterBoundProperty<System.Windows.Controls.ListBox>(o, null, "Foreground");
                        target.Foreground = v;
                    }), null, null);
                    // BorderColor on the model feeds BorderBrush on the WPF list; the names
                    // differ, so a search for one name will not find the other side of this pair.
                    definitions[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListBox, System.Windows.Controls.ListBox, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                    {
                        // No cast is needed here because BorderColor is read straight off the
                        // object returned for the ListBox.
                        var source = e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ListBox>(o, "BorderColor");
                        return source.BorderColor;
                    }), ((System.Windows.Controls.ListBox o) =>
                    {
                        return o.BorderBrush;
                    }), ((System.Windows.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) =>
                    {
                        var target = e.RegisterBoundProperty<System.Windows.Controls.ListBox>(o, null, "BorderBrush");
                        target.BorderBrush = v;
                    }), null, null);
                    // Background goes from a model Color to a WPF Brush, read and written under
                    // the same name on both sides.
                    definitions[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListBox, System.Windows.Controls.ListBox, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                    {
                        var source = e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ListBox>(o, "Background");
                        return source.Background;
                    }), ((System.Windows.Controls.ListBox o) =>
                    {
                        return o.Background;
                    }), ((System.Windows.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) =>
                    {
                        var target = e.RegisterBoundProperty<System.Windows.Controls.ListBox>(o, null, "Background");
                        target.Background = v;
                    }), null, null);
                    // FontSize is a double on both sides and is read through the TextItemsControl
                    // cast like the other font properties.
                    definitions[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListBox, System.Windows.Controls.ListBox, double, double>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                    {
                        var source = ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.Item, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>)(e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ListBox>(o, "FontSize")));
                        return source.FontSize;
                    }), ((System.Windows.Controls.ListBox o) =>
                    {
                        return o.FontSize;
                    }), ((System.Windows.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, double v) =>
                    {
                        var target = e.RegisterBoundProperty<System.Windows.Controls.ListBox>(o, null, "FontSize");
                        target.FontSize = v;
                    }), null, null);
                    // The model keeps the font family as a string, while the WPF list takes a
                    // FontFamily object.
                    definitions[6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListBox, System.Windows.Controls.ListBox, string, System.Windows.Media.FontFamily>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                    {
                        var source = ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.Item, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>)(e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ListBox>(o, "FontFamily")));
                        return source.FontFamily;
                    }), ((System.Windows.Controls.ListBox o) =>
                    {
                        return o.FontFamily;
                    }), ((System.Windows.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.FontFamily v) =>
                    {
                        var target = e.RegisterBoundProperty<System.Windows.Controls.ListBox>(o, null, "FontFamily");
                        target.FontFamily = v;
                    }), null, null);
                    // Maps the model's own FontStyle type onto System.Windows.FontStyle; the two
                    // share a name but are distinct types, so the full namespace in the type
                    // arguments is what tells them apart.
                    definitions[7] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListBox, System.Windows.Controls.ListBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                    {
                        var source = ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.Item, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>)(e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ListBox>(o, "FontStyle")));
                        return source.FontStyle;
                    }), ((System.Windows.Controls.ListBox o) =>
                    {
                        return o.FontStyle;
                    }), ((System.Windows.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.FontStyle v) =>
                    {
                        var target = e.RegisterBoundProperty<System.Windows.Controls.ListBox>(o, null, "FontStyle");
                        target.FontStyle = v;
                    }), null, null);
                    // This slot reads the model's FontStyle, cast through TextItemsControl as in
                    // definitions[7], and its getter and setter work on the WPF list's FontWeight.
                    definitions[8] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListBox, System.Windows.Controls.ListBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                    {
                        var source = ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.Item, Infragistics.Prototypes.Model.Views.Controls.ItemEventArgs>)(e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ListBox>(o, "FontStyle")));
                        return source.FontStyle;
                    }), ((System.Windows.Controls.ListBox o) =>
                    {
                        return o.FontWeight;
                    }), ((System.Windows.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.FontWeight v) =>
                    {
                        var target = e.RegisterBoundProperty<System.Windows.Controls.ListBox>(o, null, "FontWeight");
                        target.FontWeight = v;
                    }), null, null);
                    // BorderThickness uses System.Windows.Thickness on both sides and is read and
                    // written under one name.
                    definitions[9] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListBox, System.Windows.Controls.ListBox, System.Windows.Thickness, System.Windows.Thickness>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                    {
                        var source = e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ListBox>(o, "BorderThickness");
                        return source.BorderThickness;
                    }), ((System.Windows.Controls.ListBox o) =>
                    {
                        return o.BorderThickness;
                    }), ((System.Windows.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Thickness v) =>
                    {
                        var target = e.RegisterBoundProperty<System.Windows.Controls.ListBox>(o, null, "BorderThickness");
                        target.BorderThickness = v;
                    }), null, null);
                    // The last list-level mapping: the model's CornerRadius goes to an attached
                    // property on the WPF list, since ListBox has no CornerRadius of its own in
                    // these lambdas.
                    definitions[10] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ListBox, System.Windows.Controls.ListBox, System.Windows.CornerRadius, System.Windows.CornerRadius>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                    {
                        var source = e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ListBox>(o, "CornerRadius");
                        return source.CornerRadius;
                    }), ((System.Windows.Controls.ListBox o) =>
                    {
                        // Reads the current value from ViewsControlAttachedProperties rather than
                        // from a ListBox member.
                        return Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.GetCornerRadius(o);
                    }), ((System.Windows.Controls.ListBox o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.CornerRadius v) =>
                    {
                        // The owner type passed is ViewsControlAttachedProperties, matching the
                        // attached property that SetCornerRadius writes on the next line, just as
                        // the Tooltip setter does with its own class.
                        var target = e.RegisterBoundProperty<System.Windows.Controls.ListBox>(o, typeof(Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties), "CornerRadius");
                        Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetCornerRadius(target, v);
                    }), null, null);
                }
                // On the first call this returns the group just filled, and on later calls the
                // same cached instance.
                return _listBoxContent;
            }
        }
    }
}
