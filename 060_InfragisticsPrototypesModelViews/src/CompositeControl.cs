using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Clone;

using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// Abstract base class for <see cref="Control"/> instances that are composed of other controls.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public abstract class CompositeControl : Control
	{
		/// <summary>
		/// Represents the dynamic type for the <see cref="Infragistics.Prototypes.Model.Views.CompositeControl"/> type.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance = new global::Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views", "CompositeControl", global::Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(CompositeControl), typeof(global::Infragistics.Prototypes.Model.Views.Control), null, Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);

		#region Bubble Property Definitions

		/// <summary>
		/// Represents the <see cref="Infragistics.Prototypes.Model.Views.CompositeControl.Models"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty ModelsProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Models", typeof(Infragistics.Prototypes.Model.Views.Control[]));

		#endregion

		#region Extension Properties

		/// <summary>
		/// Represents the horizontal position extension.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty XExtensionProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "X", typeof(int), 0, global::Infragistics.Models.Data.DataPropertyFlags.None | global::Infragistics.Models.Data.DataPropertyFlags.None | global::Infragistics.Models.Data.DataPropertyFlags.None);

		/// <summary>
		/// Represents the vertical position extension.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty YExtensionProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Y", typeof(int), 0, global::Infragistics.Models.Data.DataPropertyFlags.None | global::Infragistics.Models.Data.DataPropertyFlags.None | global::Infragistics.Models.Data.DataPropertyFlags.None);

		/// <summary>
		/// Represents the width extension.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty WidthExtensionProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Width", typeof(double), 0.0, global::Infragistics.Models.Data.DataPropertyFlags.None | global::Infragistics.Models.Data.DataPropertyFlags.None | global::Infragistics.Models.Data.DataPropertyFlags.None);

		/// <summary>
		/// Represents the height extension.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty HeightExtensionProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Height", typeof(double), 0.0, global::Infragistics.Models.Data.DataPropertyFlags.None | global::Infragistics.Models.Data.DataPropertyFlags.None | global::Infragistics.Models.Data.DataPropertyFlags.None);

		/// <summary>
		/// Represents the key extension.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty KeyExtensionProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Key", typeof(string), string.Empty, global::Infragistics.Models.Data.DataPropertyFlags.None);

		#endregion

		#region Bubble Field Declarations

		/// <summary>
		/// Array field compared by reference in the setter. Changing elements of the current array
		/// and assigning it back does not reach SetValue; only a different array instance does.
		/// </summary>
		private Infragistics.Prototypes.Model.Views.Control[] _models;

		#endregion

		#region Methods

		/// <summary>
		/// A custom copy method to generate new keys for cloned items.
		/// </summary>
		public static void CustomCopyFrom(global::Infragistics.Models.Data.DataObject source, global::Infragistics.Models.Data.DataObject target, global::Infragistics.Models.Data.Clone.CloneContext context)
		{
			// The context maps each source key to its replacement for one clone operation. Every
			// copy of the same source key therefore gets the same new key. For example, two
			// sources keyed "a" cloned with one context both receive the single GUID generated for
			// "a".
			string oldKey = Infragistics.Prototypes.Model.Views.CompositeControl.GetKey(source);
			// A null result means this key has not been seen yet in this context.
			object newKey = context.Get(oldKey);
			if (newKey != null)
			{
				// The context stores values as object, so the stored key is converted back to a
				// string.
				Infragistics.Prototypes.Model.Views.CompositeControl.SetKey(target, newKey.ToString());
			}
			else
			{
				// Guid.ToString() gives the 36-character hyphenated form, grouped 8-4-4-4-12 hex
				// digits.
				string key = Guid.NewGuid().ToString();
				Infragistics.Prototypes.Model.Views.CompositeControl.SetKey(target, key);
				// Recorded after the target is keyed, so later sources with the same old key take
				// the branch above and reuse this GUID.
				context.Add(oldKey, key);
			}
		}

		/// <summary>
		/// Gets the value of the X extension.
		/// </summary>
		/// <param name="obj">The object instance on which to get the extension value.</param>
		/// <returns>The value of the extension property.</returns>
		public static int GetX(global::Infragistics.Models.Data.DataObject obj)
		{
			// X is registered with typeof(int) and default 0, so the unboxing cast to int matches
			// the registered type.
			return (int) global::Infragistics.Prototypes.Model.Views.CompositeControl.XExtensionProperty.GetValue(obj);
		}

		/// <summary>
		/// Sets the value of the X extension.
		/// </summary>
		/// <param name="obj">The object instance on which to set the extension value.</param>
		/// <param name="value">The new value of the extension.</param>
		public static void SetX(global::Infragistics.Models.Data.DataObject obj, int value)
		{
			global::Infragistics.Prototypes.Model.Views.CompositeControl.XExtensionProperty.SetValue(obj, value);
		}
		
		/// <summary>
		/// Gets the value of the Y extension.
		/// </summary>
		/// <param name="obj">The object instance on which to get the extension value.</param>
		/// <returns>The value of the extension property.</returns>
		public static int GetY(global::Infragistics.Models.Data.DataObject obj)
		{
			return (int) global::Infragistics.Prototypes.Model.Views.CompositeControl.YExtensionProperty.GetValue(obj);
		}

		/// <summary>
		/// Sets the value of the Y extension.
		/// </summary>
		/// <param name="obj">The object instance on which to set the extension value.</param>
		/// <param name="value">The new value of the extension.</param>
		public static void SetY(global::Infragistics.Models.Data.DataObject obj, int value)
		{
			global::Infragistics.Prototypes.Model.Views.CompositeControl.YExtensionProperty.SetValue(obj, value);
		}
		
		/// <summary>
		/// Gets the value of the Width extension.
		/// </summary>
		/// <param name="obj">The object instance on which to get the extension value.</param>
		/// <returns>The value of the extension property.</returns>
		public static double GetWidth(global::Infragistics.Models.Data.DataObject obj)
		{
			// Width is registered with the double literal 0.0. A default registered as the int 0
			// would make this unboxing cast throw InvalidCastException.
			return (double) global::Infragistics.Prototypes.Model.Views.CompositeControl.WidthExtensionProperty.GetValue(obj);
		}

		/// <summary>
		/// Sets the value of the Width extension.
		/// </summary>
		/// <param name="obj">The object instance on which to set the extension value.</param>
		/// <param name="value">The new value of the extension.</param>
		public static void SetWidth(global::Infragistics.Models.Data.DataObject obj, double value)
		{
			global::Infragistics.Prototypes.Model.Views.CompositeControl.WidthExtensionProperty.SetValue(obj, value);
		}
		
		/// <summary>
		/// Gets the value of the Height extension.
		/// </summary>
		/// <param name="obj">The object instance on which to get the extension value.</param>
		/// <returns>The value of the extension property.</returns>
		public static double GetHeight(global::Infragistics.Models.Data.DataObject obj)
		{
			return (double) global::Infragistics.Prototypes.Model.Views.CompositeControl.HeightExtensionProperty.GetValue(obj);
		}

		/// <summary>
		/// Sets the value of the Height extension.
		/// </summary>
		/// <param name="obj">The object instance on which to set the extension value.</param>
		/// <param name="value">The new value of the extension.</param>
		public static void SetHeight(global::Infragistics.Models.Data.DataObject obj, double value)
		{
			global::Infragistics.Prototypes.Model.Views.CompositeControl.HeightExtensionProperty.SetValue(obj, value);
		}
		
		/// <summary>
		/// Gets the value of the Key extension.
		/// </summary>
		/// <param name="obj">The object instance on which to get the extension value.</param>
		/// <returns>The value of the extension property.</returns>
		public static string GetKey(global::Infragistics.Models.Data.DataObject obj)
		{
			// Key is registered with only the Bubble flag, unlike X, Y, Width and Height, which
			// also carry Attribute and Property.
			return (string) global::Infragistics.Prototypes.Model.Views.CompositeControl.KeyExtensionProperty.GetValue(obj);
		}

		/// <summary>
		/// Sets the value of the Key extension.
		/// </summary>
		/// <param name="obj">The object instance on which to set the extension value.</param>
		/// <param name="value">The new value of the extension.</param>
		public static void SetKey(global::Infragistics.Models.Data.DataObject obj, string value)
		{
			global::Infragistics.Prototypes.Model.Views.CompositeControl.KeyExtensionProperty.SetValue(obj, value);
		}
		
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of <see cref="Infragistics.Prototypes.Model.Views.CompositeControl"/>.
		/// </summary>
		public CompositeControl()
		{
		}

		#endregion

		#region Type Member Initialization

		private static void LoadTypeMembers(global::Infragistics.Models.Data.DataType type,
			global::Infragistics.Models.Data.DataCollection<global::Infragistics.Models.Data.DataMember> collection)
		{
			// Capacity 6 matches the Models property plus the five extension properties added
			// below.
			collection.Capacity = 6;
			collection.Add(global::Infragistics.Prototypes.Model.Views.CompositeControl.ModelsProperty);
			collection.Add(global::Infragistics.Prototypes.Model.Views.CompositeControl.XExtensionProperty);
			collection.Add(global::Infragistics.Prototypes.Model.Views.CompositeControl.YExtensionProperty);
			collection.Add(global::Infragistics.Prototypes.Model.Views.CompositeControl.WidthExtensionProperty);
			collection.Add(global::Infragistics.Prototypes.Model.Views.CompositeControl.HeightExtensionProperty);
			collection.Add(global::Infragistics.Prototypes.Model.Views.CompositeControl.KeyExtensionProperty);
		}
		
		#endregion

		#region DynamicModel Implementation

		/// <summary>
		/// Returns the dynamic type of this instance.
		/// </summary>
		/// <returns>The dynamic type of this instance.</returns>
		public override global::Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Writes the property values of this instance to the stream.
		/// </summary>
		/// <param name="writer">The stream writer.</param>
		protected override void WriteValues(global::Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
		{
			// Models is an array, so it uses WriteArray. This type's values are written before
			// base.WriteValues writes the inherited ones.
			writer.WriteArray(global::Infragistics.Prototypes.Model.Views.CompositeControl.ModelsProperty, _models);

			base.WriteValues(writer);
		}

		/// <summary>
		/// Gets the value of the specified property. For internal use by the framework only.
		/// </summary>
		/// <param name="prop">The property for which to retrieve the value.</param>
		/// <param name="createDefaultInstance">Whether to instantiate a new default instance for this property if the property has not been explicitly assigned a value.</param>
		/// <returns>The property value.</returns>
		protected override object GetValue(global::Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
		{
			// "Models" is 6 characters. The extension properties have no case here and are
			// resolved by the base class.
			switch (prop.Name.Length)
			{
				case 6:
					if (prop == global::Infragistics.Prototypes.Model.Views.CompositeControl.ModelsProperty)
						return Models;
					break;
			}
			
			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the value of the specified property. For internal use by the framework only.
		/// </summary>
		/// <param name="prop">The property for which to set the value.</param>
		/// <param name="value">The value to set.</param>
		protected override void SetValue(global::Infragistics.Models.Data.DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 6:
					if (prop == global::Infragistics.Prototypes.Model.Views.CompositeControl.ModelsProperty)
					{
						// Array covariance lets an array of a type derived from Control pass this
						// cast; null also passes. Storing a different Control subtype into such an
						// array later throws ArrayTypeMismatchException.
						Models = (Infragistics.Prototypes.Model.Views.Control[]) value;
						return;
					}
					break;
			}
			
			base.SetValue(prop, value);
		}

		#endregion

		#region Bubbles Property Implementations

		/// <summary>
		/// Sets and retrieves an array of controls contained.
		/// </summary>
		public Infragistics.Prototypes.Model.Views.Control[] Models
		{
			get { return _models; }
			set
			{
				// Reference comparison: two different arrays with the same elements count as
				// different and both reach SetValue.
				if (_models != value)
				{
					global::Infragistics.Models.Data.DataObjectImpl.SetValue(this, global::Infragistics.Prototypes.Model.Views.CompositeControl.ModelsProperty, value, null, ref _models);
				}
			}
		}

		#endregion
	}
}
