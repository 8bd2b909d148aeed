namespace Infragistics.Prototypes.Documents.Views.NavigationFlow.GraphSharp
{
	using System.Diagnostics;
	using Infragistics.Prototypes.Model.Files;

	/// <summary>
	/// A simple data structure that represents a vertex in a graph.
	/// </summary>
	[DebuggerDisplay( "{ID}" )]
	public class PocVertex
	{
		#region Fields

		/// <summary>
		/// The screen whose position the layout and animation move. It is fixed for the vertex's
		/// lifetime.
		/// </summary>
		private readonly ScreenViewModel _screen;

		private readonly Model.Files.File _id;
		#endregion

		#region Constructor

		/// <summary>
		/// Constructs a new <see cref="PocVertex"/> instance.
		/// </summary>
		/// <param name="id">Vertex ID.</param>
		/// <param name="screen">Vertex screen.</param>
		public PocVertex(File id, ScreenViewModel screen)
		{
			this._screen = screen;
			this._id = id;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Vertex unique identification.
		/// </summary>
		public File Id
		{
			get
			{
				return this._id;
			}
		}

		public ScreenViewModel Screen
		{
			get
			{
				return this._screen;
			}
		}

		#endregion

		/// <summary>
		/// Returns the string representation of a vertex.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// The text comes from the File's own ToString.
			return string.Format( "{0}", this.Id );
		}
	}
}
