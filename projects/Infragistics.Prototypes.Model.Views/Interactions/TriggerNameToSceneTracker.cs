/*
 * Keeps scene titles in step with the triggers of the transitions that lead to them, for as long
 * as the scene editor is bound. The constructor and Attach hook the editor's Bound and Unbound
 * events, and Bind then subscribes to view-document and scene-graph events. When a next transition
 * is added or removed, or a trigger's ControlLabel changes, a target scene's title is rewritten
 * only if it still equals a generated default name. Handlers act only inside a live transaction
 * that is not an undo or redo, so titles are not rewritten again while history is replayed.
 */
using Infragistics.UX.Logging;
using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model.Expressions;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// Tracks changes to the views to update the scene titles
	/// for trigger names and text changes.
	/// </summary>
	internal class TriggerNameToSceneTracker
	{
		#region Constructor

		/// <summary>
		/// Creates an instance of the manager.
		/// </summary>
		private TriggerNameToSceneTracker( SceneEditor editor )
		{
			_editor = editor;

			if ( _editor.IsBound )
				Bind();

			// The lambdas re-run Bind and Unbind whenever the editor is bound or unbound; the
			// _isBound check in Bind keeps repeated Bound events from subscribing twice.
			_editor.Bound += ( s, e ) => Bind();
			_editor.Unbound += ( s, e ) => Unbind();
		}

		#endregion // Constructor

		#region Attach

		public static void Attach( SceneEditor editor )
		{
			new TriggerNameToSceneTracker( editor ).Attach();
		}

		private void Attach()
		{
			if ( _editor.IsBound )
				Bind();

			_editor.Bound += ( s, e ) => Bind();
			_editor.Unbound += ( s, e ) => Unbind();
		}

		#endregion // Attach

		#region Bind

		private void Bind()
		{
			if ( !_isBound )
			{
				_editor.ViewDocument.PropertyChanged += OnPropertyChanged;
				_editor.ViewDocument.DataObjectAttached += OnObjectAttached;

				_editor.ScenesGraph.TransitionAdded += OnTransitionAdded;
				_editor.ScenesGraph.TransitionRemoved += OnTransitionRemoved;

				// ControlLabel is bound on existing view elements here and on later ones in
				// OnObjectAttached, so OnPropertyChanged can see label changes for every element.
				var viewObjects = _editor.ViewDocument.GetObjects().OfType<ViewElement>();
				foreach ( var viewObject in viewObjects )
				{
					ViewElementModel.ControlLabel.Bind( viewObject );
				}

				_isBound = true;
			}
		}

		#endregion // Bind

		#region Unbind

		private void Unbind()
		{
			_editor.ViewDocument.PropertyChanged -= OnPropertyChanged;
			_editor.ViewDocument.DataObjectAttached -= OnObjectAttached;
			_editor.ScenesGraph.TransitionAdded -= OnTransitionAdded;
			_editor.ScenesGraph.TransitionRemoved -= OnTransitionRemoved;

			_isBound = false;
		}

		#endregion // Unbind

		#region Event Handlers

		private void OnObjectAttached( object sender, DataObjectAttachedEventArgs e )
		{
			var viewObject = e.Object as ViewElement;
			if ( viewObject != null )
			{
				ViewElementModel.ControlLabel.Bind( viewObject );
			}
		}

		private bool InValidTransaction()
		{
			// With no undo manager, any active transaction is enough to allow title updates.
			if ( _editor.DataUndoManager == null )
				return _editor.TransactionManager.ActiveTransaction != null;

			var transaction = _editor.DataUndoManager.ActiveTransaction;

			// Returns false outside a transaction and during undo or redo.
			return transaction != null && !transaction.IsUndo && !transaction.IsRedo;
		}

		private void OnTransitionRemoved( object sender, SceneTransitionEventArgs e )
		{
			if ( !InValidTransaction() )
				return;

			var removedTransition = e.Transition;
			if ( removedTransition.IsNext )
			{
				if ( removedTransition.TriggerObject == null )
				{
					_Log.Warn( "Unable to find removed transition trigger object. Skipping scene title update." );
					return;
				}

				// Check if the removed transition's scene had the default name,
				// and if so, update the title on the target scene.
				var triggerName = _editor.GetDefaultSceneName( removedTransition.SourceScene, removedTransition.DataEvent, removedTransition.TriggerObject, ViewElementModel.ControlLabel.Get( removedTransition.TriggerObject ) );

				// get the first next transition that exists to the target state
				var existingNextTransition = _editor.ScenesGraph.GetTransitionsTo( removedTransition.TargetScene ).FirstOrDefault( t => t.IsNext );
				// If no next transition to the target remains, a generated title falls back to the
				// disconnected default name; if one remains, it is regenerated from that
				// transition's trigger. A title the user set by hand is left unchanged in both
				// cases.
				if ( existingNextTransition == null )
				{
					if ( removedTransition.TargetScene.Title == triggerName )
						removedTransition.TargetScene.Title = _editor.GetDefaultDisconnectedSceneName();
				}
				else
				{
					if ( existingNextTransition.TargetScene.Title == triggerName )
						existingNextTransition.TargetScene.Title = _editor.GetDefaultSceneName( existingNextTransition.SourceScene, existingNextTransition.DataEvent, existingNextTransition.TriggerObject, ViewElementModel.ControlLabel.Get( existingNextTransition.TriggerObject ) );
				}
			}
		}

		private void OnTransitionAdded( object sender, SceneTransitionEventArgs e )
		{
			if ( !InValidTransaction() )
				return;

			var addedTransition = e.Transition;

			if ( addedTransition.IsNext )
			{
				if ( addedTransition.TriggerObject == null )
				{
					_Log.Warn( "Unable to find added transition trigger object. Skipping scene title update." );
					return;
				}

				// If this is the only next transition to a target that still has the
				// disconnected default name, name the target after the trigger.
				if ( _editor.ScenesGraph.GetTransitionsTo( addedTransition.TargetScene ).Count( t => t.IsNext ) == 1 &&
					addedTransition.TargetScene.Title == SREditors.DisconnectedStateDefaultName )
				{
					addedTransition.TargetScene.Title = _editor.GetDefaultSceneName( addedTransition.SourceScene, addedTransition.DataEvent, addedTransition.TriggerObject, ViewElementModel.ControlLabel.Get( addedTransition.TriggerObject ) );
				}
			}
		}

		private void OnPropertyChanged( object sender, DataPropertyChangedEventArgs e )
		{
			if ( !InValidTransaction() )
				return;

			// Only check changes to the ControlLabel property
			if ( e.Property == ViewElementModel.ControlLabel.DataProperty )
			{
				var viewObject = (ViewElement)sender;

				// For example, if a trigger's label changes from "Button1" to "Submit", a target
				// titled with the default built from "Button1" is renamed to the default built
				// from "Submit".
				var oldName = (string)e.OldValue;
				var newName = (string)e.NewValue;

				// Loop each transition that references the property object
				foreach ( var transition in _editor.ScenesGraph.GetTransitions().Where( t => t.TriggerObject == viewObject ) )
				{
					// Unlike the add and remove handlers, this filters on IsForward rather than
					// IsNext.
					if ( transition.IsForward )
					{
						// if the target scene's title is the default value, then set it to the new name
						var triggerName = _editor.GetDefaultSceneName( transition.SourceScene, transition.DataEvent, viewObject, oldName );
						if ( transition.TargetScene.Title == triggerName )
							transition.TargetScene.Title = _editor.GetDefaultSceneName( transition.SourceScene, transition.DataEvent, viewObject, newName );
					}
				}
			}
		}

		#endregion // Event Handlers

		#region Member Vars

		private static readonly Infragistics.UX.Logging.ILog _Log = UX.Logging.Log.GetLogger(typeof(TriggerNameToSceneTracker));

		private readonly SceneEditor _editor;
		private bool _isBound;

		#endregion // Member Vars
	}
}
