/*
 * Saves a Settings object as a text file that starts with a "[Config]" header followed by
 * name=value lines, and loads it back on top of a clone of Settings.Default. Read returns a fresh
 * default clone when the file is missing or any part of it fails to parse. Store either writes at
 * once or, when a timer exists, keeps the latest settings in a locked field so a burst of calls
 * becomes one write on a timer thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.Win
{
    /// <summary>
    /// A user settings file that is written in the same format for all target platforms.
    /// </summary>
    internal class SettingsFile
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(SettingsFile));
        /// <summary>
        /// Public instance properties of Settings; each property name is the key of its line in the
        /// file, both when writing and when reading.
        /// </summary>
        private static readonly PropertyInfo[] _Properties = typeof(Settings).GetProperties(BindingFlags.Instance | BindingFlags.Public);
        private const string ConfigSection = "[Config]";
        private const char SplitChar = '=';
        private const int FlushPeriod = 2000;   // 2 second

        private readonly string _settingsFile;
        private readonly Timer _flushDirtyTimer;
        /// <summary>
        /// Latest settings waiting to be written, or null when nothing is pending; accessed only
        /// under a lock on _flushDirtyTimer.
        /// </summary>
        private Settings _dirtySetting;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsFile"/> class.
        /// </summary>
        /// <param name="settingsFile">The settings file.</param>
        public SettingsFile(string settingsFile)
            : this(settingsFile, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsFile"/> class.
        /// </summary>
        /// <param name="settingsFile">The settings file.</param>
        /// <param name="writeImmediately">if set to <c>true</c> [write immediately].</param>
        public SettingsFile(string settingsFile, bool writeImmediately)
        {
            _settingsFile = settingsFile;
            // The single-argument Timer constructor leaves the timer disarmed until Store calls
            // Change; with no timer, Store writes synchronously on the caller's thread.
            _flushDirtyTimer = writeImmediately ? null : new Timer(SaveSettings);
        }

        /// <summary>
        /// Reads the settings.
        /// </summary>
        /// <returns>The settings.</returns>
        public Settings Read()
        {
            try
            {
                // Starting from a clone of the defaults lets keys absent from the file keep their
                // default values, which matches PerformSave omitting defaulted values.
                Settings settings = Settings.Default.Clone();
                if (File.Exists(_settingsFile))
                {
                    using (StreamReader reader = new StreamReader(_settingsFile))
                    {
                        string line = reader.ReadLine();

                        if (line == ConfigSection)      // config format
                        {
                            Dictionary<string, string> args = new Dictionary<string, string>();
                            while ((line = reader.ReadLine()) != null)
                            {
                                try
                                {
                                    int equals = line.IndexOf(SplitChar);
                                    // Splits at the first '=', so "Title=a=b" gives key "Title"
                                    // and value "a=b"; lines with no '=', an empty key ("=5") or
                                    // an empty value ("x=") are skipped.
                                    if (equals > 0 && equals < line.Length - 1) //  x=  not valid
                                    {
                                        // Add throws on a repeated key, and that error, like any
                                        // parse error, is rethrown to the outer catch, so the
                                        // whole file is dropped in favour of defaults.
                                        args.Add(line.Substring(0, equals), line.Substring(equals + 1));
                                    }

                                    // Runs after every line and sets each property whose key has
                                    // been seen so far; keys that match no property are ignored.
                                    foreach (PropertyInfo property in _Properties)
                                    {
                                        string valueStr;
                                        if (args.TryGetValue(property.Name, out valueStr))
                                        {
                                            property.SetValue(settings, Parse(property.PropertyType, valueStr), null);
                                        }
                                    }

                                }
                                catch (Exception ex)
                                {
                                    _Log.Warn(ex, "Invalid settings configuration line: '{0}'.", line);
                                    throw;
                                }
                            }
                        }
                        else if (line != null)      // very old config file format
                        {
                            try
                            {
                                // This header-less format holds exactly three lines: location,
                                // size and maximized state, in that order.
                                settings.ScreenLocation = this.Parse<Point>(line);
                                settings.ScreenSize = this.Parse<Size>(reader.ReadLine());
                                settings.ScreenMaximized = this.Parse<bool>(reader.ReadLine());
                            }
                            catch (Exception ex)
                            {
                                _Log.Warn(ex, "Invalid v1 settings configuration line: '{0}'.", line);
                                throw;
                            }
                        }

                        reader.Close();
                    }
                }

                return settings;
            }
            catch (Exception ex)
            {
                _Log.Warn(ex, "Unable to parse settings file, using default settings file.");
                return Settings.Default.Clone();
            }
        }

        /// <summary>
        /// Stores the specified settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public void Store(Settings settings)
        {
            if (_flushDirtyTimer != null)
            {
                lock (_flushDirtyTimer)
                {
                    _dirtySetting = settings;
                    // A period of Infinite makes the timer one-shot, and each call restarts the
                    // two-second wait, so only the last settings of a burst are written.
                    _flushDirtyTimer.Change(FlushPeriod, System.Threading.Timeout.Infinite);
                }
            }
            else
            {
                PerformSave(settings);
            }
        }

        private void SaveSettings(object state)
        {
            try
            {
                Settings dirtySetting;

                // The pending settings are taken and cleared under the lock, but the file is
                // written outside it; a Store arriving during the write re-arms the timer for
                // another write.
                lock (_flushDirtyTimer)
                {
                    dirtySetting = _dirtySetting;
                    _dirtySetting = null;
                }

                if (dirtySetting != null)
                {
                    PerformSave(dirtySetting);
                }
            }
            catch (Exception ex)
            {
                // This runs on a timer thread, so failures are only logged; in immediate mode,
                // exceptions from PerformSave propagate out of Store.
                _Log.Warn(ex, "Unable to save settings file");
            }
        }

        private void PerformSave(Settings settings)
        {
            string directory = Path.GetDirectoryName(_settingsFile);
            if (!String.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);

            using (StreamWriter writer = new StreamWriter(_settingsFile))
            {
                writer.WriteLine(ConfigSection);

                foreach (var property in _Properties)
                {
                    object value = property.GetValue(settings, null);
                    // EqualityComparer<object>.Default compares boxed values with Equals, so only
                    // properties whose values differ from Settings.Default are written.
                    if (!EqualityComparer<object>.Default.Equals(value, property.GetValue(Settings.Default, null)))
                    {
                        writer.WriteLine(property.Name + SplitChar + Convert(property.PropertyType, value));
                    }
                }

                writer.Close();
            }
        }

        private T Parse<T>(string text)
        {
            // Invariant-culture conversion keeps the file independent of the current culture and
            // matches the ConvertToInvariantString used when writing.
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text);
        }

        private object Parse(Type type, string text)
        {
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }

        private string Convert(Type type, object value)
        {
            return TypeDescriptor.GetConverter(type).ConvertToInvariantString(value);
        }
    }
}
