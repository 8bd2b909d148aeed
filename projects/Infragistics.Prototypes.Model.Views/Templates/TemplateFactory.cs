/*
 * Builds live copies of a template's content and keeps each template object linked to the copies
 * made from it. TemplateFactory hands out TemplateInstance objects, which act as the clone writer
 * for that content: each copied object records its source, gets a scene mapping when applicable,
 * and each template object keeps a weak-reference array of the instances that copied it. Handlers
 * hooked onto template objects prune that array and unhook themselves once no instance is alive.
 * After cloning, the shared control's customizations run against the copy and are tracked in an
 * applied list kept index-aligned with the control's customizations. Reapply re-clones in place,
 * reusing existing copies, then replays the customizations; a nested writer turns instance objects
 * back into template objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Templates
{
	/// <summary>
	/// Holds one template; each CreateInstance call builds and fills a new, independent copy of its
	/// content for the given control.
	/// </summary>
	internal class TemplateFactory
	{
		readonly ITemplate _template;

		public TemplateFactory( ITemplate template )
		{
			this._template = template;
		}

		public static IEnumerable<T> ToInstanceObject<T>( T templateObject ) where T : DataObject
		{
			// Yields lazily, skips null slots and skips collected instances. Each live
			// instance must hold a copy of the object, or GetInstanceObject throws.
			var instances = TemplateInternals.GetInstances( templateObject ) as WeakReference[];
			if ( instances != null )
			{
				for ( int i = 0; i < instances.Length; i++ )
				{
					var instance = instances[i];

					if ( instance == null )
						continue;

					// A dead slot is skipped here; live targets are cast straight to
					// ITemplateInstance, so the arrays must only hold instances.
					if ( instance.IsAlive )
					{
						var templateInstance = ( ITemplateInstance )instance.Target;
						yield return templateInstance.GetInstanceObject( templateObject, true );
					}
				}
			}
		}

		public ITemplateInstance CreateInstance( SharedControl control )
		{
			return new TemplateInstance( control, this._template );
		}

		/// <summary>
		/// Serves as its own CloneWriter: the map kept by the base class, from template object to
		/// copy, is what GetInstanceObject, IsTemplatePart and IsTemplateInstance query.
		/// </summary>
		private class TemplateInstance : CloneWriter, ITemplateInstance, IEditableTemplateInstance
		{
			readonly SharedControl _sharedControl;
			readonly ITemplate _template;
			ViewElement _value;
			bool _isApplyingTemplate;
			bool _isApplyingCustomizations;
			/// <summary>
			/// Non-null only for the duration of Reapply; it marks which existing copies were
			/// already reused in that pass, so the overrides below know when to reset them.
			/// </summary>
			HashSet<DataObject> _recreatedInstances;

			/// <summary>
			/// Created on first use by either CreateTemplateObjectFromInstance overload and then
			/// reused, so its source scene must be reset before each clone.
			/// </summary>
			InstanceToTemplateCloneWriter _instanceToTemplateCloneWriter;

			internal TemplateInstance( SharedControl control, ITemplate template )
				: base( true )
			{
				this._sharedControl = control;
				this._template = template;

				// Cloning runs in the constructor, so Value is set and the template objects are
				// registered before the instance is returned; customizations are not applied here.
				this.ApplyTemplate();
			}

			public bool IsApplyingTemplate
			{
				// Also while the customizations are applied, so that the scene editor doesn't take
				// what they add for changes of its own.
				get { return this._isApplyingTemplate || this._isApplyingCustomizations; }
			}

			IEnumerable<IAppliedOperation> ITemplateInstance.AppliedCustomizations
			{
				get
				{
					var appliedCustomizations = this.AppliedCustomizations;

					// AppliedInvalid entries stay in the underlying list only to keep its
					// positions aligned with the customization list; they are hidden here and
					// exposed by InvalidCustomizations instead.
					return appliedCustomizations != null
						? appliedCustomizations.Where( a => !( a is AppliedInvalid ) )
						: new IAppliedOperation[0];
				}
			}

			public SharedControl Root
			{
				get { return this._sharedControl; }
			}

			IEnumerable<Operation> ITemplateInstance.InvalidCustomizations
			{
				get
				{
					var customizations = this.AppliedCustomizations;
					if ( customizations != null )
						return customizations.OfType<AppliedInvalid>().Select( a => a.Definition );

					return DataPool.Empty<Operation>();
				}
			}

			public ViewElement Value
			{
				get { return this._value; }
			}

			DataCollection<IAppliedOperation> AppliedCustomizations
			{
				get
				{
					// Returns null until ApplyCustomizations has created the list; the callers
					// above and Reapply check for that case.
					return TemplateInternals.GetAppliedCustomizations( this._value );
				}
			}

			public T GetInstanceObject<T>( T templateObject, bool throwIfNotFound ) where T : DataObject
			{
				object result;
				// Only objects copied by this instance, or mapped by the instance-to-template
				// writer, are found.
				if ( this.TryGetClone( templateObject, out result ) )
					return ( T )result;

				if ( throwIfNotFound )
					throw DataContract.RaiseArgumentException( "templateObject", "No instance created from that template object" );

				return default( T );
			}

			public bool IsTemplateInstance( DataObject instanceObject )
			{
				// True only when the object records a source and that source was copied by this
				// very instance, not by another copy of the same template.
				var sourceObjectOwner = TemplateInternals.GetSourceObject( instanceObject );

				object result;
				return
					sourceObjectOwner != null &&
					this.TryGetClone( sourceObjectOwner.Source, out result );
			}

			public bool IsTemplatePart( DataObject templateObject )
			{
				object result;

				return this.TryGetClone( templateObject, out result );
			}

			public void Reapply()
			{
				// Starting the set here makes New, NewCollection and CopyTo reuse the existing
				// copies rather than building a new tree; the finally resets it even when cloning
				// or a customization throws.
				this._recreatedInstances = new HashSet<DataObject>();
				try
				{
					this.ApplyTemplate();
					this._sharedControl.TemplateReapplied();

					// reapply customizations
					var appliedCustomizations = this.AppliedCustomizations;

					// The list is cleared, not replaced, so the same list object holds the
					// replayed results.
					if ( appliedCustomizations != null )
						appliedCustomizations.Clear();

					this.ApplyCustomizationsPrivate();


				}
				finally
				{
					this._recreatedInstances = null;
				}
			}

			public void ApplyCustomizations()
			{
				// A second call would add a second set of results to the existing list, so it is
				// refused; Reapply is the path for running them again.
				if ( this.AppliedCustomizations != null )
					throw new InvalidOperationException( SR.TemplateInstanceAlreadyHasCustomization );

				// lazy creation
				TemplateInternals.GetAppliedCustomizations( this._value, true );

				this.ApplyCustomizationsPrivate();
			}

			void IEditableTemplateInstance.InsertAppliedCustomization( int index, IAppliedOperation appliedCustomization )
			{
				// The definition is stored as a clone, so the control's list and the applied entry
				// don't share the same operation object.
				this._sharedControl.Customizations.Insert( index, appliedCustomization.Definition.Clone( true ) );
				this.AppliedCustomizations.Insert( index, appliedCustomization );

				AddCustomizationToTargetObject( appliedCustomization );
			}

			void IEditableTemplateInstance.RemoveAppliedCustomization( int index )
			{
				// Both lists are removed from at the same index, keeping them aligned; the applied
				// entry is read before its removal so its target can still be updated.
				this._sharedControl.Customizations.RemoveAt( index );

				var appliedCustomization = this.AppliedCustomizations[index];

				this.AppliedCustomizations.RemoveAt( index );

				RemoveCustomizationFromTargetObject( appliedCustomization );
			}

			int IEditableTemplateInstance.MoveAppliedCustomization( int fromIndex, int toIndex )
			{
				// Like Insert/Remove above, the control's customizations move with the applied list.
				this._sharedControl.Customizations.Move( fromIndex, toIndex );
				return this.AppliedCustomizations.Move( fromIndex, toIndex );
			}

			T IEditableTemplateInstance.CreateTemplateObjectFromInstance<T>( IKeyFrameInstance sourceKeyFrame, T sceneObject )
			{
				if ( this._instanceToTemplateCloneWriter == null )
					this._instanceToTemplateCloneWriter = new InstanceToTemplateCloneWriter( this );

				// No scene is set here, so the writer's fallback branch, which uses the scene,
				// must not be reached through this overload.
				this._instanceToTemplateCloneWriter.SetSourceScene( null, sourceKeyFrame );

				return sceneObject.Clone( this._instanceToTemplateCloneWriter );
			}

			T IEditableTemplateInstance.CreateTemplateObjectFromInstance<T>( ISceneInstance sourceScene, T sceneObject )
			{
				if ( this._instanceToTemplateCloneWriter == null )
					this._instanceToTemplateCloneWriter = new InstanceToTemplateCloneWriter( this );

				this._instanceToTemplateCloneWriter.SetSourceScene( sourceScene );

				return sceneObject.Clone( this._instanceToTemplateCloneWriter );
			}


			/// <summary>
			/// During Reapply an existing collection copy comes back with isNew false; the first
			/// time it is met in the pass it is cleared and reported as new so it is refilled,
			/// later visits leave it alone.
			/// </summary>
			protected override DataObject NewCollection( IDataCollection value, DataProperty property, DataObject currentTarget, out bool isNew )
			{
				var result = base.NewCollection( value, property, currentTarget, out isNew );

				// check if previously recreated
				if ( this._recreatedInstances != null && !isNew )
				{
					// Example: a copy seen for the first time in the pass is added and isNew
					// becomes true; a second visit finds it in the set, Add returns false, and it
					// stays not new.
					isNew = this._recreatedInstances.Add( result );
					if ( isNew )
					{
						( ( IDataCollection )result ).Clear();
					}
				}

				return result;
			}

			/// <summary>
			/// Same reuse rule as NewCollection for objects: the first reuse in a Reapply pass
			/// resets the existing copy instead of creating a new one.
			/// </summary>
			protected override T New<T>( T source, DataProperty property, out bool isNew )
			{
				var result = base.New( source, property, out isNew );

				// check if previously recreated
				if ( this._recreatedInstances != null && !isNew )
				{
					isNew = this._recreatedInstances.Add( result );

					if ( isNew )
					{
						// A reused element is taken out of its current parent, from a collection
						// or by nulling a single-valued property, so the copy can attach it again
						// where the template now puts it.
						if ( property != null )
						{
							var resultElement = result as ViewElement;
							// remove because we want to attach it later instead of detaching it
							if ( resultElement != null && resultElement.ParentElement != null )
							{
								var resultElementProperty = resultElement.ParentProperty;
								if ( resultElementProperty.Type.IsCollection )
								{
									( ( IDataCollection )resultElementProperty.GetValue( resultElement.ParentElement ) ).Remove( resultElement );
								}
								else
								{
									resultElementProperty.SetValue( resultElement.ParentElement, null );
								}
							}
						}

						// clear extension properties
						foreach ( var resultProperty in result.GetExtensionProperties() )
						{
							// Extension properties are emptied so nothing set on the old copy,
							// such as values left by customizations, carries over; they are
							// replayed after the re-clone.
							if ( resultProperty.Property.Type.IsCollection )
							{
								( ( IDataCollection )resultProperty.Value ).Clear();
							}
							else
							{
								resultProperty.Property.Reset( result );
							}
						}
					}
				}

				return result;
			}

			protected override void CopyTo( DataProperty property, DataObject source, DataObject target )
			{
				// During Reapply, collections are emptied first so the base copy fills them from
				// scratch instead of appending to the old items.
				if ( this._recreatedInstances != null )
				{
					var targetDc = target as IDataCollection;
					if ( targetDc != null )
						targetDc.Clear();
				}

				base.CopyTo( property, source, target );


				// Scene mappings are added only when the control has no owner view or that view is
				// applying an operation.
				if ( this._sharedControl.OwnerView == null ||
					this._sharedControl.OwnerView.IsApplyingOperation )
					AddSceneMapping( this._sharedControl.GetOwnerScene( false ), source, target );

				// Each copy records its root control and its template source; this is what
				// GetInstanceRoot, ToTemplateObject and IsTemplateInstance read.
				MarkInstanceObjectOwner( this, source, target );

				if ( this._isApplyingTemplate )
				{
					// A copy reused earlier in this Reapply pass is already registered on its
					// source, so it is not added again.
					if ( this._recreatedInstances == null || !this._recreatedInstances.Contains( target ) )
					{
						var instances = TemplateInternals.GetInstances( source ) as WeakReference[];
						if ( instances == null )
						{
							// First instance for this template object: hook its change events and
							// start a one-slot array.
							Attach( source );

							instances = new WeakReference[] { new WeakReference( this ) };
							TemplateInternals.SetInstances( source, instances );
							return;
						}

						// Later instances share the existing array, which AddTemplateInstance may
						// grow and replace.
						this.AddTemplateInstance( instances, source );
					}
				}
			}

			[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Internally called" )]
			static void AddSceneMapping( ISceneInstance scene, DataObject source, DataObject target )
			{
				ControlMap.AddSceneMapping( scene, source, target );
			}

			[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Internally called" )]
			static void MarkInstanceObjectOwner( ITemplateInstance instance, DataObject source, DataObject target )
			{
				TemplateInternals.SetSourceObject( target, new InstanceObjectOwner( instance.Root, source ) );
			}

			/// <summary>
			/// When a template object creates a collection, dead entries are nulled; if none remain
			/// the object is unhooked, otherwise the collection shares the same array and gets its
			/// own change handler.
			/// </summary>
			[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Internally called" )]
			static void OnTemplateCollectionCreated( object sender, DataCollectionCreatedEventArgs e )
			{
				var source = ( DataObject )sender;

				var instances = TemplateInternals.GetInstances( source ) as WeakReference[];
				if ( instances != null )
				{
					bool hasAliveInstance = false;
					for ( int i = 0; i < instances.Length; i++ )
					{
						if ( instances[i] != null )
						{
							var instance = instances[i].Target as TemplateInstance;
							if ( instance == null )
							{
								instances[i] = null;
							}
							else
							{
								hasAliveInstance = true;
							}
						}
					}


					if ( !hasAliveInstance )
					{
						Detach( source );
						return;
					}

					// The same array object is stored on the collection, so later slot updates are
					// seen from both objects until AddTemplateInstance grows and replaces the
					// array on one of them.
					TemplateInternals.SetInstances( ( DataObject )e.Collection, instances );

					e.Collection.CollectionChanged += OnTemplateCollectionChanged;
				}
			}

			/// <summary>
			/// Changes to non-cloneable properties are ignored; other changes only check whether
			/// any instance is still alive and unhook the object if not.
			/// </summary>
			static void OnTemplatePropertyChanged( object sender, DataPropertyChangedEventArgs e )
			{
				if ( !e.Property.IsCloneable )
					return;

				var source = ( DataObject )sender;

				var instances = TemplateInternals.GetInstances( source ) as WeakReference[];
				if ( instances != null )
				{
					bool hasAliveInstance = false;

					for ( int i = 0; i < instances.Length; i++ )
					{
						var instance = instances[i];

						if ( instance == null )
							continue;

						var templateInstance = instance.Target as TemplateInstance;
						if ( templateInstance != null )
						{
							hasAliveInstance = true;
						}
					}


					if ( !hasAliveInstance )
					{
						Detach( source );
						return;
					}
				}
			}

			/// <summary>
			/// Like the property handler: collection changes only serve to unhook the template
			/// object once its instances are gone.
			/// </summary>
			static void OnTemplateCollectionChanged( object sender, DataCollectionChangedEventArgs e )
			{
				var source = ( DataObject )sender;

				var instances = TemplateInternals.GetInstances( source ) as WeakReference[];
				if ( instances != null )
				{
					bool hasAliveInstance = false;
					for ( int i = 0; i < instances.Length; i++ )
					{
						var instance = instances[i];

						if ( instance == null )
							continue;

						var templateInstance = instance.Target as TemplateInstance;
						if ( templateInstance != null )
						{
							hasAliveInstance = true;
						}
					}

					if ( !hasAliveInstance )
					{
						Detach( source );
						return;

					}
				}
			}

			/// <summary>
			/// Counterpart of Detach; called once per template object, when its instance array is
			/// first created.
			/// </summary>
			static void Attach( DataObject obj )
			{
				obj.PropertyChanged += OnTemplatePropertyChanged;
				obj.CollectionCreated += OnTemplateCollectionCreated;

				var templateCollection = obj as IDataCollection;
				if ( templateCollection != null )
					templateCollection.CollectionChanged += OnTemplateCollectionChanged;
			}

			/// <summary>
			/// Removes the instance array as well as the handlers, so a later clone of this object
			/// starts over with Attach.
			/// </summary>
			static void Detach( DataObject obj )
			{
				TemplateInternals.SetInstances( obj, null );

				obj.PropertyChanged -= OnTemplatePropertyChanged;
				obj.CollectionCreated -= OnTemplateCollectionCreated;

				var templateCollection = obj as IDataCollection;
				if ( templateCollection != null )
					templateCollection.CollectionChanged -= OnTemplateCollectionChanged;
			}

			private static void AddCustomizationToTargetObject( IAppliedOperation appliedCustomization )
			{
				// The target's own list is created on demand, so the first customization for a
				// target gets a new one.
				TemplateInternals.GetCustomizations( appliedCustomization.Target, true ).Add( appliedCustomization );
			}

			private static void RemoveCustomizationFromTargetObject( IAppliedOperation appliedCustomization )
			{
				DataObject target = appliedCustomization.Target;

				DataCollection<IAppliedOperation> customizations = TemplateInternals.GetCustomizations( target );
				if ( customizations != null )
				{
					// The scan stops at the first null entry, so an entry after a null is not
					// found; if the target has no list at all, nothing happens and no exception is
					// raised.
					for ( int i = 0; i < customizations.Count && customizations[i] != null; i++ )
					{
						if ( customizations[i] == appliedCustomization )
						{
							customizations.RemoveAt( i );
							return;
						}
					}

					throw new InvalidOperationException( SR.TemplateInstanceCustomizationNotFoundInTarget );
				}
			}

			private void ApplyTemplate()
			{
				this._isApplyingTemplate = true;
				try
				{
					// Cloning through this writer routes every object through New, NewCollection
					// and CopyTo; the flag lets CopyTo register instances only during this step.
					this._value = this._template.Content.Clone( this );
				}
				finally
				{
					this._isApplyingTemplate = false;
				}
			}

			private void ApplyCustomizationsPrivate()
			{
				// The customizations are read through the bind scope's view object of the control,
				// not from the control directly.
				var customizations = this._sharedControl.BindScope.ToViewObject( this._sharedControl ).Customizations;
				if ( customizations.Count > 0 )
				{
					// One context serves the whole loop; its CloneValue clones through this
					// instance, so values the operations clone are mapped and marked like template
					// content.
					var operationContext = new CustomizationsOperationContext(
						this, this._sharedControl.BindScope, this._sharedControl.GetOwnerScene( false ), this._sharedControl, false );

					this._isApplyingCustomizations = true;
					try
					{
						for ( int i = 0; i < customizations.Count; i++ )
						{
							var customization = customizations[i];
							this.AddCustomization( customization, operationContext );
						}
					}
					finally
					{
						this._isApplyingCustomizations = false;
					}
				}
			}

			/// <summary>
			/// Every operation adds exactly one applied entry, so the applied list stays
			/// index-aligned with the customization list even when an operation fails.
			/// </summary>
			private void AddCustomization( Operation operation, OperationContext operationContext )
			{
				var appliedOperation = operation.PerformExecute( operationContext );
				if ( appliedOperation == null )
				{
					// A null result becomes a placeholder holding the definition; it is not added
					// to any target's customization list.
					appliedOperation = new AppliedInvalid( operation );
				}
				else
				{
					AddCustomizationToTargetObject( appliedOperation );
				}

				this.AppliedCustomizations.Add( appliedOperation );
			}

			/// <summary>
			/// Slot choice order: the first null slot, then the first dead reference, which is
			/// retargeted in place, and only then a larger array.
			/// </summary>
			private void AddTemplateInstance( WeakReference[] instances, DataObject obj )
			{
				for ( int i = 0; i < instances.Length; i++ )
				{
					if ( instances[i] == null )
					{
						instances[i] = new WeakReference( this );
						return;
					}
				}

				// Every slot is non-null here, since the first loop found no null.
				for ( int i = 0; i < instances.Length; i++ )
				{
					if ( !instances[i].IsAlive )
					{
						instances[i].Target = this;
						return;
					}
				}


				// Example: a full array of 1 grows to 4 and this instance goes at index 1; a full
				// array of 4 grows to 8 with this instance at index 4.
				var newInstances = new WeakReference[instances.Length == 1 ? 4 : instances.Length * 2];
				instances.CopyTo( newInstances, 0 );
				newInstances[instances.Length] = new WeakReference( this );
				TemplateInternals.SetInstances( obj, newInstances );
			}

			private class CustomizationsOperationContext : OperationContext
			{
				readonly TemplateInstance _templateInstance;

				public CustomizationsOperationContext(
					TemplateInstance templateInstance, IBindScope bindScope, ISceneInstance sceneInstance,
					ViewElement targetElement, bool applyEffects )
					: base( bindScope, sceneInstance, targetElement, applyEffects, false )
				{
					this._templateInstance = templateInstance;
				}

				/// <summary>
				/// Returns false, so the base context's cache is not used while customizations are
				/// applied.
				/// </summary>
				public override bool IsCacheEnabled
				{
					get { return false; }
				}

				public override T CloneValue<T>( T value )
				{
					return value.Clone( this._templateInstance );
				}
			}

			/// <summary>
			/// Clones instance objects into template objects, reusing the template object an
			/// instance object already maps to and mapping any newly created one back to it.
			/// </summary>
			private class InstanceToTemplateCloneWriter : CloneWriter
			{
				readonly TemplateInstance _templateInstance;
				ISceneInstance _sourceScene;
				IKeyFrameInstance _sourceKeyFrame;

				public InstanceToTemplateCloneWriter( TemplateInstance templateInstance )
					: base( true )
				{
					this._templateInstance = templateInstance;
				}

				public void SetSourceScene( ISceneInstance sourceScene, IKeyFrameInstance sourceKeyFrame = null )
				{
					this._sourceScene = sourceScene;
					this._sourceKeyFrame = sourceKeyFrame;
				}

				protected override T CreateInstance<T>( T source, DataProperty property, out bool isNew )
				{
					// An instance object that already records a template source is not copied
					// again; that source is returned as is.
					var templateObject = Templates.ToTemplateObject( source );
					if ( templateObject == null )
					{
						// existing instance not mapped
						// create new instance
						// and map
						templateObject = base.CreateInstance<T>( source, property, out isNew );
						DataContract.Assert( isNew, "If not previously mapped, the object must be new" );

						// Registering the pair in the instance's clone map makes GetInstanceObject
						// and IsTemplatePart recognize the new template object.
						this._templateInstance.Map( templateObject, source );
						// Arguments are reversed compared with CopyTo: the instance object is
						// marked as the copy of the new template object.
						TemplateInstance.MarkInstanceObjectOwner( this._templateInstance, templateObject, source );
						// With a key frame the mapping goes to it; otherwise the scene set by
						// SetSourceScene is used and must not be null.
						if ( this._sourceKeyFrame != null )
							this._sourceKeyFrame.SetSceneToInstance( templateObject, source );
						else
						{
							TemplateInstance.AddSceneMapping( this._sourceScene, templateObject, source );
							this._sourceScene.SetSceneMapping( templateObject, source );
						}

						return templateObject;
					}

					// Already-mapped objects are reported as existing, so the base writer treats
					// them as references rather than new copies.
					isNew = false;
					return templateObject;
				}
			}
		}
	}
}
