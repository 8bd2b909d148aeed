using System.ComponentModel;
using System.Windows.Markup;

namespace Infragistics.Olap
{
	/// <summary>
	/// Specifies that whether the ExcelGridView rows, columns, filters, and measures collections are editable. 
	/// </summary>
	/// <remarks>
	/// Note: changing <see cref="IsEditable" /> value effects user input only and not programmatical updating (i.e. adding, removing of listeners).
	/// </remarks>
	public class AreaFieldSettings : INotifyPropertyChanged
	{
		#region Private Fields
		private bool _allowRowsEditing;
		private bool _allowColumnsEditing;
		private bool _allowFiltersEditing;
		private bool _allowMeasuresEditing;

		private IOlapViewModel _olapViewModel;
		#endregion  // Private Fields
		#region Constructor

		/// <summary>
		/// Initializes new instance of <see cref="AreaFieldSettings" /> class.
		/// </summary>
		public AreaFieldSettings()
		{
			// These run before any view model is attached, so only the fields are set; they are
			// pushed to the areas when OlapViewModel is assigned.
			this.AllowRowsEditing = true;
			this.AllowColumnsEditing = true;
			this.AllowFiltersEditing = true;
			this.AllowMeasuresEditing = true;
		}

		#endregion  // Constructor

		#region Public Properties

		/// <summary>
		/// Gets or sets a value indicating whether the ExcelGridView rows collection is editable.
		/// </summary>
		/// <remarks>
		/// Note: changing <see cref="IsEditable" /> value effects user input only and not programmatical updating (i.e. adding, removing of listeners).
		/// </remarks>
		/// <value>
		///    <c>true</c> if rows collection is editable; otherwise, <c>false</c>.
		/// </value>
		public bool AllowRowsEditing
		{
			get { return _allowRowsEditing; }
			set
			{
				if (_allowRowsEditing != value)
				{
					_allowRowsEditing = value;

					if (this.OlapViewModel != null)
					{
						// Only user editing of the area is changed; code can still add or remove
						// items.
						this.OlapViewModel.Rows.IsEditable = this._allowRowsEditing;
					}
					this.OnPropertyChanged("AllowRowsEditing");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the ExcelGridView columns collection is editable.
		/// </summary>
		/// <remarks>
		/// Note: changing <see cref="IsEditable" /> value effects user input only and not programmatical updating (i.e. adding, removing of listeners).
		/// </remarks>
		/// <value>
		///    <c>true</c> if columns collection is editable; otherwise, <c>false</c>.
		/// </value>
		public bool AllowColumnsEditing
		{
			get { return _allowColumnsEditing; }
			set
			{
				if (_allowColumnsEditing != value)
				{
					_allowColumnsEditing = value;
					
					if (this.OlapViewModel != null)
					{
						this.OlapViewModel.Columns.IsEditable = this._allowColumnsEditing;
					}
					this.OnPropertyChanged("AllowColumnsEditing");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the ExcelGridView filters collection is editable.
		/// </summary>
		/// <remarks>
		/// Note: changing <see cref="IsEditable" /> value effects user input only and not programmatical updating (i.e. adding, removing of listeners).
		/// </remarks>
		/// <value>
		///    <c>true</c> if filters collection is editable; otherwise, <c>false</c>.
		/// </value>
		public bool AllowFiltersEditing
		{
			get { return _allowFiltersEditing; }
			set
			{
				if (_allowFiltersEditing != value)
				{
					_allowFiltersEditing = value;

					if (this.OlapViewModel != null)
					{
						this.OlapViewModel.Filters.IsEditable = this._allowFiltersEditing;
					}
					this.OnPropertyChanged("AllowFiltersEditing");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the ExcelGridView measures collection is editable.
		/// </summary>
		/// <remarks>
		/// Note: changing <see cref="IsEditable" /> value effects user input only and not programmatical updating (i.e. adding, removing of listeners).
		/// </remarks>
		/// <value>
		///    <c>true</c> if measures collection is editable; otherwise, <c>false</c>.
		/// </value>
		public bool AllowMeasuresEditing
		{
			get { return _allowMeasuresEditing; }
			set
			{
				if (_allowMeasuresEditing != value)
				{
					_allowMeasuresEditing = value;

					if (this.OlapViewModel != null)
					{
						this.OlapViewModel.Measures.IsEditable = this._allowMeasuresEditing;
					}
					this.OnPropertyChanged("AllowMeasuresEditing");
				}
			}
		}

		#endregion // Public Properties

		#region Internal Properties
		/// <summary>
		/// Gets or sets view model, associated with these settings.
		/// </summary>
		/// <value>
		/// The view model.
		/// Null if these settings are not associated with any.
		/// </value>
		protected internal IOlapViewModel OlapViewModel
		{
			get
			{
				return _olapViewModel;
			}
			set
			{
				if (_olapViewModel != value)
				{
					_olapViewModel = value;

					// Assigning a view model copies all four current flags onto its areas; a null
					// assignment leaves the old areas as they were.
					if (_olapViewModel != null)
					{
						this._olapViewModel.Rows.IsEditable = this._allowRowsEditing;
						this._olapViewModel.Columns.IsEditable = this._allowColumnsEditing;
						this._olapViewModel.Filters.IsEditable = this._allowFiltersEditing;
						this._olapViewModel.Measures.IsEditable = this._allowMeasuresEditing;
					}
				}
			}
		}
		#endregion // Internal Properties

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Occurs when a property value changes
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		/// <param name="propertyName">Name of the changed property</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
	}
}
