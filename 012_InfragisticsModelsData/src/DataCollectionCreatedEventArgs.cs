using System;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// Event arguments for the DataCollectionCreatedEvent.
	/// </summary>    
    public class DataCollectionCreatedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DataCollectionCreatedEventArgs(DataProperty property, IDataCollection collection)
        {   
            // Set only here. The private setters keep both values fixed for the life of the event
            // arguments.
            Property = property;
            Collection= collection;
        }
		
		/// <summary>
        /// Gets the collection relative to the performed operation.
        /// </summary>
        public IDataCollection Collection { get; private set; }

        /// <summary>
        /// Gets the dataproperty of the collection.
        /// </summary>
        public DataProperty Property { get; private set; }
    }
}
