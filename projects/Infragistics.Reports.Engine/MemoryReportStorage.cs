/*
 * Keeps report data in memory for one session as a three-level map: module name, then key, then
 * integer index, with an ItemDescriptor at each leaf. Save creates any missing module and key
 * maps, then writes the item and replaces any item already at that index. Restore returns
 * default(T) for a path that was never saved. Without a serializer the object itself is kept; with
 * one, only its serialized bytes are kept. A table of named boolean flags sits beside the data,
 * and CleanupCurrentSession, which Dispose also runs, disposes the kept objects and empties both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.IO;

namespace Infragistics.Reports.Engine
{
	/// <summary>
	/// Occurs when the <see cref="IReportStorage.Save&lt;T&gt;(string,string,T)"/> or <see cref="IReportStorage.Restore&lt;T&gt;"/> methods failed.
	/// </summary>
	public class ReportStorageException : InternalEngineException
	{
		/// <summary>
		/// Initializes a new instance of <see cref="ReportStorageException"/>.
		/// </summary>
		public ReportStorageException()
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="ReportStorageException"/>.
		/// </summary>
		/// <param name="message">The formatted message describing the reason for the exception.</param>
		public ReportStorageException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="ReportStorageException"/>.
		/// </summary>
		/// <param name="message">The formatted message describing the reason for the exception.</param>
		/// <param name="exception">The exception which caused this exception.</param>
		public ReportStorageException(string message, Exception exception)
			: base(message, exception)
		{
		}
	}

	[ExportMetadata("Silverlight", true)]
	[ExportMetadata("ServiceType", typeof(IReportStorage))]
	[Export(typeof(IEngineService))]
	internal sealed class MemoryReportStorage : ServiceModelFacade<IReportStorage>, IReportStorage
	{
		[ImportingConstructor]
		public MemoryReportStorage(IServiceModelManager serviceModel) : base(serviceModel) { }

		#region Nested Class: SessionStorage

		/// <summary>
		/// Top level of the map, keyed by module name.
		/// </summary>
		internal class SessionStorage : Dictionary<string, ModuleStorage>
		{
			public bool ModuleExists(string module)
			{
				return ContainsKey(module);
			}
		}

		#endregion // Nested Class: SessionStorage

		#region Nested Class: ModuleStorage

		/// <summary>
		/// Second level, keyed by entry key within one module.
		/// </summary>
		internal class ModuleStorage : Dictionary<string, EntryStorage>
		{
			public bool EntryExists(string entry)
			{
				return ContainsKey(entry);
			}

		}

		#endregion // Nested Class: ModuleStorage

		#region Nested Class: EntryStorage

		/// <summary>
		/// Third level, keyed by item index; the overloads without an index use 0.
		/// </summary>
		internal class EntryStorage : Dictionary<int, ItemDescriptor>
		{
			public bool ItemExists(int index)
			{
				return ContainsKey(index);
			}

		}

		#endregion // Nested Class: EntryStorage

		#region Nested Class: ItemDescriptor

		/// <summary>
		/// Holds either the live object in Value or its serialized bytes in Data, together with the
		/// time it was saved.
		/// </summary>
		internal class ItemDescriptor
		{
			public object Value { get; set; }
			public byte[] Data { get; set; }
			public DateTime LoadedAt { get; set; }
		}

		#endregion // Nested Class: ItemDescriptor

		internal readonly SessionStorage Storage = new SessionStorage();
		/// <summary>
		/// Named on/off switches; a key that was never set reads as off.
		/// </summary>
		internal readonly IDictionary<string, bool> Flags = new Dictionary<string, bool>();

		public void TurnOn(string key)
		{
			lock (Flags)
			{
				Flags[key] = true;
			}
		}

		public void Turnoff(string key)
		{
			lock (Flags)
			{
				Flags[key] = false;
			}
		}

		public bool IsTurnedOn(string key)
		{
			lock (Flags)
			{
				return Flags.ContainsKey(key) && Flags[key];
			}
		}

		public void Save<T>(string moduleName, string key, T value)
		{
			// The overloads without an index store at index 0, so they share a slot with an
			// explicit index of 0.
			Save(moduleName, key, 0, value, null);
		}

		public void Save<T>(string moduleName, string key, int index, T value)
		{
			Save(moduleName, key, index, value, null);
		}

		public void Save<T>(string moduleName, string key, T value, ISerializer<T> serializer)
		{
			Save(moduleName, key, 0, value, serializer);
		}

		public void Save<T>(string moduleName, string key, int index, T value, ISerializer<T> serializer)
		{
			// Any failure, from the serializer or the maps, is rethrown as a
			// ReportStorageException that carries the original message and the original exception
			// as its inner exception.
			try
			{
				// Creating the module and key maps first means the indexer assignment below never
				// meets a missing key.
				PathCheck(moduleName, key);
				// Serialization runs before the lock is taken, so the lock covers only the
				// dictionary write.
				var descriptor = Serialize(serializer, value);
				lock (Storage)
				{
					Storage[moduleName][key][index] = descriptor;
				}
			}
			catch (Exception e) { throw new ReportStorageException(e.Message, e); }
		}

		public T Restore<T>(string moduleName, string key)
		{
			return Restore<T>(moduleName, key, 0, null);
		}

		public T Restore<T>(string moduleName, string key, int index)
		{
			return Restore<T>(moduleName, key, index, null);
		}

		public T Restore<T>(string moduleName, string key, ISerializer<T> serializer)
		{
			return Restore(moduleName, key, 0, serializer);
		}

		public T Restore<T>(string moduleName, string key, int index, ISerializer<T> serializer)
		{
			try
			{
				// A missing module, key or index gives default(T) instead of an exception, for
				// example null for byte[].
				if (!PathExists(moduleName, key, index)) return default(T);
				ItemDescriptor descriptor;
				lock (Storage)
				{
					descriptor = Storage[moduleName][key][index];
				}
				// With a serializer, Data is decoded; without one, the stored Value is cast to T.
				return (T)Deserialize(serializer, descriptor);
			}
			catch (Exception e) { throw new ReportStorageException(e.Message, e); }
		}

		public void CleanupCurrentSession()
		{
			lock (Storage)
			{
				foreach (var moduleStorage in Storage.Values)
				{
					foreach (var entryStorage in moduleStorage.Values)
					{
						// Only objects kept without a serializer have a Value, so only those can
						// be disposed here.
						foreach (var disposable in entryStorage.Values.Select(descriptor => descriptor.Value).OfType<IDisposable>())
						{
							disposable.Dispose();
						}
						entryStorage.Clear();
					}
					moduleStorage.Clear();
				}
				Storage.Clear();
			}
			lock (Flags)
			{
				Flags.Clear();
			}
		}

		/// <summary>
		/// Returns null: this storage offers no action for cleaning up expired sessions.
		/// </summary>
		public System.Action CleanupExpiredSessionsAction { get { return null; } }

		#region IDisposable Members

		public void Dispose()
		{
			// Dispose only empties the maps and flags, so the instance can still accept new saves
			// afterwards.
			CleanupCurrentSession();
		}

		#endregion

		internal static ItemDescriptor Serialize<T>(ISerializer<T> serializer, T value)
		{
			var descriptor = new ItemDescriptor { Value = value, LoadedAt = DateTime.Now };
			if (serializer != null)
			{
				using (var stream = new MemoryStream())
				{
					serializer.Serialize(stream, value);
					descriptor.Data = stream.GetBuffer();
					// Value is cleared so the descriptor holds only bytes, and Deserialize uses
					// Data being set to choose decoding.
					descriptor.Value = null;
				}
			}
			return descriptor;
		}

		internal static object Deserialize<T>(ISerializer<T> serializer, ItemDescriptor descriptor)
		{
			if (descriptor == null)
			{
				return null;
			}
			// An item saved without a serializer has null Data, so its Value is returned even when
			// a serializer is passed.
			if (serializer == null || descriptor.Data == null)
			{
				return descriptor.Value;
			}
			using (var stream = new MemoryStream(descriptor.Data))
			{
				return serializer.Deserialize(stream);
			}
		}

		internal bool PathExists(string module, string key, int index)
		{
			// Checks each level in order and stops at the first one that is missing.
			return Storage.ModuleExists(module) &&
				Storage[module].EntryExists(key) &&
				Storage[module][key].ItemExists(index);
		}

		internal void PathCheck(string module, string key)
		{
			lock (Storage)
			{
				// This runs under the Storage lock so that two threads cannot both create the same
				// module or key map and lose one of them.
				if (!Storage.ModuleExists(module))
					Storage[module] = new ModuleStorage();
				if (!Storage[module].EntryExists(key))
					Storage[module][key] = new EntryStorage();
			}
		}
	}
}
