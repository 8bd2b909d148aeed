/*
 * Publishes gesture processing as two events exported for composition. BeforeProcessingNewGesture
 * and AfterProcessingNewGesture each raise their event with the given GestureData wrapped in new
 * event data. With no handlers attached, the calls do nothing.
 */
using System;
using System.Windows;
using System.ComponentModel.Composition;
using Infragistics.Designers.Input;

namespace Infragistics.Designers.Services
{
	[Export(typeof(GestureDispatchServices)), Export(typeof(IGestureDispatchServices)), PartMetadata("Accessibility", "Public")]
	public class GestureDispatchServices : IGestureDispatchServices
	{
		#region Events
		/// <summary>
		/// Occurs before a gesture has been processed
		/// </summary>
		public event EventHandler<GestureDispatchEventArgs> BeforeGestureProcessed;

		/// <summary>
		/// Occurs after a gesture has been processed
		/// </summary>
		public event EventHandler<GestureDispatchEventArgs> AfterGestureProcessed;
		#endregion //Events

		#region Internal Methods


		#region BeforeProcessingNewGesture

		internal void BeforeProcessingNewGesture( GestureData data )
		{
			// Each call builds its own GestureDispatchEventArgs, so handlers of the Before and
			// After events never share an event data object.
			if ( BeforeGestureProcessed != null )
				BeforeGestureProcessed( this, new GestureDispatchEventArgs( data ) );
		}
		#endregion //BeforeProcessingNewGesture

		#region AfterProcessingNewGesture

		internal void AfterProcessingNewGesture( GestureData data )
		{
			if ( AfterGestureProcessed != null )
				AfterGestureProcessed( this, new GestureDispatchEventArgs( data ) );
		}
		#endregion //AfterProcessingNewGesture

		#endregion //Internal Methods
	}
}
