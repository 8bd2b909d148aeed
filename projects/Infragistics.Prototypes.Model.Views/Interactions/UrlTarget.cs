
namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// Represents a target of a scene url operation.
	/// </summary>
	public class UrlTarget : SceneInstance
	{
		#region Constructor

		/// <summary>
		/// Creates an instance of a URL target.
		/// </summary>
		/// <param name="graph">The scene graph to which this target belongs.</param>
		/// <param name="url">The url representing this target.</param>
		public UrlTarget( SceneGraph graph, string url )
			: base(graph)
		{
			// The URL is fixed at construction and has no setter.
			_url = url;
		}

		#endregion // Constructor

		#region Public Properties

		#region Url

		/// <summary>
		/// Gets the URL representing this target.
		/// </summary>
		public string Url
		{
			get { return _url; }
		}

		#endregion // Url

		#endregion // Public Properties

		#region Base Class Overrides

		#region ToString

		/// <summary>
		/// The target displays as its URL text, so a null URL gives a null string.
		/// </summary>
		public override string ToString()
		{
			return _url;
		}

		#endregion // ToString

		#endregion // Base Class Overrides

		#region Member Vars

		private readonly string _url;

		#endregion // Member Vars
	}
}
