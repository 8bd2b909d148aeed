/*
 * Exposes the imported ModelManager through IModelServices: root model access, root add/remove and
 * type search pass straight through, and the manager's six change events are re-raised as events
 * of the same names. The collection and property events keep the manager's original sender, while
 * ModelDetached and ModelAttached are re-raised with this service as sender. All six manager
 * events are subscribed once, in the constructor, so handlers must attach to this service to
 * receive them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using Infragistics.Designers.Services;
using Infragistics.Models;
using Infragistics.Models.Data;
using Infragistics.Designers.Tools;

namespace Infragistics.Designers.Services
{
	/// <summary>
	/// Implements the <see cref="IModelServices" /> interface by wrapping a <see cref="ModelManager" />.
	/// </summary>
	[PartMetadata("Accessibility", "PrivateAsPublicPart")]
	[Export(typeof(IModelServices))]
	internal class ModelService : IModelServices
	{
		readonly ModelManager _modelManager;

		[ImportingConstructor]
		internal ModelService(ModelManager modelManager)
		{
			this._modelManager = modelManager;

			// Each manager event is hooked once to a matching forwarding handler.
			this._modelManager.ModelCollectionChanged += this.OnModelCollectionChanged;
			this._modelManager.ModelObjectCollectionChanged += this.OnModelObjectCollectionChanged;
			this._modelManager.ModelPropertyChanged += this.OnModelPropertyChanged;
			// The manager's ModelObjectPropertyChanged is handled by OnObjectModelPropertyChanged,
			// whose name puts the words in a different order.
			this._modelManager.ModelObjectPropertyChanged += this.OnObjectModelPropertyChanged;
			this._modelManager.ModelDetached += this.OnModelDetached;
			this._modelManager.ModelAttached += this.OnModelAttached;
		}

		#region IModelServices Members

		public event EventHandler<DataCollectionChangedEventArgs> ModelCollectionChanged;
		private void OnModelCollectionChanged(object sender, DataCollectionChangedEventArgs args)
		{
			if (this.ModelCollectionChanged != null)
			{
				// Passes the manager's sender through unchanged, as do the other collection and
				// property forwarders.
				this.ModelCollectionChanged(sender, args);
			}
		}

		public event EventHandler<DataCollectionChangedEventArgs> ModelObjectCollectionChanged;
		private void OnModelObjectCollectionChanged(object sender, DataCollectionChangedEventArgs args)
		{
			if (this.ModelObjectCollectionChanged != null)
			{
				this.ModelObjectCollectionChanged(sender, args);
			}
		}

		public event EventHandler<DataPropertyChangedEventArgs> ModelPropertyChanged;
		private void OnModelPropertyChanged(object sender, DataPropertyChangedEventArgs args)
		{
			if (this.ModelPropertyChanged != null)
			{
				this.ModelPropertyChanged(sender, args);
			}
		}

		public event EventHandler<DataPropertyChangedEventArgs> ModelObjectPropertyChanged;
		private void OnObjectModelPropertyChanged(object sender, DataPropertyChangedEventArgs args)
		{
			if (this.ModelObjectPropertyChanged != null)
			{
				this.ModelObjectPropertyChanged(sender, args);
			}
		}

		public event EventHandler<DataObjectDetachedEventArgs> ModelDetached;
		private void OnModelDetached(object sender, DataObjectDetachedEventArgs args)
		{
			if (this.ModelDetached != null)
			{
				// Unlike the collection and property events, the sender becomes this service
				// rather than the manager's sender.
				this.ModelDetached(this, args);
			}
		}

		public event EventHandler<DataObjectAttachedEventArgs> ModelAttached;
		private void OnModelAttached(object sender, DataObjectAttachedEventArgs args)
		{
			if (this.ModelAttached != null)
			{
				// Also substitutes this service as sender, matching ModelDetached.
				this.ModelAttached(this, args);
			}
		}

		public IList<DataObject> RootModels
		{
			// Returns the list obtained from the manager.
			get { return this._modelManager.RootModels; }
		}

		public void AddAsModelRoot(DataObject item)
		{
			this._modelManager.AddAsModelRoot(item);
		}

		public void RemoveModelRoot(DataObject item)
		{
			this._modelManager.RemoveModelRoot(item);
		}

		public IEnumerable<T> FindAllItemsOfType<T>() where T : DataObject
		{
			return this._modelManager.FindAllItemsOfType<T>();
		}

		#endregion // IModelServices Members
	}
}
