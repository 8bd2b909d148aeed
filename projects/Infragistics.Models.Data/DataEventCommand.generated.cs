namespace Infragistics.Models.Data
{
    using System;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Models.Data.Bindings;
    using System.ComponentModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]    public abstract class DataEventCommand : DataObject, IDataEventCommand
    {
        /// <summary>
        /// Invokes the command for the dataevent.
        /// </summary>
        /// <param name="dataEvent">The dataevent to invoke the command for.</param>
        /// <param name="source">The source.</param>
        /// <param name="args">The args.</param>
        /// <returns>Whether the invocation succeeded.</returns>
        public abstract bool Invoke(DataEvent dataEvent, DataObject source, object args);

        /// <summary>
        /// Initializes a new instance of the <see cref="DataEventCommand"/> class.
        /// </summary>
        public DataEventCommand()
        {
        }

        #region Data Type

        /// <summary>
        /// Data type for <see cref="DataEventCommand" /> model.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Models.Data", /*Namespace*/
            "DataEventCommand", /*Name*/
            DataTypeKind.CompositeType, /*Kind*/
            typeof(DataEventCommand), /*Type*/
            typeof(DataObject), /*BaseType*/
            null, /*Subclasses*/
            DataObjectImpl.ThrowCreateInstanceNotSupported, /* Create instance method */
            null, /*Load type members method*/ 
            null /*ValueSerializer*/);

        /// <summary>
        /// Gets the data type of <see cref="DataEventCommand" />.
        /// </summary>
        /// <returns></returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion
    }
}
