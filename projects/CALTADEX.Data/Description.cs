/*
 * Class-level attribute holding one Name string, allowed once per class.
 */
using System;
using System.Windows;

namespace CALTADEX.Data
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class Description: Attribute
    {
        public Description(string Name)
        {
            this.Name = Name;
        }
        public string Name;
    }
}
