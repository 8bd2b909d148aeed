using System;
using System.Collections.Generic;
using System.IO;
using Infragistics.Documents.Reports.TTF;

namespace Infragistics.Documents.Reports.Utils
{
	/// <summary>
	/// Reads and writes objects that serialize themselves: a record is the registered type id
	/// followed by the object's own data.
	/// </summary>
	internal class CustomBinarySerializer
	{
		private Dictionary<int, Type> _types = new Dictionary<int, Type>();

		public void Register(int id, Type type)
		{
			_types[id] = type;
		}

		public object Deserialize(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			int id = reader.ReadInt32();
			ICustomBinarySerializable value = (ICustomBinarySerializable)Activator.CreateInstance(_types[id]);
			value.SetDataFrom(reader);
			return value;
		}
	}
}
