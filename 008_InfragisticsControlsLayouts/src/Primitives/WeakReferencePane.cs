using System;

namespace Infragistics.Controls.Layouts.Primitives
{
	/// <summary>
	/// WeakReferencePane represents an internal wrapper or abstraction around a <see cref="PaneBase"/> instance.
	/// </summary>
	public class WeakReferencePane
	{
		private WeakReference	_ref;

		internal WeakReferencePane( PaneBase pane )
		{
			this._ref = new WeakReference( pane );
		}

		/// <summary>
		/// Gets the pane.
		/// </summary>
		public PaneBase Pane
		{
			get
			{
				// Returns null once the pane has been collected.
				if ( this._ref.IsAlive )
					return (PaneBase)this._ref.Target;

				return null;
			}
		}
	}
}
