/*
 * Attribute classes that tag entity classes and their fields or properties with database mapping
 * metadata: table name and comment, column size and flags, import and primary key order, index
 * membership, sub-collection links and ordering, setup and delete scripts, and markers for shared
 * or unmapped members. Each attribute only stores its constructor arguments in public fields, so
 * any effect comes from code that reads them by reflection. Each may appear once per target,
 * except IndexColumn, DatabaseIndex, DatabaseScript and DeleteScript, which may repeat.
 */
using System;

namespace CALTADEX.Data
{

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class DatabaseTable : Attribute
    {
        public string Name;
        public string Comment;
        /// <summary>
        /// With only a name, Comment stays null.
        /// </summary>
        public DatabaseTable(string Name)
        {
            this.Name = Name;
        }
        public DatabaseTable(string Name, string Comment)
        {
            this.Name = Name;
            this.Comment = Comment;
        }

    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class DatabaseField : Attribute
    {
        /// <summary>
        /// Each member is a separate bit (NotNull = 1, Blob = 2, Serial = 4, Unique = 8), so flags
        /// combine with |; for example, NotNull | Unique gives 9, and None (0) means no flags.
        /// </summary>
        public enum Properties : ulong
        {
            None = 0,
            Blob = 1 << 1,
            NotNull = 1 << 0,
            Serial = 1 << 2,
            Unique = 1 << 3,
        }
        /// <summary>
        /// Size stays 0 when the parameterless constructor or the Properties-only constructor is
        /// used.
        /// </summary>
        public int Size;
        public Properties FieldProperties;
        public DatabaseField() { }
        public DatabaseField(int Size)
        {
            this.Size = Size;
        }
        public DatabaseField(Properties Properties)
        {
            this.FieldProperties = Properties;
        }
        public DatabaseField(int Size, Properties Properties)
        {
            this.Size = Size;
            this.FieldProperties = Properties;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class ImportKey : Attribute
    {
        public int Order;
        public ImportKey()
        {
            // An import key with no explicit order gets 1000, while PrimaryKey with no order is
            // left at 0.
            Order = 1000;
        }
        public ImportKey(int Order)
        {
            this.Order = Order;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class PrimaryKey : Attribute
    {
        public int Order;
        public PrimaryKey() {}
        public PrimaryKey(int Order)
        {
            this.Order = Order;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class SharedByAllClients : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class NoORM : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class SubLink : Attribute
    {
        public string ObjectField;
        public string SubField;
        public SubLink(string ObjectField, string SubField)
        {
            this.ObjectField = ObjectField;
            this.SubField = SubField;
        }
        public SubLink(string SubField)
        {
            // Given only the sub field, the link uses the object's "Id" member on the other side.
            this.ObjectField = "Id";
            this.SubField = SubField;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class SubOrderBy : Attribute
    {
        public string Name;
        public SubOrderBy(string Name)
        {
            this.Name = Name;
        }
    }

    /// <summary>
    /// May repeat, so one field can belong to several indexes, each with its own index name and
    /// column position.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class IndexColumn : Attribute
    {
        public string IndexName;
        public int Order;
        public IndexColumn(string IndexName, int Order)
        {
            this.IndexName = IndexName;
            this.Order = Order;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DatabaseIndex : Attribute
    {
        public string Name;
        public DatabaseIndex(string Name)
        {
            this.Name = Name;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DatabaseScript : Attribute
    {
        public string Id;
        public string Script;
        public int ExecutionOrder;
        /// <summary>
        /// ExecutionOrder comes first in the argument list, ahead of Id and Script.
        /// </summary>
        public DatabaseScript(int ExecutionOrder, string Id, string Script)
        {
            this.Id = Id;
            this.Script = Script;
            this.ExecutionOrder = ExecutionOrder;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DeleteScript : Attribute
    {
        public string Script;
        public DeleteScript(string Script)
        {
            this.Script = Script;
        }
    }

}
