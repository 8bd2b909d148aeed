using System;

namespace Infragistics.Models.Data
{
  #region DataDocumentInternals

  /// <summary>
  /// Provides properties not normally included with intellisense.
  /// </summary>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
  internal static class DataDocumentInternals
  {
    #region Type
    /// <summary>
    /// Represents the <see cref="DataType"/> instance for the contents in the <b>Infragistics.Models.Data</b> namespace.
    /// </summary>
    
    public static readonly DataType DataTypeInstance = new DataType("Infragistics.Models.Data", "DataDocumentInternals", DataTypeKind.CompositeType, typeof(DataDocumentInternals), typeof(DataObject), null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);
    #endregion //Type
    
    #region Properties
    /// <summary>
    /// Represents the <see cref="DataProperty"/> for the DataDocument extension property.
    /// </summary>
    public static readonly DataProperty DataDocumentExtensionProperty = DataProperty.Create(DataTypeInstance, "DataDocument", typeof(object), default(object), DataPropertyFlags.Extension | DataPropertyFlags.Hidden);
    #endregion //Properties
    
    #region Methods
    private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
    {
      collection.Capacity = 1;
      collection.Add(DataDocumentExtensionProperty);
    }

    /// <summary>
    /// Gets the value of the extension property.
    /// </summary>
    /// <param name="obj">The <see cref="DataObject"/> that already has a value or where the value should be initialized.</param>
    /// <returns>The value of the extension property.</returns>
    public static object GetDataDocument(DataObject obj)
    {
      return DataDocumentExtensionProperty.GetValue(obj);
    }

    /// <summary>
    /// Sets the value of the extension property.
    /// </summary>
    /// <param name="obj">The <see cref="DataObject"/> for which the value will be set.</param>
    /// <param name="value">The value of the extension property.</param>
    public static void SetDataDocument(DataObject obj, object value)
    {
      DataDocumentExtensionProperty.SetValue(obj, value);
    }
    #endregion //Methods
  }
  #endregion //DataDocumentInternals
}
