/*
 * Gives callers an IAppliedOperation that keeps only its Operation definition and answers every
 * other member with a constant, so it can be handed to any code that expects an applied operation.
 * No call changes its state, and the order of calls does not matter.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	/// <summary>
	/// Reports an ended, inactive operation with no target. Cancel and Complete return
	/// true, and Ended never fires.
	/// </summary>
	public sealed class AppliedInvalid : IAppliedOperation
	{
		/// <summary>
		/// The definition passed to the constructor, returned as is by Definition; a null argument
		/// is not checked.
		/// </summary>
		readonly Operation _definition;

		public AppliedInvalid( Operation definition )
		{
			this._definition = definition;
		}

		public Operation Definition
		{
			[SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" )]
			get { return this._definition; }
		}

		public DataObject Target
		{
			[SuppressMessage( "Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults" )]
			[SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" )]
			get { return null; }
		}

		/// <summary>
		/// Each read builds a new RollbackAction whose delegate does nothing, so two reads never
		/// return the same instance and rolling back has no effect.
		/// </summary>
		public RollbackAction RollbackAction
		{
			[SuppressMessage( "Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults" )]
			[SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" )]
			get { return new RollbackAction( context => { } ); }
		}

		/// <summary>
		/// StartAt and Duration are both 0.
		/// </summary>
		public int StartAt
		{
			[SuppressMessage( "Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults" )]
			[SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" )]
			get { return 0; }
		}

		public int Duration
		{
			[SuppressMessage( "Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults" )]
			[SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" )]
			get { return 0; }
		}

		public bool IsActive
		{
			[SuppressMessage( "Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults" )]
			[SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" )]
			get { return false; }
		}

		public bool IsEnded
		{
			[SuppressMessage( "Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults" )]
			[SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" )]
			get { return true; }
		}

		public bool IsCanceled
		{
			[SuppressMessage( "Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults" )]
			[SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" )]
			get { return false; }
		}

		public object NewItem
		{
			[SuppressMessage( "Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults" )]
			[SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate" )]
			get { return null; }
		}

		/// <summary>
		/// Returns true without touching any state, so IsCanceled stays false and IsEnded stays
		/// true afterwards.
		/// </summary>
		public bool Cancel()
		{
			return true;
		}

		public bool Complete()
		{
			return true;
		}

		/// <summary>
		/// Both accessors discard the handler, so subscribing keeps no reference to the subscriber
		/// and unsubscribing is harmless.
		/// </summary>
		public event EventHandler<EventArgs> Ended
		{
			add {  }
			remove {  }
		}
	}
}
