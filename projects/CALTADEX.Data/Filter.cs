/*
 * Builds a serializable list of field conditions. Add keeps one operand per field name by removing
 * any earlier one first, then stores the value in the FilterOperand slot that matches its runtime
 * type. FilterOperand holds a field name, an operator and one value slot per supported type; only
 * the slot chosen by Add is set, while the others keep their defaults.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CALTADEX.Data
{
    [DataContract]
    public class Filter
    {
        [DataMember]
        public List<FilterOperand> Operands = new List<FilterOperand>();
        public void Clear()
        {
            Operands.Clear();
        }
        public void Add(String FieldName, FilterOperand.Operators Operator, Object Value)
        {
            // Removal comes before the type check, so an unsupported type or a DateTime.MinValue
            // date still drops the field's earlier condition and adds none. Example: Add("Date",
            // Operators.GreaterThan, DateTime.MinValue) clears any Date condition.
            Remove(FieldName);
            FilterOperand fo = new FilterOperand() { FieldName = FieldName, Operator = Operator };
            // A null Value throws NullReferenceException here; types must match exactly, so a
            // float or long reaches the "Data type not supported" exception instead of being
            // converted.
            if (Value.GetType() == typeof(String))
            {
                fo.StringValue = (String)Value;
            }
            else if (Value.GetType() == typeof(Guid))
            {
                fo.GuidValue = (Guid)Value;
            }
            else if (Value.GetType() == typeof(Double))
            {
                fo.NumberValue = (Double)Value;
            }
            else if (Value.GetType() == typeof(DateTime))
            {
                fo.DateValue = (DateTime)Value;
                // A DateTime.MinValue date returns before Operands.Add, so no condition is stored
                // for that field.
                if (fo.DateValue == DateTime.MinValue) return;
            }
            else if (Value.GetType() == typeof(Int32))
            {
                fo.IntegerValue = (Int32)Value;
            }
            else
            {
                throw new Exception("Data type not supported");
            }
            Operands.Add(fo);
        }
        public void Remove(String FieldName)
        {
            foreach (var fo in Operands)
            {
                if (fo.FieldName == FieldName)
                {
                    // Breaking right after Remove stops the enumeration before the changed list
                    // would throw InvalidOperationException; only the first match is removed.
                    Operands.Remove(fo);
                    break;
                }
            }
        }
    }
    [DataContract]
    public class FilterOperand
    {
        [DataMember]
        public String FieldName;
        [DataContract]
        public enum Operators
        {
            [EnumMember]
            Equals,
            [EnumMember]
            NotEquals,
            [EnumMember]
            GreaterThan,
            [EnumMember]
            GreaterThanOrEqual,
            [EnumMember]
            LessThan,
            [EnumMember]
            LessThanOrEqual,
            [EnumMember]
            Contains,
            [EnumMember]
            DoesNotContain,
            [EnumMember]
            StartsWith,
            [EnumMember]
            DoesNotStartWith,
            [EnumMember]
            EndsWith,
            [EnumMember]
            DoesNotEndWith,
            // Names the storage screens use (the wire names stay those above).
            EqualTo = Equals,
            /// <summary>
            /// Each alias has the same value as its target, so Like cannot be told apart from
            /// Contains, nor EqualTo from Equals, in comparisons or switch cases.
            /// </summary>
            Like = Contains
        }
        [DataMember]
        public Operators Operator;
        /// <summary>
        /// Nothing records which value slot was filled, so a reader has to pick the slot from the
        /// field's type.
        /// </summary>
        [DataMember]
        public DateTime DateValue;
        [DataMember]
        public String StringValue;
        [DataMember]
        public Double NumberValue;
        [DataMember]
        public Guid GuidValue;
        [DataMember]
        public Int32 IntegerValue;
    }
}
