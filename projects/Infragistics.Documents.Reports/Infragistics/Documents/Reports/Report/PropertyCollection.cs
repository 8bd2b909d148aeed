/*
 * A string-keyed bag of loosely typed values with typed get and set helpers. Every getter goes
 * through the object overload, which returns the stored value or the supplied default. Every
 * setter goes through the object SetValue, which inserts a new key or overwrites an existing one.
 */
using System;
using System.Collections.Generic;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report
{
   internal class PropertyCollection : Dictionary<String, Object>
   {
      public Object GetValue(String key, Object defaultValue)
      {
         // A null key is rejected with a named argument exception before the dictionary lookup.
         if (key == null)
            throw new ArgumentNullException("key");
         if (this.ContainsKey(key))
            return this[key];
         return defaultValue;
      }

      public String GetValue(String key, String defaultValue)
      {
         return (String)this.GetValue(key, (Object)defaultValue);
      }

      public int GetValue(String key, int defaultValue)
      {
         // Typed getters cast the stored object directly, so a value stored under a different
         // type, e.g. an int read through the float overload, throws an invalid cast instead of
         // converting.
         return (int)this.GetValue(key, (Object)defaultValue);
      }

      public float GetValue(String key, float defaultValue)
      {
         return (float)this.GetValue(key, (Object)defaultValue);
      }

      public bool GetValue(String key, bool defaultValue)
      {
         // Unlike the other getters, the bool overload uses Convert.ToBoolean, so stored strings
         // such as "true" or numbers are converted rather than cast.
         return Convert.ToBoolean(this.GetValue(key, (Object)defaultValue));
      }

      public Color GetValue(String key, Color defaultValue)
      {
         return (Color)this.GetValue(key, (Object)defaultValue);
      }

      public void SetValue(String key, Object value)
      {
         if (key == null)
            throw new ArgumentNullException("key");
         // An existing key is overwritten, so setting a key twice keeps only the last value.
         if (this.ContainsKey(key))
            this[key] = value;
         else
            this.Add(key, value);
      }

      public void SetValue(String key, String value)
      {
         this.SetValue(key, (Object)value);
      }

      public void SetValue(String key, int value)
      {
         this.SetValue(key, (Object)value);
      }

      public void SetValue(String key, float value)
      {
         this.SetValue(key, (Object)value);
      }

      public void SetValue(String key, bool value)
      {
         this.SetValue(key, (Object)value);
      }

      public void SetValue(String key, Color value)
      {
         this.SetValue(key, (Object)value);
      }
   }
}
