namespace Infragistics.Prototypes.Documents.Views.NavigationFlow.GraphSharp
{
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Windows;
	using Infragistics.Prototypes.Documents.Views.ToolBars.States;

	using QuikGraph;

	/// <summary>
	/// A strongly-typed edge that connects between <see cref="PocVertex"/>.
	/// </summary>
	[DebuggerDisplay("{Source.ID} -> {Target.ID}")]
	public class PocEdge : Edge<PocVertex>, INotifyPropertyChanged
	{
		#region Fields

		/// <summary>
		/// The connector this graph edge was built from. It is set once at construction and cannot
		/// change afterwards.
		/// </summary>
		private readonly Connector _realConnector;

		private string _id;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructs a new <see cref="PocEdge"/> instance.
		/// </summary>
		/// <param name="id">Edge ID.</param>
		/// <param name="source">Edge source vertex.</param>
		/// <param name="target">Edge target vertex.</param>
		public PocEdge( string id, PocVertex source, PocVertex target, Connector realConnector )
			: base( source, target )
		{
			this._realConnector = realConnector;
			// The setter raises PropertyChanged, but no handler can be subscribed yet inside the
			// constructor, so this raises nothing.
			this.Id = id;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Edge unique identification.
		/// </summary>
		public string Id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
				this.NotifyPropertyChanged( "ID" );
			}
		}

		public Connector RealConnector
		{
			get
			{
				return this._realConnector;
			}
		}

		#endregion

		#region Events

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Does nothing when no handler is subscribed.
		/// </summary>
		private void NotifyPropertyChanged( string info )
		{
			if ( this.PropertyChanged != null )
			{
				this.PropertyChanged( this, new PropertyChangedEventArgs( info ) );
			}
		}

		#endregion
	}
}
