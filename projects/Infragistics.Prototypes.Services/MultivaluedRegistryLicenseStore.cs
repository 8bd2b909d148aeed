/*
 * Maps integer entry ids onto per-entry registry license stores. Every operation calls
 * GetOrCreateStore, which builds a RegistryLicenseStore from the application name and an id-based
 * value name the first time an id is used, caches it, and hands the call to it.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Infragistics.Prototypes.Services
{
	public class MultivaluedRegistryLicenseStore : Activation.IMultivaluedLicenseStore
	{
		#region Fields

		/// <summary>
		/// Cache of stores by entry id; nothing removes an entry, so a store stays cached even
		/// after Delete.
		/// </summary>
		private readonly Dictionary<int, RegistryLicenseStore> _stores;
		private readonly string _applicationName;

		#endregion

		#region Constructor

		public MultivaluedRegistryLicenseStore(string applicationName)
		{
			_applicationName = applicationName;
			_stores = new Dictionary<int, RegistryLicenseStore>();
		}

		#endregion



		#region IMultivaluedLicenseStore members

		public bool IsEnabled
		{
			get { return true; }
		}

		public bool Exists(int entryId)
		{
			return GetOrCreateStore(entryId).Exists;
		}

		public void WriteAllBytes(int entryId, byte[] bytes)
		{
			GetOrCreateStore(entryId).WriteAllBytes(bytes);
		}

		public byte[] ReadAllBytes(int entryId)
		{
			return GetOrCreateStore(entryId).ReadAllBytes();
		}

		public void Delete(int entryId)
		{
			GetOrCreateStore(entryId).Delete();
		}

		#endregion

		#region Utilities

		private RegistryLicenseStore GetOrCreateStore(int entryId)
		{
			RegistryLicenseStore store;
			if (_stores.TryGetValue(entryId, out store))
				return store;

			store = new RegistryLicenseStore(_applicationName, GetRegistryValueForEntry(entryId));
			_stores[entryId] = store;
			return store;
		}

		private string GetRegistryValueForEntry(int entryId)
		{
			// For entry id 5 this yields "_5"; invariant culture keeps the name the same under any
			// current culture.
			return "_" + entryId.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		#endregion
	}
}
