/*
 * Wraps an operation for list display, exposing its text through Description. Between Bind and
 * Unbind, any property change on the operation is re-raised as changes to both Description and
 * Operation, so bound views re-read the text; each Bind needs a matching Unbind.
 */
using System.ComponentModel;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
	public class OperationItem : INotifyPropertyChanged
	{
		private readonly Operation _operation;

		public OperationItem( Operation operation )
		{
			this._operation = operation;
		}

		public Operation Operation
		{
			get { return this._operation; }
		}

		public string Description
		{
			get { return this._operation.ToString(); }
		}

        public void Bind()
		{
			this._operation.PropertyChanged += OnPropertyChanged;
		}

		public void Unbind()
		{
			this._operation.PropertyChanged -= OnPropertyChanged;
		}

		/// <summary>
		/// The changed property is ignored; both names are raised for every change.
		/// </summary>
		private void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			if ( this.PropertyChanged != null )
			{
				this.PropertyChanged( this, new PropertyChangedEventArgs( "Description" ) );
				this.PropertyChanged( this, new PropertyChangedEventArgs( "Operation" ) );
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
