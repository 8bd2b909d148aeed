using System;
using System.Linq;
using System.Reflection;
using System.ComponentModel.DataAnnotations;
using Infragistics;

namespace Infragistics.Data
{
	/// <summary>
	/// <see cref="DataManager{T}"/>  implementation that allows using
	/// data annotation attributes to define the data structure
	/// used to validate a typed data record, as well as how that data shall be displayed.
	/// </summary>
	public class AnnotationsDataManager<T>
		: DataManager<T>
	{
		/// <summary>
		/// This method is used to create the data structure for simple 
		/// properties of the entity type to which this manager is tied.
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		protected override DataField GenerateDataField(PropertyInfo info)
		{
			// Starts with the property name and type only; every other setting keeps the DataField
			// default unless an attribute below overrides it.
			var result = new DataField(info.Name, info.PropertyType);

			object[] attrs;

			// check for Display attr
			attrs = info.GetCustomAttributes(typeof(DisplayAttribute), true);
			if (attrs != null && attrs.Any())
			{
				foreach (DisplayAttribute attribute in attrs)
				{
					// GetAutoGenerateField returns null when the attribute leaves it unset, so
					// AutoGenerate is changed only when it is explicitly set.
					var visible = attribute.GetAutoGenerateField();
					if (visible.HasValue)
						result.AutoGenerate = visible.Value;
					// The short name is used as the display name, not the full Name.
					result.DisplayName = attribute.GetShortName();
					result.GroupName = attribute.GetGroupName();
					var order = attribute.GetOrder();
					if (order.HasValue)
						result.Order = order.Value;
				}
			}

			// check for Display format attr
			attrs = info.GetCustomAttributes(typeof(DisplayFormatAttribute), true);
			if (attrs != null && attrs.Any())
			{
				// Every format setting is copied even when left at its attribute default, so this
				// block replaces any earlier values in full.
				foreach (DisplayFormatAttribute attribute in attrs)
				{
					result.ApplyFormatStringInEditMode = attribute.ApplyFormatInEditMode;
					result.ConvertEmptyStringToNull = attribute.ConvertEmptyStringToNull;
					result.FormatString = attribute.DataFormatString;
					result.NullDisplayText = attribute.NullDisplayText;
				}
			}

			// check for Editable attribute
			attrs = info.GetCustomAttributes(typeof(EditableAttribute), true);
			if (attrs != null && attrs.Any())
			{
				foreach (EditableAttribute attribute in attrs)
				{
					// AllowInitialValue decides whether a new record being added may be edited,
					// separately from AllowEdit.
					result.AllowEdit = attribute.AllowEdit;
					result.AllowEditingForAddNew = attribute.AllowInitialValue;
				}
			}

			// check for Timestamp atribute
			attrs = info.GetCustomAttributes(typeof(TimestampAttribute), true);
			// Runs last so a timestamp field stays hidden even when a Display attribute asked for
			// it to be generated.
			if (attrs != null && attrs.Any())
			{
				result.AutoGenerate = false;
			}

			return result;
		}
	}

	/// <summary>
	/// <see cref="DataManagerProvider"/>  implementation that points to <see cref="AnnotationsDataManager{T}"/>.
	/// </summary>
	public class AnnotationsDataManagerProvider
		: DataManagerProvider
	{
		/// <summary>
		/// Instructs the provider which <see cref="DataManager{T}"/>  (that is actually an open generic type: 
		/// it expects an entity type T as its single generic type parameter).
		/// </summary>
		public override Type ResolveDataManagerType()
		{
			// Returns the open generic type, so the caller must close it over the entity type
			// before creating a manager.
			return typeof(AnnotationsDataManager<>);
		}
	}
}
