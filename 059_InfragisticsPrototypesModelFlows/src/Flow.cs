using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Model.Flows
{
	///<summary>
	/// Represents a flow document.
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class Flow : DataObject, ICustomCloneable, IDocument
	{
		#region Document Members

		/// <summary>
		///		Returns current Document object, which extends this instance of the Flow.
		/// </summary>
		DataObject IDocument.Content
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		///		Returns the DocumentType for this type of document.
		/// </summary>
		DocumentType IDocument.DocumentType
		{
			get
			{
				return DocumentType.Flow;
			}
		}


		/// <summary>
		///		Returns the corresponding File of this Document object.
		/// </summary>
		public File File
		{
			get
			{
				return File.GetSource(this);
			}
		}

		#region Document Extensions

		#region Methods

		/// <summary>
		///		Looks for a step on the flow intersecting the bounds of <paramref name="newStep"/>, executes on the step the provided actions, 
		///		then moves on to the next step intersecting the bounds, and so on.
		/// </summary>
		/// <remarks>
		///		If multiple actions are provided, each one will be executed once per step before moving on to the next step.
		/// </remarks>
		/// <param name="sourceStep"></param>
		/// <param name="newStep"></param>
		/// <param name="actions"></param>
		public static void SetStepPosition( Step sourceStep, Step newStep, params Action<Step, Rect>[] actions )
		{
			DataContract.NotNull( sourceStep, "sourceStep" );
			DataContract.NotNull( newStep, "newStep" );
			DataContract.NotNull( actions, "actions" );

			if ( actions.Length == 0 )
			{
				throw new ArgumentException( SR.EX_AtLeasOneActionIsRequired );
			}

			bool doneSearching = false;
			int actionCount = 0;
			Rect previousBounds = Rect.Empty;

			while ( doneSearching != true )
			{
				var newBounds = newStep.GetBoundsRect();
				doneSearching = true;
				var children = sourceStep.Flow.Items;

				for ( int i = 0; i < children.Count; i++ )
				{
					var step = children[i] as Step;

					if ( step != null )
					{
						var intersect = step.GetBoundsRect().Intersect( newBounds );
						if ( !intersect.IsEmpty )
						{
							doneSearching = false;

							if ( !previousBounds.IsEmpty )
							{
								intersect = previousBounds;
								previousBounds = step.GetBoundsRect();
							}
							else
							{
								intersect = step.GetBoundsRect();
								previousBounds = intersect;
							}

							actions[actionCount]( newStep, intersect );

							actionCount++;
							if ( actionCount == actions.Length )
							{
								actionCount = 0;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Calculates the visual bounds, which encompass all steps within the flow.
		/// </summary>
		/// <returns></returns>
		public Rect GetBounds()
		{
			Rect totalBounds = Rect.Empty;
			for ( int i = 0; i < this.Items.Count; i++ )
			{
				var childStep = this.Items[i] as Step;
				if ( childStep != null )
				{
					if ( !totalBounds.IsEmpty )
					{
						totalBounds = totalBounds.Union( childStep.GetBoundsRect() );
					}
					else
					{
						totalBounds = childStep.GetBoundsRect();
					}
				}
				else if ( this.Items[i] is Connector )
				{
					var connector = this.Items[i] as Connector;
					if ( connector != null )
					{
						if ( !totalBounds.IsEmpty )
						{
							totalBounds = totalBounds.Union( connector.GetBoundsRect() );
						}
						else
						{
							totalBounds = connector.GetBoundsRect();
						}
					}
				}
			}
			return totalBounds;
		}

		/// <summary>
		///		Returns all steps that are horizontally aligned with the <paramref name="step"/>.
		/// </summary>
		/// <param name="step"></param>
		/// <returns></returns>
		public IEnumerable<Step> GetStepsInLine( Step step )
		{
			int upperLimit = step.Y;
			int lowerLimit = step.Y + step.Height;

			for ( int i = 0; i < Items.Count; i++ )
			{
				var otherStep = Items[i] as Step;

				if ( otherStep != null )
				{
					if ( otherStep.Y >= upperLimit && otherStep.Y <= lowerLimit || otherStep.Y + otherStep.Height >= upperLimit && otherStep.Y + otherStep.Height <= lowerLimit )
					{
						yield return otherStep;
					}
				}
			}
		}

		/// <summary>
		/// Returns all steps which are within the given bounds.
		/// </summary>
		/// <param name="bounds"></param>
		/// <param name="moreThanHalf"><c>True</c> if the step should be more than half visible on the bounds. <c>False</c> if we have any type of intersection</param>
		/// <param name="sourceStep"></param>
		/// <returns></returns>
		/// <remarks>
		/// If a source Step is given and the bounds are not empty, this method will first return the steps in bounds
		/// that are connected to the source step, then the other steps in bounds.
		/// </remarks>
		public IEnumerable<Step> GetStepsInBounds( Rect bounds, bool moreThanHalf = true, Step sourceStep = null )
		{
			//c: Find first step if bounds are specified
			if ( !bounds.IsEmpty )
			{
				List<Step> touchedSteps = new List<Step>();

				for ( int i = 0; i < Items.Count; i++ )
				{
					Step step = Items[i] as Step;

					if ( step != null )
					{
						var intersection = step.GetBoundsRect().Intersect( bounds );

						if ( ( !intersection.IsEmpty && !moreThanHalf )
							|| ( !intersection.IsEmpty && intersection.Width > bounds.Width / 2d && intersection.Height > bounds.Height / 2d ) )
						{
							if ( sourceStep == null )
							{
								yield return step;
								continue;
							}

							touchedSteps.Add( step );
						}
					}
				}
				
				if ( sourceStep != null )
				{
					//c: See if one of the steps in the bounds is connected to the sourceStep and return it before
					//c:  returning steps which are not connected to the sourceStep
					foreach ( var otherStep in touchedSteps )
					{
						if ( sourceStep.IsConnectedTo( otherStep) )
						{
							yield return otherStep;
						}
					}

					foreach ( var stepInBounds in touchedSteps )
					{
						if ( !sourceStep.IsConnectedTo( stepInBounds ) )
						{
							yield return stepInBounds;
						}
					}
				}		

			}
		}

		#endregion

		#endregion

		#endregion

		#region ICustomCloneable members

		public void CopyFrom( DataObject source, CloneContext context )
		{
			File file = File.GetSource( source );
			if ( file != null )
			{
				File.SetSource( this, file );
			}
		}

		#endregion
	}
}
