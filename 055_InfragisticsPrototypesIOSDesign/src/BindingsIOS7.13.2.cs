/*
 * Builds, on first request, a binding group that links the properties of an iOS 7 SearchBar model
 * to those of a SearchBox control, then caches it for later calls. The group holds ten
 * source-to-target definitions. Each definition has three lambdas: one reads the model value and
 * registers a dependency on that property name, one reads the control's current value, and one
 * writes a value to the control and registers the bound property name.
 */
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.IOS.Model.IOS7;
using Infragistics.Models.Data.Bindings;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Design
{
  #region IOS7
  public static partial class BindingsIOS7
  {
    #region Binding Groups

    // --- IOS.Model.IOS7.SearchBar -> Controls.SearchBox ---
    /// <summary>
    /// Gets the data bindings for SearchBar -> SearchBox.
    /// </summary>
    public static DataBindingGroup<IOS.Model.IOS7.SearchBar, SearchBox> SearchBarContent
    {
      get
      {
        // The group is built only while the cached field is null, so every later get returns the
        // same instance.
        if( _searchBarContent == null )
        {
          // The size of ten must match the number of definitions filled in below, indexes 0
          // through 9.
          DataBindingDefinition[] definitions = new DataBindingDefinition[10];
          _searchBarContent = new DataBindingGroup<IOS.Model.IOS7.SearchBar, SearchBox>( definitions );
          // The type arguments are model type, control type, model value type and control value
          // type, so here a string style value feeds a Style.
          definitions[0] = DataBindingDefinition.SourceToTarget<IOS.Model.IOS7.SearchBar, SearchBox, string, Style>(null, null,
              ( o, e ) => e.RegisterDependency( o, "Style" ).Style, i => i.Style, ( o, e, v ) => e.RegisterBoundProperty( o, null, "Style" ).Style = v, null, null);
          definitions[1] = DataBindingDefinition.SourceToTarget<IOS.Model.IOS7.SearchBar, SearchBox, string, string>(null, null,
              ( o, e ) => e.RegisterDependency( o, "Text" ).Text, i => i.Text, ( o, e, v ) => e.RegisterBoundProperty( o, null, "Text" ).Text = v, null, null);
          definitions[2] = DataBindingDefinition.SourceToTarget<IOS.Model.IOS7.SearchBar, SearchBox, string, string>(null, null,
              ( o, e ) => e.RegisterDependency( o, "WatermarkText" ).WatermarkText, i => i.WatermarkText, ( o, e, v ) => e.RegisterBoundProperty( o, null, "WatermarkText" ).WatermarkText = v, null, null);
          // A model Color becomes a control Brush, so a value conversion sits between the reader
          // and the writer for the three color bindings.
          definitions[3] = DataBindingDefinition.SourceToTarget<IOS.Model.IOS7.SearchBar, SearchBox, Color, Brush>(null, null,
              ( o, e ) => e.RegisterDependency( o, "Foreground" ).Foreground, i => i.Foreground, ( o, e, v ) => e.RegisterBoundProperty( o, null, "Foreground" ).Foreground = v, null, null);
          definitions[4] = DataBindingDefinition.SourceToTarget<IOS.Model.IOS7.SearchBar, SearchBox, Color, Brush>(null, null,
              ( o, e ) => e.RegisterDependency( o, "Background" ).Background, i => i.Background, ( o, e, v ) => e.RegisterBoundProperty( o, null, "Background" ).Background = v, null, null);
          // Names differ across the pair here: model "Border" drives control "BorderBrush".
          definitions[5] = DataBindingDefinition.SourceToTarget<IOS.Model.IOS7.SearchBar, SearchBox, Color, Brush>(null, null,
              ( o, e ) => e.RegisterDependency( o, "Border" ).Border, i => i.BorderBrush, ( o, e, v ) => e.RegisterBoundProperty( o, null, "BorderBrush" ).BorderBrush = v, null, null);
          definitions[6] = DataBindingDefinition.SourceToTarget<IOS.Model.IOS7.SearchBar, SearchBox, double, double>(null, null,
              ( o, e ) => e.RegisterDependency( o, "FontSize" ).FontSize, i => i.FontSize, ( o, e, v ) => e.RegisterBoundProperty( o, null, "FontSize" ).FontSize = v, null, null);
          definitions[7] = DataBindingDefinition.SourceToTarget<IOS.Model.IOS7.SearchBar, SearchBox, string, FontFamily>(null, null,
              ( o, e ) => e.RegisterDependency( o, "FontFamily" ).FontFamily, i => i.FontFamily, ( o, e, v ) => e.RegisterBoundProperty( o, null, "FontFamily" ).FontFamily = v, null, null);
          // The single model FontStyle value feeds two control properties, FontWeight here and
          // FontStyle at index 9.
          definitions[8] = DataBindingDefinition.SourceToTarget<IOS.Model.IOS7.SearchBar, SearchBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontWeight>(null, null,
              ( o, e ) => e.RegisterDependency( o, "FontStyle" ).FontStyle, i => i.FontWeight, ( o, e, v ) => e.RegisterBoundProperty( o, null, "FontWeight" ).FontWeight = v, null, null);
          // This definition registers the same "FontStyle" dependency as index 8, so a change to
          // the model FontStyle reaches both bindings.
          definitions[9] = DataBindingDefinition.SourceToTarget<IOS.Model.IOS7.SearchBar, SearchBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, global::System.Windows.FontStyle>(null, null,
              ( o, e ) => e.RegisterDependency( o, "FontStyle" ).FontStyle, i => i.FontStyle, ( o, e, v ) => e.RegisterBoundProperty( o, null, "FontStyle" ).FontStyle = v, null, null);
        }
        return _searchBarContent;
      }
    }
    #endregion //Binding Groups

  }
  #endregion //IOS7
}
