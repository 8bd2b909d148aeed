/*
 * Records property values in memory instead of a stream: each Write call appends a property/value
 * pair to a DataPropertyValueCollection, which is exposed through Values. After writing,
 * RemoveDefaultValues can remove entries that match the property default and, unless
 * includeEmptyCollections was set, empty collections.
 */
using System;
using System.Collections;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// A specialization of <see cref="IDataPropertyWriter"/> which writes to a <see cref="DataPropertyValueCollection"/>.
	/// </summary>
	public class DataPropertyValueCollectionWriter : IDataPropertyWriter
	{
		private readonly DataPropertyValueCollection _values;
		private readonly Boolean _includeEmptyCollections;

		public DataPropertyValueCollectionWriter(Boolean includeEmptyCollections)
		{
			_includeEmptyCollections = includeEmptyCollections;
			_values = new DataPropertyValueCollection();
		}

		public DataPropertyValueCollection Values
		{
			get { return _values; }
		}

		/// <summary>
		/// Walks backwards so RemoveAt(i) never shifts entries not yet visited. An entry is removed
		/// when its value is the same reference as the default, Equals it, or, for enum properties,
		/// equals the default read as Int32.
		/// </summary>
		public void RemoveDefaultValues(DataObject obj)
		{
			for (int i = _values.Count - 1; i >= 0; i--)
			{
				var value = _values[i];
				var property = value.Property;
				var actualValue = _values[i].Value;
				var defaultValue = property.GetDefaultValue(obj);
				if (actualValue == defaultValue || actualValue != null && (actualValue.Equals(defaultValue) || IsEnumDefaultValue(property, defaultValue, actualValue)))
				{
					this._values.RemoveAt(i);
				}
				else if (!_includeEmptyCollections && property.Type.IsCollection && defaultValue == null)
				{
					var list = actualValue as IList;
					if (list != null && list.Count == 0)
					{
						var dataObject = actualValue as DataObject;
						if (dataObject != null && dataObject.CountExtensionProperty(null) == 0)
						{
							this._values.RemoveAt(i);
						}
					}
				}
			}
		}

		public void WriteBool(DataProperty property, Boolean value)
		{
			_values.Add(property, value);
		}

		public void WriteByte(DataProperty property, Byte value)
		{
			_values.Add(property, value);
		}

		/// <summary>
		/// A null buffer is recorded as null, with a count of 0.
		/// </summary>
		public void WriteByteArray(DataProperty property, Byte[] buffer)
		{
			WriteByteArray(property, buffer, 0, buffer == null ? 0 : buffer.Length);
		}

		/// <summary>
		/// A whole-buffer write stores the caller's own array, so later changes to that array show
		/// in Values. A slice is copied into a new array of count bytes.
		/// </summary>
		public void WriteByteArray(DataProperty property, Byte[] buffer, Int32 offset, Int32 count)
		{
			if (buffer == null || (offset == 0 && count == buffer.Length))
			{
				_values.Add(property, buffer);
			}
			else
			{
				var value = new Byte[count];
				Array.Copy(buffer, offset, value, 0, count);
				_values.Add(property, value);
			}
		}

		public void WriteChar(DataProperty property, Char value)
		{
			_values.Add(property, value);
		}

		public void WriteDataObject(DataProperty property, DataObject obj)
		{
			_values.Add(property, obj);
		}

		public void WriteDateTime(DataProperty property, DateTime value)
		{
			_values.Add(property, value);
		}

		public void WriteDecimal(DataProperty property, Decimal value)
		{
			_values.Add(property, value);
		}

		public void WriteDouble(DataProperty property, Double value)
		{
			_values.Add(property, value);
		}

		/// <summary>
		/// The flags argument is ignored; the enum is stored as given.
		/// </summary>
		public void WriteEnum(DataProperty property, Enum value, Boolean flags)
		{
			_values.Add(property, value);
		}

		public void WriteFloat(DataProperty property, Single value)
		{
			_values.Add(property, value);
		}

		public void WriteGuid(DataProperty property, Guid value)
		{
			_values.Add(property, value);
		}

		public void WriteInt(DataProperty property, Int32 value)
		{
			_values.Add(property, value);
		}

		public void WriteLong(DataProperty property, Int64 value)
		{
			_values.Add(property, value);
		}

		public void WriteObject(DataProperty property, Object obj)
		{
			_values.Add(property, obj);
		}

		public void WriteArray(DataProperty property, Array value)
		{
			_values.Add(property, value);
		}

		public void WriteShort(DataProperty property, Int16 value)
		{
			_values.Add(property, value);
		}

		public void WriteString(DataProperty property, String value)
		{
			_values.Add(property, value);
		}

		/// <summary>
		/// A null collection is not recorded at all, unlike the other Write methods, which store
		/// null.
		/// </summary>
		public void WriteCollection(DataProperty property, IDataCollection value)
		{
			if (value != null)
			{
				_values.Add(property, value);
			}
		}

		/// <summary>
		/// True only for enum-typed properties with a non-null default, when the value equals that
		/// default unboxed as Int32.
		/// </summary>
		private static Boolean IsEnumDefaultValue(DataProperty property, Object defaultValue, Object value)
		{
			return property.Type.IsEnumType && defaultValue != null && value.Equals((int)defaultValue);
		}
	}
}
