namespace Infragistics.Prototypes.Documents.Services
{
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Provides type information for the copy/paste related application metamodel.
    /// </summary>
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
    public static class CopyPasteProcessorsInternals
    {
        public static string GetSource(this Infragistics.Models.Data.DataObject obj)
        {
            return (string)SourceExtensionProperty.GetValue(obj);
        }

        public static void SetSource(this Infragistics.Models.Data.DataObject obj, string value)
        {
            SourceExtensionProperty.SetValue(obj, value);
        }

        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<DataMember> collection)
        {
            // This method populates the <see cref="IDataObjectType.Members"/> collection with members defined on this type.
            collection.Capacity = 1;
            // [property]: CopyPasteProcessorsInternals.Source
            collection.Add(SourceExtensionProperty);
        }

        /// <summary>
        /// Provides runtime type information for <see cref="Infragistics.Models.Data.DataObject"/> instances that represent 'CopyPasteProcessorsInternals'.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Documents.Services", "CopyPasteProcessorsInternals", DataTypeKind.CompositeType, typeof(CopyPasteProcessorsInternals), typeof(DataObject), null, Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);

        /// <summary>
        /// Provides runtime type information for <see cref="Infragistics.Models.Data.DataProperty"/>.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty SourceExtensionProperty = DataProperty.Create(DataTypeInstance, "Source", typeof(string), string.Empty, DataPropertyFlags.Extension);
    }
}
