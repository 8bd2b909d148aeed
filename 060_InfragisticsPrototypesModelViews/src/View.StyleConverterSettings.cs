namespace Infragistics.Prototypes.Model.Views
{
using System.Linq;

using Infragistics.Models;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Internal;
using Infragistics.Models.Data.Metadata;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Styles;

using Infragistics.Prototypes.Model.Design;

/// <summary>
/// Contains settings related to <see cref="StyleConverter"/>
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
public static class StyleConverterSettings
{
    /// <summary>
    /// A <see cref="DataType"/> that represents the extended properties associated to StyleConverterSettings.
    /// </summary>
    public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "StyleConverterSettings", DataTypeKind.CompositeType, typeof(StyleConverterSettings), typeof(DataObject), null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);

    /// <summary>
    /// A <see cref="DataProperty"/> that represents the DefaultStylePrefix extended property.
    /// </summary>
    public static readonly DataProperty DefaultStylePrefixExtensionProperty = DataProperty.Create(DataTypeInstance, "DefaultStylePrefix", typeof(string), string.Empty, DataPropertyFlags.IsExtension);

    /// <summary>
    /// A <see cref="DataProperty"/> that represents the SecondaryDefaultStylePrefix extended property.
    /// </summary>
    public static readonly DataProperty SecondaryDefaultStylePrefixExtensionProperty = DataProperty.Create(DataTypeInstance, "SecondaryDefaultStylePrefix", typeof(string), string.Empty, DataPropertyFlags.IsExtension);

    /// <summary>
    /// A <see cref="DataProperty"/> that represents the PackPrefixes extended property.
    /// </summary>
    public static readonly DataProperty PackPrefixesExtensionProperty = DataProperty.Create(DataTypeInstance, "PackPrefixes", typeof(DataCollection<PackStylePrefix>), null, DataPropertyFlags.IsExtension);

    /// <summary>
    /// A <see cref="DataProperty"/> that represents the PackSecondaryPrefixes extended property.
    /// </summary>
    public static readonly DataProperty PackSecondaryPrefixesExtensionProperty = DataProperty.Create(DataTypeInstance, "PackSecondaryPrefixes", typeof(DataCollection<PackStylePrefix>), null, DataPropertyFlags.IsExtension);

    /// <summary>
    /// Adds a <see cref='PackStylePrefix'/> to the extended object.
    /// </summary>
    public static void AddPackPrefix(DataObject settings, string pNamespace, string prefix)
    {
        var packPrefixes = (DataCollection<PackStylePrefix>)StyleConverterSettings.PackPrefixesExtensionProperty.GetValue(settings);
        packPrefixes.Add(new PackStylePrefix { Namespace = pNamespace, StylePrefix = prefix });
    }

    /// <summary>
    /// Gets a <see cref='PackStylePrefix'/> for and extended object.
    /// </summary>
    public static string GetPackPrefix(DataObject settings, string pNamespace)
    {
        var packPrefixes = (DataCollection<PackStylePrefix>)StyleConverterSettings.PackPrefixesExtensionProperty.GetValue(settings);
        var packPrefix = packPrefixes.FirstOrDefault(p => p.Namespace == pNamespace);
        if (packPrefix == null)
            return null;
        return packPrefix.StylePrefix;
    }

    /// <summary>
    /// Adds a <see cref='PackStylePrefix'/> to the extended object.
    /// </summary>
    public static void AddPackSecondaryPrefix(DataObject settings, string pNamespace, string prefix)
    {
        var packPrefixes = (DataCollection<PackStylePrefix>)StyleConverterSettings.PackSecondaryPrefixesExtensionProperty.GetValue(settings);
        packPrefixes.Add(new PackStylePrefix { Namespace = pNamespace, StylePrefix = prefix });
    }

    /// <summary>
    /// Gets a <see cref='PackStylePrefix'/> for and extended object.
    /// </summary>
    public static string GetPackSecondaryPrefix(DataObject settings, string pNamespace)
    {
        var packPrefixes = (DataCollection<PackStylePrefix>)StyleConverterSettings.PackSecondaryPrefixesExtensionProperty.GetValue(settings);
        var packPrefix = packPrefixes.FirstOrDefault(p => p.Namespace == pNamespace);
        if (packPrefix == null)
            return null;
        return packPrefix.StylePrefix;
    }

    /// <summary>
    /// Gets the DefaultStylePrefix for an extended object.
    /// </summary>
    public static string GetDefaultStylePrefix(DataObject obj)
    {
        return (string)StyleConverterSettings.DefaultStylePrefixExtensionProperty.GetValue(obj);
    }

    /// <summary>
    /// Sets the DefaultStylePrefix for an extended object.
    /// </summary>
    public static void SetDefaultStylePrefix(DataObject obj, string value)
    {
        StyleConverterSettings.DefaultStylePrefixExtensionProperty.SetValue(obj, value);
    }

    /// <summary>
    /// Gets the SecondaryDefaultStylePrefix for an extended object.
    /// </summary>
    public static string GetSecondaryDefaultStylePrefix(DataObject obj)
    {
        return (string)StyleConverterSettings.SecondaryDefaultStylePrefixExtensionProperty.GetValue(obj);
    }

    /// <summary>
    /// Sets the SecondaryDefaultStylePrefix for an extended object.
    /// </summary>
    public static void SetSecondaryDefaultStylePrefix(DataObject obj, string value)
    {
        StyleConverterSettings.SecondaryDefaultStylePrefixExtensionProperty.SetValue(obj, value);
    }

    /// <summary>
    /// Gets the value of the PackPrefixes extended property for an extended object.
    /// </summary>
    /// <param name="obj">The extended object that may have a value for the extended property.</param>
    /// <returns>The PackPrefixes collection of the extended object.</returns>
    public static DataCollection<PackStylePrefix> GetPackPrefixes(DataObject obj)
    {
        return StyleConverterSettings.GetPackPrefixes(obj, false);
    }

    /// <summary>
    /// Gets the value of the PackPrefixes extended property for an extended object.
    /// </summary>
    /// <param name="obj">The extended object that may have a value for the extended property.</param>
    /// <param name="createCollectionIfNotDefined">If true, a default value will be used through which the existing value of the property as well as default values 
    /// of child properties can be initialized or modified.</param>
    /// <returns>The PackPrefixes collection of the extended object.</returns>
    public static DataCollection<PackStylePrefix> GetPackPrefixes(DataObject obj, bool createCollectionIfNotDefined)
    {
        return (DataCollection<PackStylePrefix>)StyleConverterSettings.PackPrefixesExtensionProperty.GetValue(obj, createCollectionIfNotDefined);
    }

    /// <summary>
    /// Gets the value of the PackSecondaryPrefixes extended property for an extended object.
    /// </summary>
    /// <param name="obj">The extended object that may have a value for the extended property.</param>
    /// <returns>The PackSecondaryPrefixes collection of the extended object.</returns>
    public static DataCollection<PackStylePrefix> GetPackSecondaryPrefixes(DataObject obj)
    {
        return StyleConverterSettings.GetPackSecondaryPrefixes(obj, false);
    }

    /// <summary>
    /// Gets the value of the PackSecondaryPrefixes extended property for an extended object.
    /// </summary>
    /// <param name="obj">The extended object that may have a value for the extended property.</param>
    /// <param name="createCollectionIfNotDefined">If true, a default value will be used through which the existing value of the property as well as default values 
    /// of child properties can be initialized or modified.</param>
    /// <returns>The PackSecondaryPrefixes collection of the extended object.</returns>
    public static DataCollection<PackStylePrefix> GetPackSecondaryPrefixes(DataObject obj, bool createCollectionIfNotDefined)
    {
        return (DataCollection<PackStylePrefix>)StyleConverterSettings.PackSecondaryPrefixesExtensionProperty.GetValue(obj, createCollectionIfNotDefined);
    }


    private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
    {
        collection.Capacity = 4;


        collection.Add(StyleConverterSettings.DefaultStylePrefixExtensionProperty);
        collection.Add(StyleConverterSettings.SecondaryDefaultStylePrefixExtensionProperty);
        collection.Add(StyleConverterSettings.PackPrefixesExtensionProperty);
        collection.Add(StyleConverterSettings.PackSecondaryPrefixesExtensionProperty);

    }
}
//View.StyleConverterSettings.cs

}
