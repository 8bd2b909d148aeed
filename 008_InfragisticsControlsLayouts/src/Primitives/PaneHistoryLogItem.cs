using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infragistics.Controls.Layouts.Primitives
{
	/// <summary>
	/// Represents an item of history for a docked <see cref="ContainerPane"/>
	/// </summary>
	public class PaneHistoryLogItem
	{
		#region Member Variables

		/// <summary>
		/// Weak references, so the history does not keep removed containers or panes alive.
		/// </summary>
		private System.WeakReference					_lastContainer = null;
		private List<WeakReferencePane>					_children = null;
		private ReadOnlyCollection<WeakReferencePane>	_readOnlyChildren = null;

		#endregion //Member Variables

		#region Constructor

		internal PaneHistoryLogItem( )
		{
			this._children = new List<WeakReferencePane>( );
		}

		#endregion //Constructor	
    
		#region Properties

		#region Public Properties

		#region DockedIndex

		/// <summary>
		/// Gets or sets the last index, within the <see cref="OwnerPane"/>, the associated pane was docked at.
		/// </summary>
		public int DockedIndex
		{
			get;
			set;
		}

		#endregion //DockedIndex	
    
		#region IsPinned

		/// <summary>
		/// Gets or sets whether the pane is pinned or not.
		/// </summary>
		public bool IsPinned
		{
			get;
			set;
		}

		#endregion //IsPinned

		#region OwnerPane

		/// <summary>
		/// Gets or sets the <see cref="Infragistics.Controls.Layouts.Primitives.ContainerPane"/> that last contained the <see cref="Infragistics.Controls.Layouts.Primitives.PaneBase"/>.
		/// </summary>
		public ContainerPane OwnerPane
		{
			get
			{
				// Returns null when never set or when the container has been collected.
				if ( null != this._lastContainer && this._lastContainer.IsAlive )
					return (ContainerPane)this._lastContainer.Target;

				return null;
			}
			set
			{
				// Setting null stores a weak reference to null, and the getter then returns null.
				this._lastContainer = new System.WeakReference( value );
			}
		}

		#endregion //OwnerPane

		#region ChildPanes

		/// <summary>
		/// Gets the read-only member around the internal <see cref="Infragistics.Controls.Layouts.Primitives.WeakReferencePane"/> organization.
		/// </summary>
		public ReadOnlyCollection<WeakReferencePane> ChildPanes
		{
			get
			{
				if ( null == this._readOnlyChildren )
				{
					// Created once as a live view over _children, so later Add and Clear calls
					// show through it.
					this._readOnlyChildren = new ReadOnlyCollection<WeakReferencePane>( this._children );
				}

				return this._readOnlyChildren;
			}
		}

		#endregion //ChildPanes

		#endregion //Public Properties    
    
		#endregion //Properties

		#region Methods

		#region Public

		#region AddChildPanes

		/// <summary>
		/// Adds the child panes.
		/// </summary>
		/// <param name="panes">The panes.</param>
		public void AddChildPanes( IList<PaneBase> panes )
		{
			// This replaces the recorded panes instead of appending. An empty list leaves the
			// history empty.
			if ( null != this._children )
			{
				this._children.Clear( );
			}

			foreach ( PaneBase pane in panes )
			{
				this._children.Add( new WeakReferencePane( pane ) );
			}
		}

		#endregion //AddChildPanes	
    
		#region AddChildPane

		/// <summary>
		/// Adds the child pane.
		/// </summary>
		/// <param name="pane">The pane.</param>
		public void AddChildPane( PaneBase pane )
		{
			if ( null != this._children )
			{
				this._children.Add( new WeakReferencePane( pane ) );
			}
		}


		#endregion //AddChildPane    
    
		#endregion //Public

		#endregion //Methods
	}
}
