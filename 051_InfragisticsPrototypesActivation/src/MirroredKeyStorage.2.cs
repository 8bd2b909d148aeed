using System;
namespace Infragistics.Prototypes.Activation
{
  /// <summary>
  /// Keeps two stores in step: writes go to both, and reads prefer whichever store shows a started
  /// trial, a valid key or the earlier date.
  /// </summary>
  public class MirroredKeyStorage : IInstallationKeyStorage
  {
    private readonly IInstallationKeyStorage _storage1;
    private readonly IInstallationKeyStorage _storage2;

    /// <summary>
    /// Initializes a new instance of the <see cref="MirroredKeyStorage"/> class.
    /// </summary>
    /// <param name="storage1">The storage1.</param>
    /// <param name="storage2">The storage2.</param>
    public MirroredKeyStorage(IInstallationKeyStorage storage1, IInstallationKeyStorage storage2)
    {
      _storage1 = storage1;
      _storage2 = storage2;
      
      // Runs once here; stores that later diverge are not re-synchronized.
      Synchronize();
    }

    /// <summary>
    /// Gets the product license key.
    /// </summary>
    public string ProductKey
    {
      get
      {  
        // Store 1 wins only with a valid key; otherwise store 2 is returned even if it is invalid.
        return UltraProductInfo.IsIndigoKeyValid(_storage1.ProductKey)
                 ? _storage1.ProductKey
                 : _storage2.ProductKey;
      }
      set
      {
        _storage1.ProductKey = value;
        _storage2.ProductKey = value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether [trial expired].
    /// </summary>
    public bool WasExpired
    {
      get
      {
        // Returns false if store 1 says false; only when store 1 says true is store 2 consulted.
        return !_storage1.WasExpired
                 ? _storage1.WasExpired
                 : _storage2.WasExpired;
      }
      set
      {
        _storage1.WasExpired = value;
        _storage2.WasExpired = value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is tampered.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is tampered; otherwise, <c>false</c>.
    /// </value>
    public bool IsTampered
    {
      // Either store flagging tampering flags the pair.
      get { return _storage1.IsTampered || _storage2.IsTampered; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is trial started.
    /// </summary>
    public bool IsTrialStarted
    {
      get
      {
        return _storage1.IsTrialStarted
                 ? _storage1.IsTrialStarted
                 : _storage2.IsTrialStarted;
      }
    }

    /// <summary>
    /// Gets a bool value indicationg whether a storage is enabled.
    /// </summary>
    public bool IsStorageEnabled
    {
      get
      {
        // Both stores must be usable; one disabled store disables licensing as a whole.
        return _storage1.IsStorageEnabled && _storage2.IsStorageEnabled;
      }
    }

    public DateTime? InstallationDate
    {
      get
      {
        var r1Date = _storage1.InstallationDate;
        var r2Date = _storage2.InstallationDate;

        if (r1Date.HasValue)
        {
          if (r2Date.HasValue)
          {
            // The earlier of the two dates wins, so moving one store's date forward does not
            // lengthen the trial. For example, 5 March vs 10 March gives 5 March.
            return r1Date.Value > r2Date.Value
                     ? r2Date
                     : r1Date;
          }
          return r1Date;
        }

        return r2Date;
      }
      set
      {
        _storage1.InstallationDate = value;
        _storage2.InstallationDate = value;
      }
    }

    public void Reset()
    {
      _storage1.Reset();
      _storage2.Reset();
    }

    public void ClearContent()
    {
      _storage1.ClearContent();
      _storage2.ClearContent();
    }

    public void TamperContent()
    {
      _storage1.TamperContent();
      _storage2.TamperContent();
    }

    public void SetValues(bool wasExpired, DateTime? installationDate, string productKey)
    {
      _storage1.SetValues(wasExpired, installationDate, productKey);
      _storage2.SetValues(wasExpired, installationDate, productKey);
    }
    
    /// <summary>
    /// Does nothing unless both stores are enabled. Only an empty store is filled from a populated
    /// one; when both have dates, neither is overwritten.
    /// </summary>
    private void Synchronize()
    {
      if (_storage1.IsStorageEnabled && _storage2.IsStorageEnabled)
      {
        // Store 1 empty and store 2 populated: store 1 is rebuilt from store 2.
        if (_storage1.InstallationDate == null &&
            _storage2.InstallationDate != null)
        {
          _storage1.SetValues(_storage2.WasExpired,
                              _storage2.InstallationDate,
                              _storage2.ProductKey);
        }
        else if (_storage1.InstallationDate != null)
        {
          // Storage2 can be cleared from the user. It should be rewritten here
          if (_storage2.InstallationDate == null)
          {
            _storage2.SetValues(_storage1.WasExpired,
                                _storage1.InstallationDate,
                                _storage1.ProductKey);
          }
        }
      }
    }
  }
}
