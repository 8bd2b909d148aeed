namespace Infragistics.Models.Data
{
    using System;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Models.Data.Bindings;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]    public class DataEventCommandProperty : DataProperty
    {

        #region Data Type

        /// <summary>
        /// Data type for <see cref="DataEventCommandProperty" /> model.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Models.Data", /*Namespace*/
            "DataEventCommandProperty", /*Name*/
            DataTypeKind.CompositeType, /*Kind*/
            typeof(DataEventCommandProperty), /*Type*/
            typeof(DataProperty), /*BaseType*/
            null, /*Subclasses*/
            t => new DataEventCommandProperty(), /* Create instance method */
            null, /*Load type members method*/ 
            new DataEventCommandPropertySerializer() /*ValueSerializer*/);

        private readonly DataEvent _evnt;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataEventCommandProperty"/> class.
        /// </summary>
        public DataEventCommandProperty()
        {
        }

        private DataEventCommandProperty(DataEvent evnt)
            : base(evnt.OwnerDataType, 
            evnt.Name,
            typeof(IDataEventCommand),
            DataCollection<IDataEventCommand>.DataTypeInstance,
            null, 
            DataPropertyFlags.EventCommand)
        {
            DataContract.NotNull(evnt, "evnt");
            _evnt = evnt;
        }

        /// <summary>
        /// Gets the data type of <see cref="DataEventCommandProperty" />.
        /// </summary>
        /// <returns></returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion

        #region Properties
        /// <summary>
        /// The data event this property belongs to.
        /// </summary>
        public DataEvent Event
        {
            get
            {
                return _evnt;
            }
        }
        #endregion
        #region Constant Members
        #endregion
        #region Methods

        #region Factory methods
        /// <summary>
        /// Creates a new instance of event command property for the specified event.
        /// </summary>
        /// <param name="evnt">The event to create a new instance of event command property for.</param>
        /// <returns>The new instance of <see cref="DataEventCommandProperty" /> class.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="evnt" /> is null.</exception>
        public static DataEventCommandProperty Create(DataEvent evnt)
        {
            return new DataEventCommandProperty(evnt);
        }
        #endregion
        #endregion
    }
}
