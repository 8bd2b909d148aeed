/*
 * Defines references to data objects that also act as bindable, validating view models. A DataRef
 * resolves its object from its own Data, filled by CreateData as a separate editable copy, or,
 * while Data is null, from the static DataObjectsCache; CancelData discards the copy and rebuilds
 * it. Changes raised through NotifyPropertyChanged mark the ref as changed and, after
 * PrepareValidation has built the rule tables, rerun that property's rules and raise ErrorsChanged
 * when any message differs. GuidDataRef adds Guid identity with equality by runtime type and Id,
 * and the Entity refs expose object fields through casts of Object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace CALTADEX.Data
{
    [DataContract]
    [Serializable]
    public class DataRef : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        [DataMember]
        public Guid Version;
        /// <summary>
        /// Shared by every DataRef; while it is null, Object returns null for refs without Data and
        /// CreateData always builds a new object.
        /// </summary>
        public static IDataObjectsCache DataObjectsCache;
        /// <summary>
        /// When set, Object returns it instead of consulting the cache.
        /// </summary>
        public DataObj Data;
        public DataObj Object
        {
            get
            {
                if (Data == null)
                {
                    if (DataObjectsCache == null) return null;
                    return DataObjectsCache.GetCached(this);
                }
                return Data;
            }
        }
        /// <summary>
        /// No-op once Data exists, so earlier edits are kept; CancelData clears Data first to force
        /// a rebuild.
        /// </summary>
        public void CreateData()
        {
            if (Data != null) return;
            // NewObj picks the object type by dropping the Ref suffix from this ref's type name.
            Data = NewObj();
            if (DataObjectsCache == null)
            {
                Data.CopyFrom(this);
                Data.IsNew = true;
                return;
            }
            // GetCached must return an object here, since IsEmpty is read without a null check; an
            // empty result, such as a Guid.Empty Id, makes the copy a new record built from this
            // ref's Version and Id.
            var c = DataObjectsCache.GetCached(this);
            if (c.IsEmpty)
            {
                Data.CopyFrom(this);
                Data.IsNew = true;
                return;
            }
            // Data receives a copy of the cached object rather than the cached instance, so edits
            // to Data leave the cached object unchanged.
            Data.CopyFrom(c);
        }
        public void CancelData()
        {
            Data = null;
            CreateData();
            // Setting IsChanged raises notifications, but NotifyPropertyChanged excludes
            // IsChanged, so the ref is not marked changed again.
            IsChanged = false;
        }
        public virtual void CopyFrom(DataRef Source)
        {
            Version = Source.Version;
        }
        public virtual void CopyFrom(DataObj Source)
        {
            Version = Source.Version;
        }
        public DataRef NewRef()
        {
            return (DataRef)System.Activator.CreateInstance(this.GetType());
        }
        public string GetObjTypeName()
        {
            var s = this.GetType().FullName;
            // Removes the last three characters, so "CALTADEX.Data.ConstantRef" becomes
            // "CALTADEX.Data.Constant"; the ref's type name is assumed to end in Ref.
            return s.Substring(0, s.Length - 3);
        }
        public System.Type GetObjType()
        {
            return System.Type.GetType(GetObjTypeName());
        }
        public DataObj NewObj()
        {
            // Type.GetType returns null when no such type is found in the calling assembly or
            // mscorlib, and CreateInstance then throws ArgumentNullException.
            var t = System.Type.GetType(GetObjTypeName());
            return (DataObj)System.Activator.CreateInstance(t);
        }
        /// <summary>
        /// The base value is null and its setter ignores input; subclasses compute the text from
        /// the object.
        /// </summary>
        public virtual String PublicName
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        public virtual bool IsEmpty
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Reads false without Data; the setter does nothing without Data and otherwise raises
        /// IsNew, which does not mark the ref changed.
        /// </summary>
        public bool IsNew
        {
            get
            {
                if (Data == null) return false;
                return Data.IsNew;
            }
            set
            {
                if (Data != null)
                {
                    Data.IsNew = value;
                    NotifyPropertyChanged("IsNew");
                }
            }
        }
        bool IsChanged_ = false;
        public bool IsChanged
        {
            get
            {
                return IsChanged_;
            }
            set
            {
                IsChanged_ = value;
                NotifyPropertyChanged("IsChanged");
                // SaveChangesVisibility depends on IsChanged, so bindings are told to re-read it
                // as well.
                NotifyPropertyChanged("SaveChangesVisibility");
            }
        }
        public System.Windows.Visibility SaveChangesVisibility
        {
            get
            {
                if (IsChanged) return System.Windows.Visibility.Visible;
                return System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Does nothing without Data. Example: ImportedFields "Name;" and FieldName "Code" give f =
        /// "Code;"; ";Name;" does not contain ";Code;", so ImportedFields becomes "Name;Code;" and
        /// Code is added to ModifiedFields.
        /// </summary>
        public void MarkFieldAsImported(string FieldName)
        {
            if (Data == null) return;

            var f = FieldName + ";";
            if (Data.ImportedFields == null)
            {
                Data.ImportedFields = "";
            }
            // Both sides start with a separator so that "Code" does not match inside "ItemCode;";
            // a field already listed causes an early return before ModifiedFields is touched.
            if ((";" + Data.ImportedFields).Contains(";" + f))
            {
                return;
            }
            Data.ImportedFields += f;
            if (Data.ModifiedFields == null)
            {
                Data.ModifiedFields = new List<String>();
            }
            if (!Data.ModifiedFields.Contains(FieldName))
            {
                Data.ModifiedFields.Add(FieldName);
            }
        }
        /// <summary>
        /// The base throws NotImplementedException for both X2Hash and XKey; GuidDataRef overrides
        /// them.
        /// </summary>
        public virtual String X2Hash
        {
            get
            {
                throw new NotImplementedException();
            }
        }
        public virtual String XKey
        {
            get
            {
                throw new NotImplementedException();
            }
        }
        public virtual void Clear()
        {

        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Returns before marking anything when nobody has subscribed, so without a listener or a
        /// PrepareValidation call a ref is never marked changed.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            // PropertyChanged заполняется явно при запросе PropertyChanged(+=);
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            // These names stop recursion: IsChanged = true raises IsChanged and
            // SaveChangesVisibility, which would otherwise set IsChanged again without end.
            if (propertyName == "IsChanged" || propertyName == "SaveChangesVisibility" || propertyName == "IsNew") return;
            IsChanged = true;
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Returns null when PrepareValidation has not run or validation is off, an empty list when
        /// the property has no rules or no errors, and otherwise the stored messages in rule
        /// registration order; rules are not rerun here.
        /// </summary>
        public IEnumerable GetErrors(string Property)
        {
            if (Errors == null) return null;
            if (!ValidationEnabled) return null;
            List<string> Result = new List<string>();
            Dictionary<Func<string>, string> PropertyErrors = null;
            if (!Errors.TryGetValue(Property, out PropertyErrors)) return Result;
            List<Func<string>> Rules = null;
            if (!Validators.TryGetValue(Property, out Rules)) return Result;
            // Errors are keyed by rule delegate, so walking Rules gives the messages in the order
            // the rules were added.
            foreach (var rule in Rules)
            {
                string error = null;
                if (PropertyErrors.TryGetValue(rule, out error))
                {
                    Result.Add(error);
                }
            }
            return Result;
        }
        /// <summary>
        /// Reruns every validated property's rules through PropertyValid, which may raise
        /// ErrorsChanged; the loop does not stop at the first failure, so all properties get
        /// validated. Validators must already exist.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                bool r = false;
                foreach (var Property in Validators.Keys)
                {
                    if (!PropertyValid(Property)) r = true;
                }
                return r;
            }
        }
        bool _ValidationEnabled = true;
        public bool ValidationEnabled
        {
            get
            {
                return _ValidationEnabled;
            }
            // Turning validation off clears every stored error and raises ErrorsChanged for each
            // validated property so bindings drop the messages; turning it on does not revalidate
            // until a property changes or is checked.
            set
            {
                _ValidationEnabled = value;
                if (!value)
                {
                    Errors.Clear();
                    foreach (var key in Validators.Keys)
                    {
                        if (ErrorsChanged != null) ErrorsChanged(this, new DataErrorsChangedEventArgs(key));
                    }
                }
            }
        }
        /// <summary>
        /// Always true while validation is off; otherwise it reruns the property's rules first, so
        /// the answer reflects current values.
        /// </summary>
        public bool PropertyValid(string Property)
        {
            if (!ValidationEnabled) return true;
            ValidateProperty(Property);
            Dictionary<Func<string>, string> PropertyErrors = null;
            if (!Errors.TryGetValue(Property, out PropertyErrors))
            {
                return true;
            }
            return PropertyErrors.Count == 0;
        }
        /// <summary>
        /// Property name to its rules; each rule returns an error message, or null when the value
        /// is valid.
        /// </summary>
        Dictionary<String, List<Func<String>>> Validators;
        /// <summary>
        /// Property name to the current message of each failing rule; a passing rule has no entry.
        /// </summary>
        Dictionary<String, Dictionary<Func<String>, String>> Errors;
        /// <summary>
        /// Must run before AddValidationRule, HasErrors or disabling validation, since these use
        /// the tables without null checks. Subscribing makes PropertyChanged non-null, so from then
        /// on NotifyPropertyChanged also sets IsChanged and every change revalidates its property.
        /// </summary>
        public virtual void PrepareValidation()
        {
            Validators = new Dictionary<string, List<Func<string>>>();
            Errors = new Dictionary<string, Dictionary<Func<string>, string>>();
            this.PropertyChanged += new PropertyChangedEventHandler(ValidableObject_PropertyChanged);
        }
        public void AddValidationRule(String Property, Func<String> Rule)
        {
            List<Func<String>> Rules = null;
            if (!Validators.TryGetValue(Property, out Rules))
            {
                Rules = new List<Func<string>>();
                Validators.Add(Property, Rules);
            }
            Rules.Add(Rule);
        }
        void ValidableObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Сработает только если Implements INotifyPropertyChanged
            // возбуждение PropertyChanged из прямого присваивания свойства == null,
            // в этом случае sender будет не ValidableObject а его владелец.
            ValidateProperty(e.PropertyName);
        }
        public void ValidateProperty(String Property)
        {
            // Validators is null until PrepareValidation has run.
            if (Validators == null) return; // автоконструкторное свойство при инициализации
            if (!ValidationEnabled) return;
            List<Func<String>> Rules = null;
            if (!Validators.TryGetValue(Property, out Rules)) return;
            Dictionary<Func<String>, String> PropertyErrors = null;
            if (!Errors.TryGetValue(Property, out PropertyErrors))
            {
                PropertyErrors = new Dictionary<Func<string>, string>();
                Errors.Add(Property, PropertyErrors);
            }
            bool IsErrorsChanged = false;
            foreach(var rule in Rules)
            {
                // Each rule's old message is removed and the new one stored only when not null.
                // Example: old "Не заполнено наименование" and new null flag a change and leave no
                // entry; old null and new null change nothing.
                string CurrentError = rule();
                string Error = null;
                if (PropertyErrors.TryGetValue(rule, out Error))
                {
                    PropertyErrors.Remove(rule);
                }
                // String inequality compares text, so a rule returning the same message again does
                // not count as a change.
                IsErrorsChanged |= Error != CurrentError;
                if (CurrentError != null)
                {
                    PropertyErrors.Add(rule, CurrentError);
                }
            }
            if (IsErrorsChanged)
            {
                if (ErrorsChanged != null) ErrorsChanged(this, new DataErrorsChangedEventArgs(Property));
            }
        }
    }
    [DataContract]
    [Serializable]
    public class GuidDataRef : DataRef
    {
        [DataMember]
        public Guid Id;
        public override void CopyFrom(DataRef Source)
        {
            base.CopyFrom(Source);
            var s = (GuidDataRef)Source;
            Id = s.Id;
            if (Data != null)
            {
                ((GuidDataObj)Data).Id = s.Id;
            }
        }
        public override void CopyFrom(DataObj Source)
        {
            base.CopyFrom(Source);
            var s = (GuidDataObj)Source;
            Id = s.Id;
            if (Data != null)
            {
                ((GuidDataObj)Data).Id = s.Id;
            }
        }
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // Requires the exact runtime type, so a ClientRef and a HierarchicalEntityRef with the
            // same Id are not equal; GetHashCode mixes the type in to match.
            if (this.GetType() != obj.GetType()) return false;
            var r = obj as GuidDataRef;
            return Id.Equals(r.Id);
        }
        public override int GetHashCode()
        {
            return this.GetType().GetHashCode() ^ Id.GetHashCode();
        }
        public override string ToString()
        {
            return this.GetType().ToString() + "<" + Id.ToString() + ">";
        }
        public override bool IsEmpty
        {
            get
            {
                return Id == Guid.Empty;
            }
        }
        // расчетный динамический хэш ID до 2 байт
        public override string X2Hash
        {
            get
            {
                // Folds the 32-bit hash into one byte. Example: hash 0x12345678 gives hash16 =
                // 0x1234 ^ 0x5678 = 0x444C, then 0x44 ^ 0x78 = 0x3C, printed "3C"; the result is
                // always within 0 to 255, so it prints as two hex digits.
                uint hash = (uint)Id.GetHashCode();
                uint hash16 = (hash >> 16) ^ (hash & 0xFFFF);
                return ((hash16 >> 8) ^ (hash & 0xFF)).ToString("X2");
            }
        }
        public override string XKey
        {
            get
            {
                return Id.ToString();
            }
        }
        /// <summary>
        /// Also drops any working copy, so Object falls back to the cache; Version is kept.
        /// </summary>
        public override void Clear()
        {
            Id = Guid.Empty;
            base.Data = null;
        }

    }
    // Базовый тип ссылки для справочников
    [DataContract]
    [Serializable]
    public class EntityRef : GuidDataRef
    {
        /// <summary>
        /// The base reports false and ignores assignments; HierarchicalEntityRef maps it to the
        /// object's IsFolder.
        /// </summary>
        public virtual bool IsFolder
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        public override string PublicName
        {
            get
            {
                // Throws NullReferenceException when Object is null and InvalidCastException when
                // it is not an Entity.
                return ((Entity)Object).PublicName;
            }
            set
            {
            }
        }
        /// <summary>
        /// The setter raises Name, which marks the ref changed and reruns the Name rule once
        /// PrepareValidation has subscribed.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = false)]
        [System.ComponentModel.DataAnnotations.Display(Name="Имя:", Description="Имя текущего элемента")]
        public String Name
        {
            get
            {
                return ((Entity)Object).Name;
            }
            set
            {
                ((Entity)Object).Name = value;
                NotifyPropertyChanged("Name");
            }
        }
        public override string ToString()
        {
            if (Object == null) return base.ToString();
            return PublicName;
        }

        public override void PrepareValidation()
        {
            base.PrepareValidation();
            // The rule fails for a null, empty or whitespace-only Name; returning null means valid
            // to ValidateProperty.
            this.AddValidationRule("Name", () => 
            {
                if (String.IsNullOrWhiteSpace(this.Name))
                {
                    return "Не заполнено наименование";
                }
                return null;
            });
        }
    }
    // Базовый тип ссылки для иерархических справочников
    [DataContract]
    [Serializable]
    public class HierarchicalEntityRef : EntityRef
    {
        public override bool IsFolder
        {
            get
            {
                return ((HierarchicalEntity)Object).IsFolder;
            }
            set
            {
                ((HierarchicalEntity)Object).IsFolder = value;
            }
        }

        [System.ComponentModel.DataAnnotations.Display(Name="Группа:", Description = "Группа текущего элемента")]
        public HierarchicalEntityRef Parent
        {
            get
            {
                // On first access the stored ParentRef is the plain EntityRef the object created,
                // so it is replaced by a new ref of this ref's own type, such as ClientRef for a
                // ClientRef, with Version and Id copied; writing it back into the object makes
                // later calls return that same instance, which has no Data and resolves through
                // the cache.
                var o = (HierarchicalEntity)Object;
                if (o.ParentRef.GetType() != this.GetType())
                {
                    var n = NewRef();
                    n.CopyFrom(o.ParentRef);
                    o.ParentRef = (EntityRef)n;
                }
                return (HierarchicalEntityRef)o.ParentRef;
            }
        }
    }
    /// <summary>
    /// Pairs with Client through the Ref suffix and adds no members of its own.
    /// </summary>
    [DataContract]
    public class ClientRef : HierarchicalEntityRef
    {
    }
}
