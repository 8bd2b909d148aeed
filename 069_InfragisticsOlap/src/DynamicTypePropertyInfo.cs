using System;
using System.Collections.Generic;

namespace Infragistics.Olap
{
	/// <summary>
	/// Represents information about a single property in a type that is inherited dynamically.
	/// </summary>
	public class DynamicTypePropertyInfo
	{
		#region Fields

		private System.Collections.Generic.List<DynamicCustomAttributeBuilder> _customAttributeBulders;  

		#endregion

		#region Properties
		/// <summary>
		/// Gets the attributes that will be dynamically created in the property.
		/// </summary>
		public System.Collections.Generic.List<DynamicCustomAttributeBuilder> DynamicCustomAttributeBuilders
		{ 
			get 
			{
				if (this._customAttributeBulders == null)
				{
                    this._customAttributeBulders = new List<DynamicCustomAttributeBuilder>();
				}
				
				return this._customAttributeBulders; 
			}
		}

		/// <summary>
		/// Gets or sets the property type.
		/// </summary>
		public Type PropertyType
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the name of the property.
		/// </summary>
		public string PropertyName
		{
			get;
			set;
		}

		/// <summary>
		/// Whether the property has a setter implemented.
		/// </summary>
		public bool HasSetter 
		{ 
			get
			{
				return this._hasSetter;
			}
			
			set
			{
				this._hasSetter = value;
			}
		}
		/// <summary>
		/// Defaults to true, so a property gets a setter unless it is turned off explicitly.
		/// </summary>
		private bool _hasSetter = true;

		/// <summary>
		/// Gets the name of the field on the dynamic type.
		/// </summary>
		public string FieldName
		{
			get
			{
				return this.ResolveFieldName();
			}
		}

		#endregion

		#region Methods

		private string ResolveFieldName()
		{
            // Example: PropertyName "Caption" gives "_caption"; an empty or null name throws here.
            string fieldName = string.Format("_{0}{1}", PropertyName.ToLower()[0], PropertyName.Substring(1)); 
			return fieldName;
		}
		#endregion
	}
}
