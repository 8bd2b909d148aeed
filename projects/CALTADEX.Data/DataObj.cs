/*
 * Defines the persistent object hierarchy that DataRef types point at. DataObj carries Version and
 * edit bookkeeping, GuidDataObj adds a Guid key and an Active flag, Entity adds Name,
 * HierarchicalEntity adds a parent reference and a folder flag, and Client adds account fields.
 * Each CopyFrom override calls the base first and then casts Source to its own type, so copying
 * runs from DataObj downward and needs a source of the same or a derived type. GetRef and
 * DataRef.NewObj pair an object type T with a reference type named T plus Ref.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CALTADEX.Data
{
    [DataContract]
    [Serializable]
    public class DataObj
    {
        // Конструктор по умолчанию обязателен!
        // Не удается сериализовать объект-наследник из-за того, что невозможно получить конструктор по умолчанию объекта-наследника.
        // Причина в том, что для объекта создается конструктор по типу "new serializingObject ... .ctor(sr, si)", и если конструктор по умолчанию
        // не определен, при сериализации объекта-наследника возникает ошибка невозможности получения этого конструктора базового объекта.

        public bool IsNew = false;
        [DataMember]
        [DatabaseField]
        public Guid Version;
        public virtual DataRef GetRef()
        {
            // A name without an assembly qualifier makes Type.GetType search only the calling
            // assembly and mscorlib; for CALTADEX.Data.Constant it looks for
            // CALTADEX.Data.ConstantRef and returns null when there is none.
            var r = System.Type.GetType(this.GetType().FullName + "Ref");
            if (r == null) return null;
            var result = (DataRef)System.Activator.CreateInstance(r);
            // This resolves to the DataRef overload taking a DataObj, which copies Version and,
            // for GuidDataRef types, Id; the new ref's Data stays null, so it later resolves its
            // object through the cache.
            result.CopyFrom(this);
            return result;
        }
        public virtual void CopyFrom(DataObj Source)
        {
            Version = Source.Version;
        }
        public virtual void CopyFrom(DataRef Source)
        {
            Version = Source.Version;
        }
        public DataObj NewObj()
        {
            // Activator.CreateInstance needs a public parameterless constructor on the runtime
            // type and throws MissingMethodException otherwise.
            return (DataObj)System.Activator.CreateInstance(this.GetType());
        }
        /// <summary>
        /// GuidDataObj overrides this to test for a Guid.Empty Id, and DataRef.CreateData uses it
        /// to tell a real cached record from an empty result.
        /// </summary>
        public virtual bool IsEmpty
        {
            get
            {
                return false;
            }
        }
        public virtual bool CanImport
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Semicolon-terminated field list such as "Name;Code;", appended by
        /// DataRef.MarkFieldAsImported, which also records each name once in ModifiedFields;
        /// CopyFrom copies neither field.
        /// </summary>
        public string ImportedFields = null;
        public List<String> ModifiedFields = null;
        public virtual void PackBeforeSave()
        {
            // подготавливает данные перед записью в БД.
        }
        public virtual void UnpackAfterLoad()
        {
            // распаковывает данные после загрузки из БД.
        }
        public virtual List<DataObj> GetPersistentObjects()
        {
            return new List<DataObj>();
        }
        /// <summary>
        /// Null here; Constant returns table-qualified names such as Constants.Name.
        /// </summary>
        public virtual List<string> GetPersistentUpdateFields()
        {
            return null;
        }
    }
    [DataContract]
    [Serializable]
    public class GuidDataObj : DataObj
    {
        [DatabaseField]
        [PrimaryKey]
        [DataMember]
        public Guid Id;
        public override void CopyFrom(DataObj Source)
        {
            base.CopyFrom(Source);
            var s = (GuidDataObj)Source;
            Id = s.Id;
            // Active is copied only from another data object; the DataRef overload below copies
            // just Version and Id.
            Active = s.Active;
        }
        public override void CopyFrom(DataRef Source)
        {
            base.CopyFrom(Source);
            var s = (GuidDataRef)Source;
            Id = s.Id;
        }
        public override bool IsEmpty
        {
            get
            {
                return Id == Guid.Empty;
            }
        }
        [DataMember]
        [DatabaseField]
        public bool Active = true;
    }
    // Базовый тип для справочников
    [DataContract]
    [Serializable]
    [DatabaseScript(0, "index Name", @"
        DROP INDEX IF EXISTS #TABLE_Name_idx;

        CREATE INDEX #TABLE_Name_idx
        ON #TABLE (!Name ASC NULLS LAST);
    ")]
    public class Entity : GuidDataObj
    {
        /// <summary>
        /// Used by EntityRef.PublicName and so by its ToString; defaults to Name and is virtual so
        /// a subclass can compose a different display text.
        /// </summary>
        public virtual string PublicName
        {
            get
            {
                return Name;
            }
        }
        public override void CopyFrom(DataObj Source)
        {
            base.CopyFrom(Source);
            var s = (Entity)Source;
            Name = s.Name;
        }
        public override bool CanImport
        {
            get
            {
                // A null, empty or whitespace-only Name makes the object not importable.
                return !String.IsNullOrWhiteSpace(Name);
            }
        }

        [DataMember]
        [ImportKey]
        [DatabaseField(250)]
        public String Name = "";
    }
    // Базовый тип для иерархических справочников
    [DataContract]
    [Serializable]
    [DatabaseScript(0, "function FindParents", @"
        DROP FUNCTION IF EXISTS #TABLE_FindParents(Id uuid);

        CREATE FUNCTION #TABLE_FindParents(Id uuid) RETURNS SETOF #TABLE AS
        $BODY$
        DECLARE
            EmptyRow #TABLE%ROWTYPE;
            CurrentRow #TABLE%ROWTYPE;
            CurrentId uuid;
        BEGIN
            CurrentId := Id;
            LOOP
                SELECT * INTO CurrentRow FROM #TABLE WHERE !Id = CurrentId;
                IF NOT FOUND THEN
                    RETURN;
                END IF;
                
                IF CurrentId <> Id THEN
                    RETURN NEXT CurrentRow;
                END IF;

                IF CurrentRow.!ParentRef = '00000000-0000-0000-0000-000000000000' THEN
                    EXIT;
                END IF;

                CurrentId := CurrentRow.!ParentRef;
            END LOOP;

            RETURN;
        END
        $BODY$
        LANGUAGE 'plpgsql' ;        
    ")]
    public class HierarchicalEntity : Entity
    {
        public override void CopyFrom(DataObj Source)
        {
            base.CopyFrom(Source);
            var s = (HierarchicalEntity)Source;
            // Copies Version and Id into this object's existing ref instead of sharing the
            // source's ref; if that ref has Data loaded, the Id of its Data is overwritten too.
            ParentRef.CopyFrom(s.ParentRef);
            IsFolder = s.IsFolder;
        }
        [DataMember]
        [DatabaseField]
        public EntityRef ParentRef = new EntityRef();
        [DataMember]
        [DatabaseField]
        public bool IsFolder;
    }
    [DataContract]
    [Serializable]
    [DatabaseTable("Clients")]
    [SharedByAllClients]
    public class Client : HierarchicalEntity
    {
        public override void CopyFrom(DataObj Source)
        {
            // Copies the account fields after the full HierarchicalEntity chain, including
            // ParentRef and IsFolder.
            base.CopyFrom(Source);
            var s = (Client)Source;
            this.Login = s.Login;
            this.Password = s.Password;
            this.Domain = s.Domain;
            this.IsActivated = s.IsActivated;
            this.ActivationId = s.ActivationId;
            this.TestAccount = s.TestAccount;
        }
        [DataMember]
        [DatabaseField(250, DatabaseField.Properties.Unique)]
        public string Login;

        [DataMember]
        [DatabaseField(100)]
        public string Password;

        [DataMember]
        [DatabaseField(250, DatabaseField.Properties.Unique)]
        public string Domain;

        [DataMember]
        [DatabaseField]
        public bool IsActivated;

        [DataMember]
        [DatabaseField]
        public Guid ActivationId;

        [DataMember]
        [DatabaseField]
        public bool TestAccount;
    }

}
