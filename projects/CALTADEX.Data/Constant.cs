/*
 * Defines a named string constant entity and its reference type. Constant adds StringValue to
 * Entity and supplies three seed records with fixed Ids through GetPersistentObjects, while
 * GetPersistentUpdateFields names only Constants.Name. ConstantRef reads and writes StringValue on
 * the Constant it resolves through DataRef.Object, so that object must be loaded into Data or
 * available from the cache first.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Runtime.Serialization;

namespace CALTADEX.Data
{
    [DataContract]
    [DatabaseTable("Constants")]
    public class Constant : Entity
    {
        [DataMember]
        [DatabaseField(250)]
        public String StringValue;
        /// <summary>
        /// The base chain runs first and copies Version, Id, Active and Name; the cast then throws
        /// InvalidCastException if Source is not a Constant.
        /// </summary>
        public override void CopyFrom(DataObj Source)
        {
            base.CopyFrom(Source);
            var s = (Constant)Source;
            StringValue = s.StringValue;
        }

        public override List<string> GetPersistentUpdateFields()
        {
            var Result = new List<string>();
            Result.Add("Constants.Name");
            return Result;
        }
        /// <summary>
        /// Every call builds new instances with the same fixed Ids and names, leaving Version at
        /// its default.
        /// </summary>
        public override List<DataObj> GetPersistentObjects()
        {
            List<DataObj> l = new List<DataObj>();
            l.Add(
                new Constant() { 
                    Id = Guid.Parse("013CE21E-02EC-46CF-82DB-6C23B1E30AC2"), 
                    Name = "ConstantWeightUnitName", 
                    StringValue = "кг" 
                }
            );
            l.Add(
                new Constant() { 
                    Id = Guid.Parse("ABC225C5-907A-4E85-9B57-EA6C649F04C4"), 
                    Name = "ConstantVolume1UnitName", 
                    StringValue = "м³" 
                }
            );
            l.Add(
                new Constant() {
                    Id = Guid.Parse("E4FDA796-3E6D-4A1B-8EF0-664CD2691E0F"),
                    Name = "ConstantVolume2UnitName",
                    StringValue = ""
                }
            );
            return l;
        }
    }
    [DataContract]
    public class ConstantRef : EntityRef
    {
        /// <summary>
        /// A null Object casts to null, so StringValue then throws NullReferenceException; a
        /// non-Constant object throws InvalidCastException.
        /// </summary>
        Constant Obj
        {
            get
            {
                return (Constant)Object;
            }
        }
        public String StringValue
        {
            get
            {
                return Obj.StringValue;
            }
            set
            {
                Obj.StringValue = value;
            }
        }
    }
}
