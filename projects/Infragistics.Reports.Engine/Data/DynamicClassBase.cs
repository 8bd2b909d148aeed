using System;
using System.Linq;
using System.Text;
using System.Reflection;

namespace Infragistics.Reports.Engine.Data
{
    /// <summary>
    /// A base class for a custom data types.
    /// </summary>
    public abstract class DynamicClassBase
    {
        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // Output looks like {Name: "Ann", Age: "3"}; a null value prints as an empty string
            // between the quotes.
            PropertyInfo[] propertyInfos = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            StringBuilder retVal = new StringBuilder();
            retVal.Append("{");
            for (int i = 0; i < propertyInfos.Length; i++)
            {
                if (i > 0)
                    retVal.Append(", ");
                retVal.Append(propertyInfos[i].Name);
                retVal.Append(": \"");
                retVal.Append(propertyInfos[i].GetValue(this, null));
                retVal.Append("\"");
            }
            retVal.Append("}");
            return retVal.ToString();
        }
    }
}
