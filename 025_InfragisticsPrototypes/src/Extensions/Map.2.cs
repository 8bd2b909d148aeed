namespace Infragistics.Prototypes.Extensions
{
	using System.Collections.Generic;

	/// <summary>
	/// Represents a mapping between a source and a destination.
	/// </summary>
    public class Map : Dictionary<object, object>
    {
		/// <summary>Initializes a new instance of the <see cref="Map"/> class.</summary>
		public Map()
            :base()
        {
        }
    }
}
