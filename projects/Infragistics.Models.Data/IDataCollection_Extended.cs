/*
 * Extends the data collection contract with bulk operations. These cover adding, inserting and
 * removing ranges, checking a range or the whole item sequence against an array, and copying or
 * moving items into another collection. It also adds searches by type or predicate, array export,
 * and a removal that returns a bool.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Infragistics.Models.Injection;


namespace Infragistics.Models.Data
{
	public partial interface IDataCollection
	{
		void AddRange(object[] items);
		void AddRange(IEnumerable items);
		bool Contains(Func<object, bool> condition);
		bool ContainsRange(int index, object[] items);
		void CopyTo(IDataCollection collection, bool clear);
		void CopyTo(int index, object[] array, int arrayIndex, int count);
		bool EqualItems(object[] items);
		TFind Find<TFind>() where TFind : class;
		TFind Find<TFind>(Func<TFind, bool> condition) where TFind : class;
        object Find(Func<object, bool> condition);
		void InsertRange(int index, object[] items);
		void InsertRange(int index, IEnumerable items);
		void MoveTo(IDataCollection collection, bool clear);
		void RemoveRange(int index, int count);
		void RemoveRange(object[] items);
		void RemoveRange(IEnumerable items);
		object[] ToArray();
		bool TryRemove(object item);
	}
}
