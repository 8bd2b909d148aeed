/*
 * Declares three extension properties that the template code attaches to data objects: the list of
 * applied customization results, a flag for content being applied, and a source-object marker. The
 * static helpers wrap their GetValue and SetValue calls, and LoadTypeMembers registers all three
 * on the DataTypeInstance descriptor.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Operations;

#pragma warning disable 1591
namespace Infragistics.Prototypes.Model.Views.Templates
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	internal static class TemplateInternals
	{
		public static DataCollection<IAppliedOperation> GetAppliedCustomizations(DataObject obj)
		{
			// Reads without creating, so it returns null when the list was never made.
			return TemplateInternals.GetAppliedCustomizations(obj, false);
		}
		
		public static DataCollection<IAppliedOperation> GetAppliedCustomizations(DataObject obj, bool createCollectionIfNotDefined)
		{
			// With createCollectionIfNotDefined true the collection is made on first access;
			// TemplateInstance uses this to start its applied list.
			return (DataCollection<IAppliedOperation>)TemplateInternals.AppliedCustomizationsExtensionProperty.GetValue(obj, createCollectionIfNotDefined);
		}
		
		public static bool GetIsBeingApplied(DataObject obj)
		{
			// Gives false for objects on which the flag was never set.
			return (bool)TemplateInternals.IsBeingAppliedExtensionProperty.GetValue(obj);
		}
		
		public static void SetIsBeingApplied(DataObject obj, bool value)
		{
			TemplateInternals.IsBeingAppliedExtensionProperty.SetValue(obj, value);
		}
		
		public static object GetSourceObject(DataObject obj)
		{
			return TemplateInternals.SourceObjectExtensionProperty.GetValue(obj);
		}
		
		public static void SetSourceObject(DataObject obj, object value)
		{
			TemplateInternals.SourceObjectExtensionProperty.SetValue(obj, value);
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			// Capacity is set to the three members added below.
			collection.Capacity = 3;
			
			collection.Add(TemplateInternals.AppliedCustomizationsExtensionProperty);
			collection.Add(TemplateInternals.IsBeingAppliedExtensionProperty);
			collection.Add(TemplateInternals.SourceObjectExtensionProperty);
		}
		
		#region Type Descriptor
		#region DataTypeInstance Property
		/// <summary>
		/// Declared before the property fields because static initializers run in textual order and
		/// each DataProperty.Create call reads this field; creating instances through this
		/// descriptor throws.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Templates", "TemplateInternals", DataTypeKind.CompositeType, typeof(TemplateInternals), typeof(DataObject), null, DataObjectImpl.ThrowCreateInstanceNotSupported, TemplateInternals.LoadTypeMembers, null);
		#endregion //DataType
		#endregion //Type Descriptor

		#region Static Readonly Property Descriptors
		
		#region AppliedCustomizations

public static readonly DataProperty AppliedCustomizationsExtensionProperty = DataProperty.Create(TemplateInternals.DataTypeInstance, "AppliedCustomizations", typeof(DataCollection<IAppliedOperation>), null, (DataPropertyFlags)13);
		
		#endregion //AppliedCustomizations
		
		#region IsBeingApplied

public static readonly DataProperty IsBeingAppliedExtensionProperty = DataProperty.Create(TemplateInternals.DataTypeInstance, "IsBeingApplied", typeof(bool), false, (DataPropertyFlags)2049);
		
		#endregion //IsBeingApplied
		
		#region SourceObject

/// <summary>
/// Typed only as object; TemplateInstance stores an InstanceObjectOwner here.
/// </summary>
public static readonly DataProperty SourceObjectExtensionProperty = DataProperty.Create(TemplateInternals.DataTypeInstance, "SourceObject", typeof(object), null, (DataPropertyFlags)2305);
		
		#endregion //SourceObject
		
		#endregion // Static Property Descriptors
	}
}
#pragma warning restore 1591
