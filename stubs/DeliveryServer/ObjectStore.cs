// Stands in for the delivery server's database: one client's objects, each a file <type>/<id>.json (the client's JSON) under the data folder's objects/<client id>/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CALTADEX.Data;
using CALTADEX.JSON;

namespace DeliveryServer
{
    public class ObjectStore
    {
        private readonly string _folder;
        private readonly Dictionary<Guid, GuidDataObj> _objects = new Dictionary<Guid, GuidDataObj>();

        public ObjectStore(string folder)
        {
            _folder = folder;
            foreach (var file in Directory.Exists(folder) ? Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories) : new string[0])
            {
                var obj = (GuidDataObj)Serializer.Deserialize(File.ReadAllText(file));
                // An order's state is no member of its JSON: it is kept beside it.
                var order = obj as DeliveryOrderEx;
                if (order != null && File.Exists(Path.ChangeExtension(file, "state")))
                    order.State = (DeliveryOrderState)int.Parse(File.ReadAllText(Path.ChangeExtension(file, "state")));
                _objects[obj.Id] = obj;
            }
            // The rows a type always has (the unit constants, the loading and unloading task types), unless saved changed.
            foreach (var type in typeof(DataObj).Assembly.GetTypes().Where(t => typeof(DataObj).IsAssignableFrom(t) && !t.IsAbstract && t.GetMethod("GetPersistentObjects").DeclaringType == t))
                foreach (GuidDataObj obj in ((DataObj)Activator.CreateInstance(type)).GetPersistentObjects())
                    if (!_objects.ContainsKey(obj.Id)) _objects[obj.Id] = obj;
        }

        public GuidDataObj Get(Guid id)
        {
            GuidDataObj obj;
            return _objects.TryGetValue(id, out obj) ? obj : null;
        }

        /// <summary>The objects of the type (and of the types derived from it).</summary>
        public IEnumerable<T> All<T>(Type type = null) where T : GuidDataObj
        {
            return _objects.Values.OfType<T>().Where(o => type == null || type.IsInstanceOfType(o)).ToList();
        }

        public void Put(GuidDataObj obj)
        {
            var document = obj as Document;
            // Only the server numbers documents.
            if (document != null && document.AutoNumber == 0)
                document.AutoNumber = All<Document>(obj.GetType()).Where(d => d.GetType() == obj.GetType()).Select(d => d.AutoNumber).DefaultIfEmpty(0).Max() + 1;
            _objects[obj.Id] = obj;
            var file = FileOf(obj.GetType(), obj.Id);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, Serializer.SerializeToString(obj, true));
            var order = obj as DeliveryOrderEx;
            if (order != null) File.WriteAllText(Path.ChangeExtension(file, "state"), ((int)order.State).ToString());
        }

        public void Remove(Guid id)
        {
            var obj = Get(id);
            if (obj == null) return;
            _objects.Remove(id);
            var file = FileOf(obj.GetType(), id);
            File.Delete(file);
            File.Delete(Path.ChangeExtension(file, "state"));
        }

        /// <summary>
        /// An object imported by the fields its type marks [ImportKey] (an entity's name, an order's external id):
        /// one that matches a stored object by them stands for it (replaces it when replace is set, keeping its
        /// id and number), another is stored as it is. Returns the stored object.
        /// </summary>
        public GuidDataObj Import(GuidDataObj obj, bool replace)
        {
            var keys = obj.GetType().GetFields().Where(f => f.IsDefined(typeof(ImportKey), true)).ToList();
            var values = keys.Select(f => Convert.ToString(f.GetValue(obj))).ToList();
            var found = keys.Count == 0 || values.Any(string.IsNullOrWhiteSpace) ? null :
                All<GuidDataObj>(obj.GetType()).FirstOrDefault(o => o.GetType() == obj.GetType() && o.Id != obj.Id &&
                    keys.Select(f => Convert.ToString(f.GetValue(o))).SequenceEqual(values, StringComparer.OrdinalIgnoreCase));
            if (found != null && !replace) return found;
            if (found != null)
            {
                obj.Id = found.Id;
                if (obj is Document) ((Document)obj).AutoNumber = ((Document)found).AutoNumber;
            }
            Put(obj);
            return obj;
        }

        private string FileOf(Type type, Guid id)
        {
            return Path.Combine(_folder, type.FullName, id + ".json");
        }
    }
}
