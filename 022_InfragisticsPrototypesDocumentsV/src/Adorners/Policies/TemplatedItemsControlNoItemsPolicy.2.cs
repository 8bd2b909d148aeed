/*
 * Tracks templated items controls that have no items and reports their controls as policy items,
 * hiding the whole set while a template is being edited. Model attach and detach events, and
 * changes to an items control's Children collection, reclassify the affected controls.
 * ClassifyItemsControl records each change of membership in _added or _removed. NotifyPolicyChange
 * then raises a single PolicyItemsChanged event with those changes and clears them. The handlers
 * are subscribed only between OnActivated and OnDeactivated.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
	using System.Collections.Generic;
	using System.Linq;
	using Infragistics.Designers.Layers;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Visitors;
	using Infragistics.Prototypes.Documents.Views.Services;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Services;
	using Model = Infragistics.Prototypes.Model;

	public class TemplatedItemsControlNoItemsPolicy : Infragistics.Designers.ItemPolicy
	{
		#region members

		/// <summary>
		/// Controls that entered _withoutItems since the last notification. NotifyPolicyChange
		/// empties it after reporting.
		/// </summary>
		private readonly HashSet<DataObject> _added;
		/// <summary>
		/// Controls that left _withoutItems since the last notification. It is emptied together
		/// with _added.
		/// </summary>
		private readonly HashSet<DataObject> _removed;
		/// <summary>
		/// Current set of controls whose items control has a Count of zero. It keeps updating
		/// during template editing, even though PolicyItems hides it then.
		/// </summary>
		private readonly HashSet<DataObject> _withoutItems;
		private readonly ViewDesignerServices _services;

		#endregion // members

		#region Constructor

		public TemplatedItemsControlNoItemsPolicy(ViewDesignerServices services)
		{
			_services = services;

			_withoutItems = new HashSet<DataObject>();
			_added = new HashSet<DataObject>();
			_removed = new HashSet<DataObject>();
		}

		#endregion // Constructor

		#region Base class overrides

		public override IEnumerable<Infragistics.Models.Data.DataObject> PolicyItems
		{
			get
			{
				// While a template is being edited, no control is offered to the policy's
				// consumers.
				if (_services.TemplateEditorServices.IsEditingTemplate)
					return Infragistics.Models.Data.DataObject.EmptyDataObjects;
				return _withoutItems;
			}
		}

		protected override void OnActivated()
		{
			base.OnActivated();

			// Three sources can change item counts or attachment, and all of them funnel into
			// ClassifyItemsControl.
			_services.ModelServices.ModelCollectionChanged += this.OnCollectionChanged;
			_services.ModelViewServices.ModelAddedToVisualTree += this.OnModelAttached;
			_services.ModelViewServices.ModelRemovedFromVisualTree += this.OnModelDetached;

			_services.TemplateEditorServices.EditStarted += this.OnTemplateEditStarted;
			_services.TemplateEditorServices.EditEnded += this.OnTemplateEditEnded;
		}

		protected override void OnDeactivated()
		{
			// Unsubscribes exactly the handlers added in OnActivated, so a deactivated policy
			// stops reacting to model and template events.
			_services.ModelServices.ModelCollectionChanged -= this.OnCollectionChanged;
			_services.ModelViewServices.ModelAddedToVisualTree -= this.OnModelAttached;
			_services.ModelViewServices.ModelRemovedFromVisualTree -= this.OnModelDetached;

			_services.TemplateEditorServices.EditStarted -= this.OnTemplateEditStarted;
			_services.TemplateEditorServices.EditEnded -= this.OnTemplateEditEnded;

			base.OnDeactivated();
		}

		#endregion // Base class overrides

		#region Event handling

		private void OnTemplateEditStarted(object sender, System.EventArgs e)
		{
			// Reports the whole set as removed, matching PolicyItems turning empty. When the set
			// is empty there is nothing to hide, so no event is raised.
			if (_withoutItems.Count > 0)
			{
				OnPolicyItemsChanged(new Infragistics.Designers.PolicyItemsChangedEventArgs(this, Infragistics.Models.Data.DataObject.EmptyDataObjects, _withoutItems.ToArray()));
			}
		}

		private void OnTemplateEditEnded(object sender, System.EventArgs e)
		{
			// Re-adds the full current set, including controls reclassified while editing, because
			// their individual changes were discarded by NotifyPolicyChange.
			if (_withoutItems.Count > 0)
			{
				OnPolicyItemsChanged(new Infragistics.Designers.PolicyItemsChangedEventArgs(this, _withoutItems.ToArray(), Infragistics.Models.Data.DataObject.EmptyDataObjects));
			}
		}

		private void OnModelDetached(object sender, RenderedViewEventArgs e)
		{
			// Reclassifies each ITemplatedItemsControl found in the event's object graph, and then
			// sends one combined notification for all of them.
			foreach (var itemsControl in DataVisitor.GetObjects(e.DataObject, p => p.IsCalculated).OfType<ITemplatedItemsControl>())
			{
				this.ClassifyItemsControl(itemsControl);
			}

			this.NotifyPolicyChange();
		}

		private void OnModelAttached(object sender, RenderedViewEventArgs e)
		{
			foreach (var itemsControl in DataVisitor.GetObjects(e.DataObject, p => p.IsCalculated).OfType<ITemplatedItemsControl>())
			{
				this.ClassifyItemsControl(itemsControl);
			}

			this.NotifyPolicyChange();
		}

		private void OnCollectionChanged(object sender, DataCollectionChangedEventArgs e)
		{
			// The sender is cast to IDataCollection so that its owner and identity can be compared
			// below.
			var dataCollection = (IDataCollection)sender;

			var itemsControl = dataCollection.OwnerObject as ITemplatedItemsControl;

			// if the collection is the list that holds the itemscontrol's items, update the policy to take new items into account
			if (itemsControl != null && dataCollection == itemsControl.Children)
			{
				// Changes to other collections owned by the control are ignored.
				this.ClassifyItemsControl(itemsControl);
				this.NotifyPolicyChange();
			}
		}

		private void NotifyPolicyChange()
		{
			// During template editing the pending changes are dropped, because PolicyItems is
			// empty then and EditEnded republishes the full set.
			if (_services.TemplateEditorServices.IsEditingTemplate)
			{
				_added.Clear();
				_removed.Clear();
				return;
			}
			// When nothing changed, no event is raised.
			if (_added.Count > 0 || _removed.Count > 0)
			{
				OnPolicyItemsChanged(new Infragistics.Designers.PolicyItemsChangedEventArgs(this, _added.ToArray(), _removed.ToArray()));
				_added.Clear();
				_removed.Clear();
			}
		}

		/// <summary>
		/// Uses the return values of HashSet Add and Remove so that only real transitions are
		/// recorded. For example, a control whose Count is 0 and which is not yet in the set goes
		/// into _added. A repeat with Count 0 records nothing. A later Count of 2 moves it into
		/// _removed. Membership is keyed by itemsControl.Control, not by the items control itself.
		/// </summary>
		private void ClassifyItemsControl(ITemplatedItemsControl itemsControl)
		{
			var control = itemsControl.Control;

			// add or remove from group, based on the count of children
			if (itemsControl.Count == 0)
			{
				if (_withoutItems.Add(control))
				{
					_added.Add(control);
				}
			}
			else if (_withoutItems.Remove(control))
			{
				_removed.Add(control);
			}
		}

		#endregion // Event handling
	}
}
