using System.Collections.Generic;

namespace Infragistics.Models.Data.Clone
{
  /// <summary>
  /// A class used during clones to provide context and functionality.
  /// </summary>
  public class CloneContext
  {
    #region Private Members
    private readonly bool _cloneId;
    /// <summary>
    /// The dictionary is created on the first Add, so Get and Remove must allow it to be null.
    /// </summary>
    private Dictionary<object, object> _keyValues;

    #endregion //Private Members

    #region Constructor
    /// <summary>
    /// Constructor for Clone Contect
    /// </summary>
    /// <param name="cloneId">Whether or not to clone the ID on <see cref="DataObject"/></param>
    public CloneContext(bool cloneId)
    {
      _cloneId = cloneId;
    }

    #endregion //Constructor

    #region Properties
    /// <summary>
    /// Whether to clone the ID property on <see cref="DataObject"/>
    /// </summary>
    public bool CloneId { get { return _cloneId; } }
    #endregion //Properties

    #region Methods
    /// <summary>
    /// Adds an object and a key to the context, for use later.
    /// </summary>
    /// <param name="key">The key by which to find the object in the dictionary</param>
    /// <param name="value">The object to store in the dictionary</param>
    public void Add(object key, object value)
    {
      DataContract.NotNull(key, "key");
      DataContract.NotNull(value, "value");

      if (_keyValues == null)
        _keyValues = new Dictionary<object, object>();

      // Dictionary.Add throws when the key is already present, so each key can be registered only
      // once per clone.
      _keyValues.Add(key, value);
    }

    /// <summary>
    /// Gets an object from the context that was previously added.
    /// </summary>
    /// <param name="key">The object to use to find the value in context</param>
    /// <returns>The previously added objecy, or <see langword="null"/> if not found.</returns>
    public object Get(object key)
    {
      object rVal;
      // A missing key and a key never added both return null, because Add rejects null values.
      if (_keyValues != null && _keyValues.TryGetValue(key, out rVal))
        return rVal;

      return null;
    }

    /// <summary>
    /// Removes an object from the context that was previously added.
    /// </summary>
    /// <param name="key">The object to use to find the value that should be removed from the context.</param>
    /// <returns><see langword="True"/> if the key was found in the context, <see langword="false"/> otherwise.</returns>
    public bool Remove(object key)
    {
      return _keyValues != null && _keyValues.Remove(key);
    }

    #endregion //Methods
  }
}
