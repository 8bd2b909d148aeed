// Stands in for the Sterling object database: engine, database registration, keyed tables, isolated storage driver.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Text;
using Wintellect.Sterling.Database;

namespace Wintellect.Sterling
{
    public class SterlingEngine
    {
        public SterlingEngine() { SterlingDatabase = new SterlingDatabase(); }
        public ISterlingDatabase SterlingDatabase { get; private set; }
        /// <summary>
        /// In Sterling, Activate must run before a database is registered. This stub's Activate
        /// does nothing, and registering works without it.
        /// </summary>
        public void Activate() { }
    }

    public interface ISterlingDatabase
    {
        ISterlingDatabaseInstance RegisterDatabase<T>(ISterlingDriver Driver) where T : BaseDatabaseInstance, new();
    }

    class SterlingDatabase : ISterlingDatabase
    {
        public ISterlingDatabaseInstance RegisterDatabase<T>(ISterlingDriver Driver) where T : BaseDatabaseInstance, new()
        {
            var Db = new T();
            Db.Attach(typeof(T).Name, Driver);
            return Db;
        }
    }
}

namespace Wintellect.Sterling.Exceptions { class SterlingException : Exception { } }
namespace Wintellect.Sterling.Linq { class TableQuery { } }

namespace Wintellect.Sterling.Database
{
    public interface ISterlingDatabaseInstance
    {
        object Save<T>(T Instance) where T : class, new();
        T Load<T>(object Key) where T : class, new();
        void Purge();
        void Flush();
    }

    public interface ITableDefinition
    {
        Type TableType { get; }
        object FetchKey(object Instance);
    }

    public interface ISterlingDriver
    {
        void Save(string Database, string Table, string Key, byte[] Data);
        byte[] Load(string Database, string Table, string Key);
        void Purge(string Database);
    }

    class TableDefinition<T, TKey> : ITableDefinition
    {
        readonly Func<T, TKey> Key;
        public TableDefinition(Func<T, TKey> Key) { this.Key = Key; }
        public Type TableType { get { return typeof(T); } }
        public object FetchKey(object Instance) { return Key((T)Instance); }
    }

    public abstract class BaseDatabaseInstance : ISterlingDatabaseInstance
    {
        string Name;
        ISterlingDriver Driver;
        Dictionary<Type, ITableDefinition> Tables;

        internal void Attach(string Name, ISterlingDriver Driver)
        {
            this.Name = Name;
            this.Driver = Driver;
            Tables = new Dictionary<Type, ITableDefinition>();
            foreach (var Table in RegisterTables()) Tables[Table.TableType] = Table;
        }

        protected abstract List<ITableDefinition> RegisterTables();

        protected ITableDefinition CreateTableDefinition<T, TKey>(Func<T, TKey> KeyFunction) where T : class, new()
        {
            return new TableDefinition<T, TKey>(KeyFunction);
        }

        /// <summary>Fields marked with this attribute are not stored.</summary>
        public virtual Type IgnoreAttribute { get { return typeof(NonSerializedAttribute); } }

        ITableDefinition Table(Type Type)
        {
            ITableDefinition Def;
            if (!Tables.TryGetValue(Type, out Def)) throw new InvalidOperationException("Table not registered: " + Type.FullName);
            return Def;
        }

        /// <summary>
        /// Only public instance fields are stored, each written as invariant text and read back
        /// with Convert.ChangeType, while byte arrays are written raw. Sterling itself also stores
        /// public properties, which this stub skips.
        /// </summary>
        IEnumerable<FieldInfo> Fields(Type Type)
        {
            foreach (var F in Type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (!F.IsDefined(IgnoreAttribute, true)) yield return F;
        }

        public object Save<T>(T Instance) where T : class, new()
        {
            var Key = Table(typeof(T)).FetchKey(Instance);
            var Stream = new MemoryStream();
            var Writer = new BinaryWriter(Stream, Encoding.UTF8);
            foreach (var F in Fields(typeof(T)))
            {
                var Value = F.GetValue(Instance);
                Writer.Write(Value != null);
                if (Value is byte[]) { Writer.Write(((byte[])Value).Length); Writer.Write((byte[])Value); }
                else if (Value != null) Writer.Write(Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture));
            }
            Writer.Flush();
            Driver.Save(Name, typeof(T).Name, Convert.ToString(Key), Stream.ToArray());
            return Key;
        }

        public T Load<T>(object Key) where T : class, new()
        {
            Table(typeof(T));
            var Data = Driver.Load(Name, typeof(T).Name, Convert.ToString(Key));
            if (Data == null) return null;
            var Reader = new BinaryReader(new MemoryStream(Data), Encoding.UTF8);
            var Result = new T();
            foreach (var F in Fields(typeof(T)))
            {
                if (!Reader.ReadBoolean()) continue;
                if (F.FieldType == typeof(byte[])) F.SetValue(Result, Reader.ReadBytes(Reader.ReadInt32()));
                else F.SetValue(Result, Convert.ChangeType(Reader.ReadString(), F.FieldType, System.Globalization.CultureInfo.InvariantCulture));
            }
            return Result;
        }

        public void Purge() { Driver.Purge(Name); }

        /// <summary>Records are written when saved; nothing is held back.</summary>
        public void Flush() { }
    }
}

namespace Wintellect.Sterling.IsolatedStorage
{
    /// <summary>Keeps each record as a file Sterling/database/table/key in the user's isolated store.</summary>
    public class IsolatedStorageDriver : ISterlingDriver
    {
        static string Dir(string Database, string Table) { return "Sterling/" + Database + "/" + Table; }
        static string FileName(string Key) { return BitConverter.ToString(Encoding.UTF8.GetBytes(Key)).Replace("-", ""); }

        public void Save(string Database, string Table, string Key, byte[] Data)
        {
            using (var Store = IsolatedStorageFile.GetUserStoreForAssembly())
            {
                Store.CreateDirectory(Dir(Database, Table));
                using (var File = Store.CreateFile(Dir(Database, Table) + "/" + FileName(Key))) File.Write(Data, 0, Data.Length);
            }
        }

        public byte[] Load(string Database, string Table, string Key)
        {
            using (var Store = IsolatedStorageFile.GetUserStoreForAssembly())
            {
                var Path = Dir(Database, Table) + "/" + FileName(Key);
                if (!Store.FileExists(Path)) return null;
                using (var File = Store.OpenFile(Path, FileMode.Open))
                {
                    var Data = new byte[File.Length];
                    File.Read(Data, 0, Data.Length);
                    return Data;
                }
            }
        }

        public void Purge(string Database)
        {
            using (var Store = IsolatedStorageFile.GetUserStoreForAssembly())
            {
                var Root = "Sterling/" + Database;
                if (!Store.DirectoryExists(Root)) return;
                foreach (var Table in Store.GetDirectoryNames(Root + "/*"))
                {
                    foreach (var File in Store.GetFileNames(Root + "/" + Table + "/*")) Store.DeleteFile(Root + "/" + Table + "/" + File);
                    Store.DeleteDirectory(Root + "/" + Table);
                }
            }
        }
    }
}
