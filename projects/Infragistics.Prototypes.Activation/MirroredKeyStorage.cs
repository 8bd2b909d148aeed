/*
 * Combines two key stores into one object that acts as both reader and writer. Every write and
 * command goes to both writers. Each read merges the two readers by its own rule: the key ranked
 * higher by GetLastVersionThatCanBeActivatedWithKey, the earlier date, the longer trial, and
 * tampering or regular-trial status if either store reports it. The constructor first copies one
 * store's full state into the other when only that store holds an installation date.
 */
using System;

namespace Infragistics.Prototypes.Activation
{
    public class MirroredKeyStorage : IInstallationKeyReader, IInstallationKeyWriter
    {
        private readonly IInstallationKeyReader _reader1;
        private readonly IInstallationKeyReader _reader2;
        private readonly IInstallationKeyWriter _writer1;
        private readonly IInstallationKeyWriter _writer2;

        public MirroredKeyStorage(IInstallationKeyReader reader1, IInstallationKeyReader reader2, IInstallationKeyWriter writer1, IInstallationKeyWriter writer2)
        {
            _reader1 = reader1;
            _reader2 = reader2;
            _writer1 = writer1;
            _writer2 = writer2;
            this.Synchronize();
        }

        public string ProductKey
        {
            get
            {
                // The key ranked higher for activation wins, and ties go to the first reader.
                int lastKeyVersion1 = UltraProductInfo.GetLastVersionThatCanBeActivatedWithKey(_reader1.ProductKey);
                int lastKeyVersion2 = UltraProductInfo.GetLastVersionThatCanBeActivatedWithKey(_reader2.ProductKey);
                if (lastKeyVersion1 < lastKeyVersion2)
                {
                    return _reader2.ProductKey;
                }
                else
                {
                    return _reader1.ProductKey;
                }
            }

            set
            {
                // Writes go to the first writer, then the second. If the first throws, the second
                // is left unwritten.
                _writer1.ProductKey = value;
                _writer2.ProductKey = value;
            }
        }
        public bool WasExpired
        {
            get
            {
                // Reports true only when both readers report true. If either store has lost the
                // flag, the merged value is false.
                if (_reader1.WasExpired == false)
                {
                    return _reader1.WasExpired;
                }
                return _reader2.WasExpired;
            }

            set
            {
                _writer1.WasExpired = value;
                _writer2.WasExpired = value;
            }
        }
        public bool IsTampered
        {
            get
            {
                return _reader1.IsTampered || _reader2.IsTampered;
            }
        }

        public bool IsRegularTrialKey
        {
            get
            {
                return _reader1.IsRegularTrialKey || _reader2.IsRegularTrialKey;
            }
        }

        public bool IsStorageEnabled
        {
            get
            {
                // Both stores must be usable. If either is disabled, LicenseManager treats no
                // trial as started and no key as licensed.
                return _reader1.IsStorageEnabled && _reader2.IsStorageEnabled;
            }
        }

        public DateTime? InstallationDate
        {
            get
            {
                // Returns the earlier of the two dates, the one that exists if only one does, or
                // null when neither does. Example: day 10 and day 5 give day 5, so the trial is
                // measured from the earlier start.
                DateTime? date1 = _reader1.InstallationDate;
                DateTime? date2 = _reader2.InstallationDate;

                if (date1 != null)
                {
                    if (date2 != null)
                    {
                        if (date1.Value > date2.Value)
                        {
                            return date2;
                        }
                        else
                        {
                            return date1;
                        }
                    }
                    else
                    {
                        return date1;
                    }
                }
                else
                {
                    return date2;
                }
            }
            set
            {
                _writer1.InstallationDate = value;
                _writer2.InstallationDate = value;
            }
        }

        public short TrialDays
        {
            get
            {
                // The longer of the two lengths wins, so 30 and 45 give 45.
                return Math.Max(_reader1.TrialDays, _reader2.TrialDays);
            }

            set
            {
                _writer1.TrialDays = value;
                _writer2.TrialDays = value;
            }
        }
                
        public void InitializeWriter(IInstallationKeyReaderResolver currentVersionReader)
        {
            _writer1.InitializeWriter(currentVersionReader);
            _writer2.InitializeWriter(currentVersionReader);
        }

        public void Reset()
        {
            _writer1.Reset();
            _writer2.Reset();
        }

        public void ClearContent()
        {
            _writer1.ClearContent();
            _writer2.ClearContent();
        }

        public void TamperContent()
        {
            _writer1.TamperContent();
            _writer2.TamperContent();
        }

        public void SetValues(bool wasExpired, DateTime? installationDate, string productKey, short trialDays)
        {
            _writer1.SetValues(wasExpired, installationDate, productKey, trialDays);
            _writer2.SetValues(wasExpired, installationDate, productKey, trialDays);
        }

        public bool MatchesVersion(int indigoMajorVersion)
        {
            return _reader1.MatchesVersion(indigoMajorVersion) || _reader2.MatchesVersion(indigoMajorVersion);
        }

        /// <summary>
        /// Acts only when both stores are enabled and exactly one has an installation date. All
        /// four of that store's values are then copied to the other. When both stores or neither
        /// are dated, they are left as they are, and later reads merge them instead.
        /// </summary>
        private void Synchronize()
        {
            if (_reader1.IsStorageEnabled && _reader2.IsStorageEnabled)
            {
                if (_reader1.InstallationDate == null && _reader2.InstallationDate != null)
                {
                    _writer1.SetValues(
                        wasExpired: _reader2.WasExpired, 
                        installationDate: _reader2.InstallationDate, 
                        productKey: _reader2.ProductKey, 
                        trialDays: _reader2.TrialDays);
                }
                else if (_reader1.InstallationDate != null && _reader2.InstallationDate == null)
                {
                    _writer2.SetValues(
                        wasExpired: _reader1.WasExpired, 
                        installationDate: _reader1.InstallationDate,
                        productKey: _reader1.ProductKey, 
                        trialDays: _reader1.TrialDays);
                }
            }
        }
    }
}
