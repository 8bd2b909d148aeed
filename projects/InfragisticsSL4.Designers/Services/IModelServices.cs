using System;
using System.Collections.Generic;
using Infragistics.Models.Data;

namespace Infragistics.Designers.Services
{
    /// <summary>
    /// The service providing access to the models of the current document.
    /// </summary>
    public interface IModelServices
    {
        /// <summary>
        /// Occurs when a new model has been attached.
        /// </summary>
        event EventHandler<DataObjectAttachedEventArgs> ModelAttached;

        /// <summary>
        /// Occurs when a given model has been detached.
        /// </summary>
        event EventHandler<DataObjectDetachedEventArgs> ModelDetached;

        /// <summary>
        /// Occurs when a collection in the given model has been changed.
        /// </summary>
        event EventHandler<DataCollectionChangedEventArgs> ModelCollectionChanged;

        /// <summary>
        /// Occurs when a collection in the given model or any of its children has been changed.
        /// </summary>
        event EventHandler<DataCollectionChangedEventArgs> ModelObjectCollectionChanged;

        /// <summary>
        /// Occurs when a property of the given model has been changed.
        /// </summary>
        event EventHandler<DataPropertyChangedEventArgs> ModelPropertyChanged;

        /// <summary>
        /// Occurs when a property of the given model or any of its descendants has been changed.
        /// </summary>
        event EventHandler<DataPropertyChangedEventArgs> ModelObjectPropertyChanged;

        /// <summary>
        /// Gets the root models of the document.
        /// </summary>
        IList<DataObject> RootModels { get; }

        /// <summary>
        /// Adds the specified model to the document's root model collection.
        /// </summary>
        /// <param name="item">The model to be added to the document.</param>
        void AddAsModelRoot(DataObject item);

        /// <summary>
        /// Removes the specified model from the document's root model collection.
        /// </summary>
        /// <param name="item">The model to be removed from the document.</param>
        void RemoveModelRoot(DataObject item);

        /// <summary>
        /// Gets the enumerator of all models within the document that are of the specified type.
        /// </summary>
        /// <typeparam name="T">The type to search for.</typeparam>
        /// <returns>The enumerator of all models that are of specified type.</returns>
        IEnumerable<T> FindAllItemsOfType<T>() where T : DataObject;
    }
}
