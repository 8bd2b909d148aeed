// Stands in for Silverlight's System.IO.IsolatedStorage.IsolatedStorageSettings (key/value settings kept in isolated storage).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization;
using System.Xml;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings : IDictionary<string, object>
    {
        private const string FileName = "__LocalSettings";
        private static IsolatedStorageSettings _application, _site;
        private readonly Func<IsolatedStorageFile> _store;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>
        /// Silverlight also writes these settings when the application exits. Here they reach the
        /// store only when Save is called, so changes made without calling it are lost.
        /// </summary>
        private IsolatedStorageSettings(Func<IsolatedStorageFile> store)
        {
            _store = store;
            Load();
        }

        public static IsolatedStorageSettings ApplicationSettings
        {
            get { return _application ?? (_application = new IsolatedStorageSettings(IsolatedStorageFile.GetUserStoreForAssembly)); }
        }

        public static IsolatedStorageSettings SiteSettings
        {
            // Silverlight keeps site settings in one store shared by every application from the
            // same site. On the desktop, GetUserStoreForDomain isolates by user, application
            // domain and assembly, so nothing is shared across applications here.
            get { return _site ?? (_site = new IsolatedStorageSettings(IsolatedStorageFile.GetUserStoreForDomain)); }
        }

        public object this[string key]
        {
            get { return _values[key]; }
            set { _values[key] = value; }
        }

        public int Count { get { return _values.Count; } }

        public ICollection<string> Keys { get { return _values.Keys; } }

        public ICollection<object> Values { get { return _values.Values; } }

        bool ICollection<KeyValuePair<string, object>>.IsReadOnly { get { return false; } }

        public void Add(string key, object value) { _values.Add(key, value); }

        public bool Contains(string key) { return _values.ContainsKey(key); }

        bool IDictionary<string, object>.ContainsKey(string key) { return _values.ContainsKey(key); }

        public bool Remove(string key) { return _values.Remove(key); }

        public void Clear() { _values.Clear(); }

        public bool TryGetValue<T>(string key, out T value)
        {
            object found;
            if (_values.TryGetValue(key, out found) && found is T)
            {
                value = (T)found;
                return true;
            }
            value = default(T);
            return false;
        }

        bool IDictionary<string, object>.TryGetValue(string key, out object value) { return _values.TryGetValue(key, out value); }

        /// <summary>Writes every value (DataContract-serialized, with its type name) to the store.</summary>
        public void Save()
        {
            using (var store = _store())
            using (var stream = store.CreateFile(FileName))
            using (var writer = XmlWriter.Create(stream))
            {
                writer.WriteStartElement("Settings");
                foreach (var pair in _values)
                {
                    if (pair.Value == null) continue;
                    var type = pair.Value.GetType();
                    writer.WriteStartElement("Setting");
                    writer.WriteAttributeString("Key", pair.Key);
                    writer.WriteAttributeString("Type", type.AssemblyQualifiedName);
                    new DataContractSerializer(type).WriteObject(writer, pair.Value);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        private void Load()
        {
            try
            {
                using (var store = _store())
                {
                    if (!store.FileExists(FileName)) return;
                    using (var stream = store.OpenFile(FileName, FileMode.Open))
                    using (var reader = XmlReader.Create(stream))
                    {
                        reader.MoveToContent();
                        reader.ReadStartElement("Settings");
                        while (reader.IsStartElement("Setting"))
                        {
                            var key = reader.GetAttribute("Key");
                            var type = Type.GetType(reader.GetAttribute("Type"));
                            reader.ReadStartElement("Setting");
                            _values[key] = new DataContractSerializer(type).ReadObject(reader);
                            reader.ReadEndElement();
                        }
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is IsolatedStorageException || e is XmlException || e is SerializationException || e is ArgumentNullException)
            {
                _values.Clear();
            }
        }

        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item) { _values.Add(item.Key, item.Value); }

        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item) { return ((ICollection<KeyValuePair<string, object>>)_values).Contains(item); }

        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int index) { ((ICollection<KeyValuePair<string, object>>)_values).CopyTo(array, index); }

        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item) { return ((ICollection<KeyValuePair<string, object>>)_values).Remove(item); }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() { return _values.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return _values.GetEnumerator(); }
    }
}

// Extension members in the global namespace, as a type's own members are: no using is needed to reach them.
public static class IsolatedStorageFileMembers
{
    extension(IsolatedStorageFile)
    {
        /// <summary>Silverlight's switch for isolated storage (a user could turn it off in the plug-in); always on here.</summary>
        public static bool IsEnabled => true;
    }
}
