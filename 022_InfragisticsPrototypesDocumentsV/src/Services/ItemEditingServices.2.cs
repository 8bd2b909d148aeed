/*
 * Tracks the sub-selected item and its parent container by listening to SubSelectionChanged once
 * Register has been called; before that, both fields stay null. SelectedIndex is computed on every
 * read as the item's position in the parent's Children.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	public class ItemEditingServices
	{
		#region Fields
		private readonly ViewDesignerServices _services;
		private IContainer _parent;
		private IItem _selectedItem;
		#endregion

		#region Constructor
		public ItemEditingServices(ViewDesignerServices services)
		{
			_services = services;
		}
		#endregion

		#region Properties
		public IContainer SelectionItemsControl
		{
			get { return _parent; }
		}

		public int SelectedIndex
		{
			get
			{
				if (_parent == null || _selectedItem == null)
				{
					return -1;
				}
				// IndexOf also returns -1 if the item is no longer among the parent's children.
				return ((System.Collections.IList)_parent.Children).IndexOf(_selectedItem);
			}
		}
		#endregion

		#region Methods
		public void Register()
		{
			_services.SelectionServices.SubSelectionChanged += OnSubSelectionChanged;
		}
		#endregion

		#region Event Handlers
		private void OnSubSelectionChanged(object sender, SubSelectionChangedEventArgs e)
		{
			// A sub-selection that is not an IItem clears both fields, so SelectedIndex then reads
			// -1.
			_selectedItem = e.NewSubSelection as IItem;
			if (_selectedItem != null)
			{
				_parent = _selectedItem.ParentContainer;
			}
			else
			{
				_parent = null;
			}
		}
		#endregion
	}
}
