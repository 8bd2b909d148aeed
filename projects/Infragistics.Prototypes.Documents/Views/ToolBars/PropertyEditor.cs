/*
 * Shows and edits the properties of the model objects behind the nodes in DisplayOnElements. A
 * change of that collection is reduced to added and removed nodes, and any real difference queues
 * one rebuild on the dispatcher. The rebuild detaches from the previously watched objects, unwraps
 * each node to its content object, watches it for changes and loads either one object or many.
 * Each edit runs inside one undo transaction opened on begin-edit and committed or rejected on
 * end-edit. Editor controls come from a factory taken lazily from DesignerServices and dropped
 * whenever DesignerServices changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public partial class PropertyEditor : DataPropertyEditor
    {
		/// <summary>
		/// A change drops the cached factory and takes MetadataService from the factory of the new
		/// services.
		/// </summary>
		public static readonly DependencyProperty DesignerServicesProperty = DependencyProperty.Register(
			"DesignerServices", typeof( ViewDesignerServices ), typeof( PropertyEditor ),
			new PropertyMetadata( null, OnDesignerServicesPropertyChanged ) );

		public static readonly DependencyProperty DisplayOnElementsProperty = DependencyProperty.Register(
			"DisplayOnElements", typeof( ICollection<DataObjectTreeNode> ), typeof( PropertyEditor ),
			new PropertyMetadata( OnDisplayOnElementsPropertyChanged ) );

		/// <summary>
		/// Objects whose PropertyChanged is hooked; a set, so two nodes with the same content hook
		/// it once.
		/// </summary>
		private readonly HashSet<DataObject> _subscribedElements;
		private DependenciesFactory _factory;
		private IDataTransaction _currentTransaction;
		private IEditableProperty _currentEditingProperty;
		/// <summary>
		/// True from QueueUpdatePropertyEditor until the dispatched UpdatePropertyEditor starts.
		/// </summary>
		private bool _updateQueued;

		#region Constructors

		public PropertyEditor()
		{
			this.EditorBeginEdit += OnEditorBeginEdit;
			this.EditorEndEdit += OnEditorEndEdit;
			this._subscribedElements = new HashSet<DataObject>();
		}
		#endregion
		#region Properties

		public ICollection<DataObjectTreeNode> DisplayOnElements
		{
			get { return ( ICollection<DataObjectTreeNode> )GetValue( PropertyEditor.DisplayOnElementsProperty ); }
			set { this.SetValue( PropertyEditor.DisplayOnElementsProperty, value ); }
		}

		public ViewDesignerServices DesignerServices
		{
			get { return ( ViewDesignerServices )this.GetValue( PropertyEditor.DesignerServicesProperty ); }
			set { this.SetValue( PropertyEditor.DesignerServicesProperty, value ); }
		}

		private DependenciesFactory Factory
		{
			get
			{
				// Cached only once services exist and are not disposed; until then it returns null
				// and tries again on the next read.
				if (this._factory == null &&
					this.DesignerServices != null && !this.DesignerServices.IsDisposed)
				{
					this._factory = this.DesignerServices.ContainerServices.GetExportedValue<DependenciesFactory>();
				}
				return this._factory;
			}
		}

		#endregion
		#region Data Binding

		/// <summary>
		/// Completes the current edit commit transaction.
		/// </summary>
		public void CommitCurrentTransaction()
		{
		  if (this._currentTransaction != null)
		  {
		      this._currentTransaction.CommitChanges();
		  }
			// Cleared even without a transaction, so the next begin-edit does not throw.
			this._currentTransaction = null;
			this._currentEditingProperty = null;
		}

		/// <summary>
		/// Aborts the current edit transaction.
		/// </summary>
		public void RejectCurrentTransaction()
		{
		  if (this._currentTransaction != null)
		  {
		      this._currentTransaction.RejectChanges();
		  }
			this._currentTransaction = null;
			this._currentEditingProperty = null;
		}

		protected override PropertyEditorControl CreateEditorInstance(Type editorType)
		{
		  // Without a factory the editor is built by its parameterless constructor.
		  if (this.Factory == null)
		  {
		    return (PropertyEditorControl)Activator.CreateInstance(editorType);
		  }
			return (PropertyEditorControl)this.Factory.CreateNew(editorType);
		}

        protected void UpdatePropertyEditor()
		{
			// Reset first, so changes made during this update can queue another one.
			this._updateQueued = false;

      // Handlers are detached before the services check, so disposed services leave no object
      // hooked.
      foreach (DataObject subscribedElement in this._subscribedElements)
      {
          subscribedElement.PropertyChanged -= ModelPropertyChanged;
      }
			this._subscribedElements.Clear();

		  if (this.DesignerServices == null ||
		      this.DesignerServices.IsDisposed ||
		      this.Factory != null && this.Factory.IsDisposed)
		  {
		      return;
		  }

      // A null DisplayOnElements is treated as an empty selection.
      foreach (DataObjectTreeNode content in this.DisplayOnElements ?? new DataObjectTreeNode[0])
      {
          var dataObject = this.GetContent(content);
          if (dataObject != null)
          {
              dataObject.PropertyChanged += ModelPropertyChanged;
              this._subscribedElements.Add(dataObject);
          }
      }

      // The label counts nodes, not distinct objects: three nodes resolving to two objects read "3
      // Controls Selected".
      if (this._subscribedElements.Count > 1)
      {
          this.LoadObjects(this._subscribedElements, true);
          this.SelectedObjectName = this.DisplayOnElements.Count + " Controls Selected";
      }
      else if(this._subscribedElements.Count == 1)
      {
          DataObject dataObject = this._subscribedElements.Single();
          this.LoadObject(dataObject);
          // One object shows its runtime type name.
          this.SelectedObjectName = dataObject.GetType().Name;
      }
      else
      {
          this.Reset();
      }

      this.UpdateVisibility();
    }

		private static void OnDesignerServicesPropertyChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
		{
			var propertyEditor = (PropertyEditor)sender;
			propertyEditor._factory = null;
			propertyEditor.UpdateVisibility();
			if ( propertyEditor.DesignerServices != null )
			{
				propertyEditor.MetadataService = (MetadataService)propertyEditor.Factory.Get<IMetadataService>();
			}
		}

		private static void OnDisplayOnElementsPropertyChanged( DependencyObject sender, DependencyPropertyChangedEventArgs e )
		{
			( ( PropertyEditor )sender ).ElementsUpdated(
				( ICollection<DataObjectTreeNode> )e.OldValue, ( ICollection<DataObjectTreeNode> )e.NewValue );
		}

		private void ElementsUpdated( ICollection<DataObjectTreeNode> oldValue, ICollection<DataObjectTreeNode> newValue )
		{
			// Nodes present in both sets are removed from both. Old {A,B} and new {B,C} leave {A}
			// and {C}, so an update is queued; the same nodes in another order leave two empty
			// sets and nothing is queued.
			HashSet<DataObjectTreeNode> oldNodes = oldValue == null ? new HashSet<DataObjectTreeNode>() : new HashSet<DataObjectTreeNode>( oldValue );
			HashSet<DataObjectTreeNode> newNodes = newValue == null ? new HashSet<DataObjectTreeNode>() : new HashSet<DataObjectTreeNode>( newValue );

			if ( oldValue != null )
			{
				foreach ( DataObjectTreeNode content in oldValue )
				{
					if ( newNodes.Remove( content ) )
					{
						oldNodes.Remove( content );
					}
				}
			}

			if ( oldNodes.Count > 0 || newNodes.Count > 0 )
			{
				this.QueueUpdatePropertyEditor();
			}
		}

		internal void QueueUpdatePropertyEditor()
		{
			if ( !this._updateQueued )
			{
				this._updateQueued = true;
				// Deferring collapses several changes in one dispatcher turn into a single
				// rebuild.
				this.Dispatcher.BeginInvoke( this.UpdatePropertyEditor );
			}
		}

    private DataObject GetContent( DataObjectTreeNode content )
    {
        // A content item is unwrapped to the object it holds; any other node edits its model
        // directly.
        var contentItem = content.Model as IContentItem;
        if (contentItem != null)
        {
            return contentItem.Content;
        }
        return content.Model;
    }

    private void ModelPropertyChanged( object sender, DataPropertyChangedEventArgs e )
    {
        // Values are reloaded when no edit is open, or when the property being edited updates
        // several properties and this change is to a different one; the edited property itself is
        // not reloaded under the user mid-edit. Dependent editors are updated on every change.
        if (this._currentTransaction == null ||
            this._currentEditingProperty.UpdatesMultipleProperties == true &&
            this._currentEditingProperty.Name != e.Property.Name)
        {
            this.UpdateProperty( e.Property.Name, false );
        }

        this.UpdateDependentEditors( e.Property.Name, this._currentEditingProperty );
    }

	private void UpdateVisibility()
	{
	  // The whole editor collapses when none of its items is visible.
	  this.Visibility = Items.Any( item => item.Visibility == Visibility.Visible) ? Visibility.Visible : Visibility.Collapsed;
	}
		#endregion
		#region Editor Control Events

	private void OnEditorBeginEdit( object sender, Infragistics.Models.PropertyEditor.EditingEventArgs e )
	{
		// Only one transaction may be open; a second begin-edit before end-edit throws.
		if ( this._currentTransaction != null )
    {
        throw new InvalidOperationException();
    }
	  this._currentTransaction = this.DesignerServices.UndoRedoServices.BeginTransaction(SR.TransactionEditProperty(e.Property.Name));
	  this._currentEditingProperty = e.Property;
	}

	private void OnEditorEndEdit( object sender, Infragistics.Models.PropertyEditor.EditingEventArgs e )
	{
	  // An edit that changed nothing rolls back its transaction instead of committing it.
	  if (e.EmptyEdit)
	  {
	      this.RejectCurrentTransaction();
	  }
	  else
	  {
	      this.CommitCurrentTransaction();
	  }

		// Focus returns to the design surface unless the editor asks to keep it.
		if ( !e.Editor.ShouldKeepFocus )
		{
			this.DesignerServices.Surface.FocusDesignSurface();
		}
	}
		#endregion
	}
}
