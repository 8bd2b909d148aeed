using System;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data 
{
    /// <summary>
    /// Provides an implementation of the <see cref="DataSerializer"/> for DataTypes.
    /// </summary>    
    /// <seealso cref="DataTypeCatalog"/>
    [CLSCompliant(false)]
    public class DataTypeSerializer : DataSerializer
    {
        #region Methods

        #region ObjectFromString

        /// <summary>
        /// Loads a CLR object from a string representation.
        /// </summary>
        /// <param name="type">The type of object to load.</param>
        /// <param name="value">The string representation of the object</param>
        /// <returns>The CLR object (casting returns a <see cref="DataType"/> object).</returns>
        public override object ObjectFromString(DataType type, string value)
        {
            // The type argument is ignored. The text is the assembly-qualified name written by
            // ObjectToString, looked up in the catalog.
            return DataTypeCatalog.GetDataType(value, true);
        }

        #endregion // ObjectFromString

        #region ObjectToString

        /// <summary>
        /// Returns the string representation for a CLR object.
        /// </summary>
        /// <param name="type">The saved type of the object.</param>
        /// <param name="obj">The DataType object to save.</param>
        /// <returns>A string version of the object.</returns>
        public override string ObjectToString(DataType type, object obj)
        {
            // obj must be a DataType. Any other type fails the cast, and null fails on the member
            // access.
            return ((DataType)obj).AssemblyQualifiedName;
        }

        #endregion // ObjectToString

        #endregion // Methods
    }
}
