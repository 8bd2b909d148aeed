using System.Collections.Generic;

namespace Infragistics.Models.Data.Clone {
	/// <summary>
	/// Represents the context of the clone operation of a <see cref="T:Infragistics.Models.Data.DataObject"/> instance.
	/// </summary>
	public class CloneContext {
		private readonly bool _cloneId;
		/// <summary>
		/// Created on the first Add. Get and Remove treat a null map as empty.
		/// </summary>
		private Dictionary<object, object> _keyValues;

		/// <summary>
		/// Creates a new instance of <see cref="T:Infragistics.Models.Data.Clone.CloneContext"/> class.
		/// </summary>
		/// <param name="cloneId">Specifies wheher the clone operation should clone the Id or keep the same Id.</param>
		public CloneContext(bool cloneId) {
			_cloneId = cloneId;
		}

		/// <summary>
		/// Gets whether the clone operation should clone the Id or keep the same Id.
		/// </summary>
		public bool CloneId { get { return _cloneId; } }

		/// <summary>
		/// Adds a reference mapping that is used to track what objects are already cloned so we can clone objects with recursive references
		/// </summary>
		/// <param name="key">The object that will be cloned</param>
		/// <param name="value">The result of cloning the <paramref name="key"/></param>
		public void Add(object key, object value) {
			DataContract.NotNull(key, "key");
			DataContract.NotNull(value, "value");
			if (_keyValues == null) {
				_keyValues = new Dictionary<object, object>();
			}
			// Dictionary.Add throws on a duplicate key, so each source object maps to one clone.
			// Call Remove first to remap it.
			_keyValues.Add(key, value);
		}

		/// <summary>
		/// Retrieves the result of a previous clone operation.
		/// </summary>
		/// <param name="key">The object that will be cloned</param>
		public object Get(object key) {
			object result;
			if (_keyValues != null && _keyValues.TryGetValue(key, out result)) {
				return result;
			}
			// Null means the key has not been cloned yet. Add rejects null values, so null is
			// never a stored result.
			return null;
		}

		/// <summary>
		/// Removes a specific cloned object from the reference mapping
		/// </summary>
		/// <param name="key">The object that will be removed from the cloned reference map</param>
		public bool Remove(object key) {
			// False when nothing was ever added or the key is absent.
			return _keyValues != null && _keyValues.Remove(key);
		}
	}
}
