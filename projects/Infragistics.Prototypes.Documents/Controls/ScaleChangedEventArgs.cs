using System;

namespace Infragistics.Prototypes.Documents.Controls
{
    /// <summary>
    /// Provides data for scale changed event.
    /// </summary>
    public class ScaleChangedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Both values are fixed at construction, so handlers see one consistent old/new pair.
		/// </summary>
		private readonly double _oldScale;
		private readonly double _newScale;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScaleChangedEventArgs"/> class.
        /// </summary>
        /// <param name="oldScale">Old scale value.</param>
        /// <param name="newScale">New scale value.</param>
		public ScaleChangedEventArgs(double oldScale, double newScale)
		{
			_oldScale = oldScale;
			_newScale = newScale;
		}

        /// <summary>
        /// Gets old scale value.
        /// </summary>        
		public double OldScale
		{
			get { return _oldScale; }
		}

        /// <summary>
        /// Gets new scale value.
        /// </summary>         
		public double NewScale
		{
			get { return _newScale; }
		}
	}
}
