using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
	/// <summary>
	/// Policy that exposes all elements that the user is currently hovering over that are clickable.
	/// </summary>
	public class MouseOverClickablePolicy : ItemPolicy
	{
		private readonly ViewDesignerServices _viewDesignerServices;
        private DataObject[] _hoveredItems;

		/// <summary>
		/// Creates a new <see cref="MouseOverClickablePolicy"/>.
		/// </summary>
		/// <param name="toolboxServices">The ToolboxServices from which mouse move events will be recieved.</param>
		/// <param name="viewDesignerServices">The ViewDesignerServices from which the mouse's position will be resolved to a modelitem.</param>
		public MouseOverClickablePolicy( ToolboxServices toolboxServices, ViewDesignerServices viewDesignerServices )
		{
			this._viewDesignerServices = viewDesignerServices;
			// A canceled drag shares the drop handler, so canceling also clears the hovered items.
			toolboxServices.DragItem += this.ToolboxServicesDragItem;
			toolboxServices.DropItem += this.ToolboxServicesDropItem;
			toolboxServices.DragCanceled += this.ToolboxServicesDropItem;
            
            // All policies must have at least one item, so go with the empty data objects.
            this._hoveredItems = DataObject.EmptyDataObjects;
		}

		/// <summary>
		/// Maps the hovered items to the result of the policy.
		/// </summary>
		public override IEnumerable<DataObject> PolicyItems
		{
			get { return this._hoveredItems; }
		}

		/// <summary>
		/// Returns if the policy has any hovered items.
		/// </summary>
		public bool HasHoveredItems
		{
            // This is a reference comparison with the shared empty array, so clearing must assign
            // that same instance; a newly created empty array would still report hovered items.
            get { return this._hoveredItems != DataObject.EmptyDataObjects; }
		}

		// The user is currently dragging a tool from the toolbox along the design surface.
		private void ToolboxServicesDragItem( object sender, PositionEventArgs e )
		{
			Point position = e.MouseEventArgs.GetPosition( Application.Current.RootVisual );
            DataObject modelItem = this._viewDesignerServices.ModelViewServices.GetTopmostModelAt(position);
			if ( modelItem != null )
			{
				this.SetHoveredItem( modelItem );
			}
			else
				this.ClearItems();
		}

		// The current dragging operation has concluded.
		private void ToolboxServicesDropItem( object sender, PositionEventArgs e )
		{
			this.ClearItems();
		}

		// Makes the given model item hovered if it is clickable.
		private void SetHoveredItem( DataObject modelItem )
		{
            // An item counts as clickable only if its data type declares a DataEvent named exactly
            // "Click". A topmost item that is not clickable clears the hover instead of falling
            // through to items beneath it.
            bool isClickable = modelItem.GetDataType().Members.OfType<DataEvent>().Any(ev => ev.Name == "Click");
		    if (isClickable) 
            {
                // The change is raised only when the hovered item actually differs, so repeated
                // drag moves over the same item raise no events.
                if (!this.HasHoveredItems || this._hoveredItems[0] != modelItem)
                {
                    var oldItems = this._hoveredItems;
                    this._hoveredItems = new[] { modelItem };

                    this.OnPolicyItemsChanged( new PolicyItemsChangedEventArgs( this, this._hoveredItems, oldItems ) );
                }
			}
			else
				this.ClearItems();
		}

		// Clears the hovered items immediately.
		private void ClearItems()
		{
			// Nothing is raised when the policy already holds no items.
			if ( this.HasHoveredItems )
			{
                var oldItems = this._hoveredItems;
                this._hoveredItems = DataObject.EmptyDataObjects;

                this.OnPolicyItemsChanged( new PolicyItemsChangedEventArgs( this, this._hoveredItems, oldItems ) );
			}
		}
	}
}
