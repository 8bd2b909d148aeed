using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Infragistics.Olap
{
	/// <summary>
	/// Represents helper class for building dynamic custom attributes.
	/// </summary>
	public class DynamicCustomAttributeBuilder
	{
		#region Fields
		private Type[] _constructorParametersTypes;    
		private object[] _constructorParameters;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="DynamicCustomAttributeBuilder" /> class.
		/// </summary>
		/// <param name="attributeType"></param>
		public DynamicCustomAttributeBuilder(Type attributeType)
		{
		    this.AttributeType = attributeType;
		}

		#endregion

		#region Properties
		/// <summary>
		/// Gets attribute type.
		/// </summary>
		public Type AttributeType
		{
		    get;
		    private set;
		}

		/// <summary>
		/// Gets or sets constructor parameters types.
		/// </summary>
		public Type[] ConstructorParametersTypes 
		{ 
			get
			{
				if (this._constructorParametersTypes == null)
				{
                    // A null value falls back to no parameter types, so the parameterless
                    // constructor is looked up.
                    this._constructorParametersTypes = Type.EmptyTypes;
				}
				
				return this._constructorParametersTypes;
			}
			
			set 
			{ 
				this._constructorParametersTypes = value; 
			} 
		}
		
		/// <summary>
		/// Gets or sets constructor parameters.
		/// </summary>
		public object[] ConstructorParameters
		{ 
			get
			{
				if (this._constructorParameters == null)
				{
					// Gives no arguments by default, to match the empty parameter types above.
					this._constructorParameters = new object[0];
				}
				
				return this._constructorParameters;
			}
			
			set
			{ 
				this._constructorParameters = value; 
			} 
		}

		/// <summary>
		/// Gets or sets array of named properties, having its own values.
		/// </summary>
		public string[] NamedProperties { get; set; }
        
		/// <summary>
		/// Gets or sets array of values for the named properties.
		/// </summary>
		public object[] NamedPropertiesValues { get; set; }
		#endregion

		#region Methods
		/// <summary>
		/// Builds the custom attribute.
		/// </summary>
		/// <returns></returns>
		public CustomAttributeBuilder Build()
		{
		    CustomAttributeBuilder cb = null;

			// Named values are applied only when both arrays are non-empty; the two arrays are
			// paired by index and must have the same length.
			if (this.NamedProperties != null && this.NamedProperties.Length > 0 && this.NamedPropertiesValues != null && this.NamedPropertiesValues.Length > 0)
			{
				PropertyInfo[] properties = new PropertyInfo[this.NamedProperties.Length];
				for (int i = 0; i < this.NamedProperties.Length; i++)
				{
					string name = this.NamedProperties[i];
					// GetProperty returns null for an unknown name, and CustomAttributeBuilder
					// then rejects the null entry.
					properties[i] = this.AttributeType.GetProperty(name);
				}

				// GetConstructor returns null if no public constructor matches
				// ConstructorParametersTypes, and the builder throws on a null constructor.
				cb = new CustomAttributeBuilder(this.AttributeType.GetConstructor(this.ConstructorParametersTypes),
						this.ConstructorParameters, properties, this.NamedPropertiesValues);
			}
			else
			{
		        cb = new CustomAttributeBuilder(this.AttributeType.GetConstructor(this.ConstructorParametersTypes),
		                                        this.ConstructorParameters);
			}

		    return cb;
		}
		#endregion
	}
}
