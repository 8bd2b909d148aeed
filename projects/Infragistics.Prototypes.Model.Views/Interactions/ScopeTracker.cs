/*
 * Keeps two indexes over a scene graph's view document: one from local element id to element, and
 * one from each data object to its scope, its id and the key-frame that owns it. The constructor
 * fills both by walking the view tree. The walk goes into scenes, key-frames, Add operation items
 * and shared control customizations, and a current key-frame field is set along the way so each
 * mapped object records its owner. After Bind, the attach, detach and property-change handlers
 * keep the indexes current. When an id or an Add target changes, they also rewrite nested scopes
 * and the triggers of the graph's scene transitions.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// A qualified id is an element's scope joined to its local id with ObjectReference.Combine,
    /// and a shared control's qualified id becomes the scope of everything inside it.
    /// </summary>
    internal class ScopeTracker
    {
        private readonly SceneGraph _graph;
        /// <summary>
        /// Keyed by local id alone, so ids must be unique across the whole document whatever their
        /// scope; Map throws on a repeat.
        /// </summary>
        private readonly Dictionary<string, ViewElement> _elementsById;
        /// <summary>
        /// Collections never appear as keys: lookups and attach events redirect an IDataCollection
        /// to its OwnerObject first.
        /// </summary>
        private readonly Dictionary<DataObject, ScopeInfo> _scopeInfoByObject;
        /// <summary>
        /// Only meaningful while Load walks the tree; Map stamps it onto each new ScopeInfo as the
        /// owner, and it is reset to null afterwards.
        /// </summary>
        private KeyFrame _currentKeyFrame;

        public ScopeTracker( SceneGraph graph )
        {
            _graph = graph;

            _elementsById = new Dictionary<string, ViewElement>();
            _scopeInfoByObject = new Dictionary<DataObject, ScopeInfo>();

            // Runs before any event is subscribed, so changes made between construction and Bind
            // are not reflected.
            Load();
        }

        private bool UndoSupported => _graph.UndoManager != null;

        /// <summary>
        /// Until this is called, the indexes show only the state captured by the constructor.
        /// </summary>
        public void Bind()
        {
            _graph.ViewDocument.DataObjectAttached += OnDataObjectAttached;
            _graph.ViewDocument.DataObjectDetached += OnDataObjectDetached;
            _graph.ViewDocument.PropertyChanged += OnPropertyChanged;
        }

        public void Unbind()
        {
            _graph.ViewDocument.DataObjectAttached -= OnDataObjectAttached;
            _graph.ViewDocument.DataObjectDetached -= OnDataObjectDetached;
            _graph.ViewDocument.PropertyChanged -= OnPropertyChanged;
        }

        /// <summary>
        /// Returns the scope an object lives in, not including its own id; passing a collection
        /// yields its owner's scope. Root-level objects have the empty string as scope, which is
        /// distinct from the null returned for untracked objects.
        /// </summary>
        public string GetScope( DataObject obj, bool throwIfNotFound = true )
        {
            DataContract.NotNull( obj, nameof(obj) );

            ScopeInfo info = GetScopeInfo( obj, false );

            if ( info != null )
                return info.Scope;

            if ( throwIfNotFound )
                throw DataContract.RaiseArgumentException( nameof(obj), "Object does not belong to the tracked document" );

            return null;
        }

        public string GetQualifiedId( ViewElement element, bool throwIfNotFound = true )
        {
            DataContract.NotNull( element, nameof(element) );

            // The inner lookup is told not to throw, so an untracked element raises the
            // element-specific message below instead.
            string scope = GetScope( element, false );
            if ( scope != null )
                return ObjectReference.Combine( scope, element.Id );

            if ( throwIfNotFound )
                throw DataContract.RaiseArgumentException( nameof(element), "ViewElement does not belong to the tracked document" );

            return null;
        }

        /// <summary>
        /// Lookup by local id only; returns null when no element currently has that id.
        /// </summary>
        public ViewElement GetByLocalId( string id )
        {
            ViewElement result;
            _elementsById.TryGetValue( id, out result );

            return result;
        }

        /// <summary>
        /// The owner is the key-frame recorded when the object was mapped or attached; it is not
        /// recomputed here.
        /// </summary>
        public KeyFrame GetOwner( DataObject obj, bool throwIfNotFound = true )
        {
            DataContract.NotNull( obj, nameof(obj) );

            ScopeInfo info = GetScopeInfo( obj, false );

            if ( info != null )
                return info.Owner;

            if ( throwIfNotFound )
                throw DataContract.RaiseArgumentException( "element", "ViewElement does not belong to the tracked document" );

            return null;
        }

        /// <summary>
        /// Public callers pass false so they can raise their own messages, while the
        /// property-change handler uses the default and throws on an object it never mapped.
        /// </summary>
        private ScopeInfo GetScopeInfo( DataObject obj, bool throwIfNotFound = true )
        {
            IDataCollection collection = obj as IDataCollection;
            if ( collection != null )
                obj = collection.OwnerObject;

            ScopeInfo result;
            if ( _scopeInfoByObject.TryGetValue( obj, out result ) )
                return result;

            if ( throwIfNotFound )
                throw DataContract.RaiseArgumentException( nameof(obj), "Object does not belong to the tracked document" );

            return null;
        }

        /// <summary>
        /// The main key-frame is current for the whole walk, so objects reached directly from the
        /// view record it as their owner unless a scene's key-frame takes over. The finally block
        /// clears the field even if the walk throws on a duplicate.
        /// </summary>
        private void Load()
        {
            SetCurrentKeyFrame( _graph.View.MainKeyFrame );

            try
            {
                // The view's own contents live in the root scope, the empty string.
                LoadObject( string.Empty, _graph.View );
            }
            finally
            {
                SetCurrentKeyFrame( null );
            }
        }

        private void LoadObject( string parentScope, DataObject obj )
        {
            // The visitor closure captures the scope, so each nested call can use a different one.
            DataVisitor.Visit( obj, AddedItemVisitor( parentScope ) );
        }

        /// <summary>
        /// Skip keeps the visitor out of ignored properties; scenes and customizations are loaded
        /// by LoadScene and LoadSharedControl, which set the right scope and key-frame. Continue
        /// lets the visit descend into the value's children.
        /// </summary>
        private System.Func<DataObject, DataProperty, DataObject, VisitorAction> AddedItemVisitor( string parentScope )
        {
            return ( parent, property, value ) =>
                   {
                       if ( IgnoreProperty( property ) )
                           return VisitorAction.Skip;

                       ViewElement element = value as ViewElement;
                       if ( element != null )
                       {
                           // Every visited element is mapped under the scope captured by the
                           // closure.
                           Map( element, parentScope );

                           SharedControl sharedControl = element as SharedControl;
                           if ( sharedControl != null )
                           {
                               // The contents of a shared control are scoped under its qualified
                               // id, that is, the parent scope joined to the control's own id.
                               string qualifiedId = ObjectReference.Combine( parentScope, element.Id );
                               LoadSharedControl( qualifiedId, sharedControl );
                           }
                           else
                           {
                               View view = element as View;
                               // A nested view's default scene is loaded in the same scope as the
                               // view, not a deeper one.
                               if ( view != null )
                                   LoadScene( parentScope, view.DefaultScene );
                           }
                       }

                       return VisitorAction.Continue;
                   };
        }

        /// <summary>
        /// Each key-frame is made current while its operations load, so items added there record it
        /// as owner. The key-frame is then mapped while still current, so it owns itself. Scenes
        /// based on this one are loaded recursively in the same scope, and the scene itself is
        /// mapped last, under whatever key-frame was current on entry.
        /// </summary>
        private void LoadScene( string ownerScope, Scene scene )
        {
            foreach ( KeyFrame keyFrame in scene.KeyFrames )
            {
                KeyFrame parentKeyFrame = SetCurrentKeyFrame( keyFrame );

                try
                {
                    LoadOperations( ownerScope, keyFrame.Operations );

                    Map( keyFrame, ownerScope );
                }
                finally
                {
                    // Restoring the previous frame makes SetCurrentKeyFrame behave like a stack
                    // across nested scenes.
                    SetCurrentKeyFrame( parentKeyFrame );
                }
            }

            foreach ( Scene derivedScene in _graph.GetScenesBasedOn( scene, false ) )
            {
                LoadScene( ownerScope, derivedScene );
            }

            Map( scene, ownerScope );
        }

        private void LoadOperations( string ownerScope, IEnumerable<Operation> operations )
        {
            foreach ( Operation operation in operations )
            {
                LoadOperation( ownerScope, operation );
            }
        }

        /// <summary>
        /// Only an Add whose item is a DataObject is descended into. The item's scope is the owner
        /// scope extended by the scope part of the target; with an empty target scope the item
        /// stays in the owner scope. The operation itself is mapped under the plain owner scope.
        /// </summary>
        private void LoadOperation( string ownerScope, Operation operation )
        {
            if ( operation.OperationType == OperationType.Add )
            {
                Add add = (Add)operation;
                DataObject value = add.Item as DataObject;
                if ( value != null )
                {
                    string scope = ObjectReference.GetScope( add.Target );
                    string combinedOwnerScope = string.IsNullOrEmpty( scope ) ? ownerScope : ObjectReference.Combine( ownerScope, scope );

                    LoadObject( combinedOwnerScope, value );
                }
            }

            Map( operation, ownerScope );
        }

        /// <summary>
        /// Scene customizations and their operations, and the control's own customization
        /// operations, are all scoped under the control's qualified id. The owner is whichever
        /// key-frame was current when the control was reached.
        /// </summary>
        private void LoadSharedControl( string qualifiedId, SharedControl sharedControl )
        {
            foreach ( SceneCustomization customization in sharedControl.SceneCustomizations )
            {
                LoadOperations( qualifiedId, customization.Operations );
                Map( customization, qualifiedId );
            }

            LoadOperations( qualifiedId, sharedControl.Customizations );
        }

        /// <summary>
        /// A null property, as at the root of a visit, is never ignored. Calculated and weak
        /// properties are skipped, along with Scenes, Customizations, SceneCustomizations and
        /// Instance, so the visitor never descends into them.
        /// </summary>
        private static bool IgnoreProperty( DataProperty property )
        {
            return property != null &&
                   ( property.IsCalculated ||
                     property.IsWeak ||
                     property == View.ScenesProperty ||
                     property == SharedControl.CustomizationsProperty ||
                     property == SharedControl.SceneCustomizationsProperty ||
                     property == SharedControl.InstanceProperty );
        }

        /// <summary>
        /// Elements are checked against the id index before the object is checked against the scope
        /// index, so a repeated local id throws even when the scopes differ. Non-element objects
        /// are stored with a null id.
        /// </summary>
        private void Map( DataObject obj, string ownerScope )
        {
            string id = null;
            ViewElement viewElement = obj as ViewElement;
            if ( viewElement != null )
            {
                if ( _elementsById.ContainsKey( viewElement.Id ) )
                    throw DataContract.RaiseArgumentException( nameof(obj), "Element ID already exists on document: '{0}'.", viewElement.Id );

                _elementsById.Add( viewElement.Id, viewElement );

                id = viewElement.Id;
            }

            if ( _scopeInfoByObject.ContainsKey( obj ) )
                throw DataContract.RaiseArgumentException( nameof(obj), "Object already exists on document: '{0}'.", obj );

            _scopeInfoByObject.Add( obj, new ScopeInfo( ownerScope, id, _currentKeyFrame ) );
        }

        /// <summary>
        /// Returns the previous frame so callers can put it back in a finally block.
        /// </summary>
        private KeyFrame SetCurrentKeyFrame( KeyFrame keyFrame )
        {
            KeyFrame parent = _currentKeyFrame;
            _currentKeyFrame = keyFrame;

            return parent;
        }

        private void OnPropertyChanged( object sender, DataPropertyChangedEventArgs e )
        {
            if ( e.Property == ViewElement.IdProperty )
            {
                ViewElement element = (ViewElement)sender;

                string oldId = (string)e.OldValue;
                string newId = (string)e.NewValue;

                // Removing before adding lets an element keep its index slot; Add still throws if
                // the new id already belongs to another element.
                _elementsById.Remove( oldId );
                _elementsById.Add( newId, element );

                // Uses the throwing overload, so an id change on an untracked element raises here.
                ScopeInfo info = GetScopeInfo( element );
                string oldQualifiedId = ObjectReference.Combine( info.Scope, oldId );
                string newQualifiedId = ObjectReference.Combine( info.Scope, newId );

                // ScopeInfo is a shared reference held in the dictionary, so this in-place change
                // needs no write-back.
                info.Id = newId;

                if ( sender is SharedControl )
                {
                    // Renaming a shared control changes the scope of all its contents, so nested
                    // scopes and transition trigger prefixes move with it.
                    RemapScope( oldQualifiedId, newQualifiedId );
                }
                else
                {
                    // Update any transition triggers now referring to incorrect targets.
                    //
                    // At time of writing, a ViewElement could only be contained by one key-frame (in an Add operation
                    // or in the view's scenes) and if it does not appear in operations, it cannot be part of a transition.
                    // This means we ignore the owners of other key-frames that contain Add operations with the same ID.
                    //   - View B extends view A by inserting an Add operation to the entry key-frame
                    //   - A trigger is made in view B to the inserted Add item
                    //   - The inserted Add item changes ID in view A
                    //
                    // We can avoid this by only remapping triggers from descendants of the owner key-frame.
                    RemapTransitionTrigger( info.Owner, oldQualifiedId, newQualifiedId, true );
                }
            }
            else if ( e.Property == Operation.TargetProperty )
            {
                // For simplicity we are going to assume the target is always part of the same view object tree and in the same key-frame.
                Add add = sender as Add;
                // Only Add operations react to a target change; other operations are ignored here.
                if ( add != null )
                {
                    DataObject value = add.Item as DataObject;
                    string oldScope = ObjectReference.GetScope( (string)e.OldValue );
                    string newScope = ObjectReference.GetScope( (string)e.NewValue );

                    if ( value != null )
                    {
                        // Every object reachable from the item whose recorded scope equals the old
                        // scope exactly is given a new ScopeInfo with the same id and owner.
                        if ( oldScope != newScope )
                        {
                            foreach ( DataObject obj in DataVisitor.GetObjects( value ) )
                            {
                                ScopeInfo info;
                                if ( _scopeInfoByObject.TryGetValue( obj, out info ) && info.Scope == oldScope )
                                    _scopeInfoByObject[ obj ] = new ScopeInfo( newScope, info.Id, info.Owner );
                            }
                        }

                        // For an event command, triggers hold the scope joined to the target
                        // itself, so a trigger naming the old target is moved to the new one.
                        if ( add.Property.IsEventCommand )
                        {
                            string scope = GetScope( add, true );
                            KeyFrame owner = GetOwner( add, true );

                            string eventTrigger = ObjectReference.Combine( scope, (string)e.OldValue );
                            string newEventTrigger = ObjectReference.Combine( scope, (string)e.NewValue );
                            RemapTransitionTrigger( owner, eventTrigger, newEventTrigger, true );
                        }
                        else if ( oldScope != newScope )
                        {
                            // Otherwise each element inside the item that has commands moves its
                            // qualified id from the old scope to the new one. Pairs are collected
                            // first, and repeats of the same old id are dropped by a linear scan.
                            List<KeyValuePair<string, string>> additionalReplacements = null;
                            foreach ( ViewElement element in DataVisitor.GetObjects( value ).OfType<ViewElement>().Where( element => Commands.GetCommands( element ).Any() ) )
                            {
                                string id = ObjectReference.Combine( oldScope, element.Id );

                                // The first match creates the list and needs no duplicate check.
                                if ( additionalReplacements == null )
                                {
                                    additionalReplacements = new List<KeyValuePair<string, string>>();
                                }
                                else
                                {
                                    bool alreadyTracked = false;
                                    for ( int i = 0; i < additionalReplacements.Count; i++ )
                                    {
                                        KeyValuePair<string, string> entry = additionalReplacements[ i ];
                                        if ( entry.Key == id )
                                        {
                                            alreadyTracked = true;
                                            break;
                                        }
                                    }

                                    if ( alreadyTracked )
                                        continue;
                                }

                                string newId = ObjectReference.Combine( newScope, element.Id );
                                additionalReplacements.Add( new KeyValuePair<string, string>( id, newId ) );
                            }

                            if ( additionalReplacements != null )
                            {
                                // The owner is looked up only when at least one replacement
                                // exists.
                                KeyFrame owner = GetOwner( add, true );
                                for ( int i = 0; i < additionalReplacements.Count; i++ )
                                {
                                    RemapTransitionTrigger( owner, additionalReplacements[ i ].Key, additionalReplacements[ i ].Value, true );
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any scope that IsInnerScope reports as inside oldScope gets its prefix swapped by
        /// slicing off oldScope.Length characters. With oldScope "a.b", newScope "a.x" and scope
        /// "a.b.c", the result is "a.x.c".
        /// </summary>
        private void RemapScope( string oldScope, string newScope )
        {
            foreach ( KeyValuePair<DataObject, ScopeInfo> entry in _scopeInfoByObject.ToList() )
            {
                string scope = entry.Value.Scope;
                if ( scope != null && ObjectReference.IsInnerScope( scope, oldScope ) )
                    entry.Value.Scope = newScope + scope.Substring( oldScope.Length );
            }

            RemapTransitionScope( oldScope, newScope );
        }

        /// <summary>
        /// Disconnected transitions are left alone.
        /// </summary>
        private void RemapTransitionScope( string oldScope, string newScope )
        {
            foreach ( SceneTransition transition in _graph.GetTransitions() )
            {
                if ( transition.IsDisconnected )
                    continue;

                string oldTrigger = transition.Trigger;

                // Matches either the whole scope or a prefix followed by a dot. With oldScope "a",
                // the trigger "a.b" becomes newScope + ".b", while "ab" is skipped because its
                // character at index 1 is 'b'.
                if ( oldTrigger.StartsWith( oldScope ) &&
                     ( oldTrigger.Length == oldScope.Length || oldTrigger[ oldScope.Length ] == '.' ) )
                {
                    transition.Trigger = newScope + transition.Trigger.Substring( oldScope.Length );
                }
            }
        }

        /// <summary>
        /// With qualifiedIds the whole trigger is compared with oldId; otherwise only the local
        /// part after Split is compared, and the trigger is rebuilt with its original scope. The
        /// key-frames after owner are gathered on the first match only, and only transitions
        /// sourced from owner or one of those frames are rewritten.
        /// </summary>
        private void RemapTransitionTrigger( KeyFrame owner, string oldId, string newId, bool qualifiedIds )
        {
            HashSet<KeyFrame> applicableKeyFrames = null;

            foreach ( SceneTransition transition in _graph.GetTransitions() )
            {
                if ( transition.IsDisconnected )
                    continue;

                string scope = null;
                string trigger;

                if ( qualifiedIds )
                {
                    trigger = transition.Trigger;
                }
                else
                {
                    ObjectReference.Split( transition.Trigger, out scope, out trigger );
                }


                if ( trigger == oldId )
                {
                    if ( applicableKeyFrames == null )
                        applicableKeyFrames = new HashSet<KeyFrame>( _graph.GetKeyFramesAfter( owner ) );

                    // If the transition's source is in the tree owned by our copy, then do the remapping
                    //
                    // Operations can be owned by multiple key-frames so this may be too simplistic.
                    // Additionally operations can be added to scenes so exceptions are expected when this simplistic
                    // analysis gets the wrong impression.
                    if ( transition.SourceKeyFrame == owner ||
                         applicableKeyFrames.Contains( transition.SourceKeyFrame ) )
                    {
                        if ( qualifiedIds )
                            transition.Trigger = newId;
                        else
                            transition.Trigger = ObjectReference.Combine( scope, newId );
                    }
                }
            }
        }

        /// <summary>
        /// Only the id index is cleared. The scope entry stays, and OnDataObjectAttached compares
        /// against it to notice an id change on reattach.
        /// </summary>
        private void OnDataObjectDetached( object sender, DataObjectDetachedEventArgs e )
        {
            DataObject detachedObject = e.Object;
            ViewElement viewElement = detachedObject as ViewElement;
            if ( viewElement != null )
            {
                _elementsById.Remove( viewElement.Id );
            }
        }

        /// <summary>
        /// Both the object and its parent are redirected from collections to their owners. Indexer
        /// assignment is used so that reattaching overwrites an entry instead of throwing.
        /// </summary>
        private void OnDataObjectAttached( object sender, DataObjectAttachedEventArgs e )
        {
            DataObject obj = e.Object;
            if ( obj is IDataCollection )
                obj = ( (IDataCollection)obj ).OwnerObject;

            DataObject parent = e.Parent;
            IDataCollection collection = parent as IDataCollection;
            if ( collection != null )
                parent = collection.OwnerObject;

            string id = null;
            ViewElement viewElement = obj as ViewElement;

            if ( viewElement != null )
            {
                id = viewElement.Id;
                _elementsById[ id ] = viewElement;
            }

            // Scope and owner come from the parent, which must already be tracked, or the lookups
            // throw.
            string scope = GetScope( parent, obj );
            KeyFrame owner = GetKeyFrame( parent );

            ScopeInfo previousScopeInfo;
            if ( viewElement != null && _scopeInfoByObject.TryGetValue( obj, out previousScopeInfo ) &&
                 previousScopeInfo.Id != id )
            {
                // A shared control's qualified id is the scope of its contents, so its previous
                // and current qualified ids are compared, while other elements are matched by
                // local id against the local part of each trigger.
                if ( viewElement is SharedControl )
                    RemapScope( ObjectReference.Combine( previousScopeInfo.Scope, previousScopeInfo.Id ), ObjectReference.Combine( scope, id ) );
                else
                    RemapTransitionTrigger( owner, previousScopeInfo.Id, id, false );
            }

            // Replaces any earlier entry, which gives a reattached object a new owner.
            _scopeInfoByObject[ obj ] = new ScopeInfo( scope, id, owner );
        }

        /// <summary>
        /// A key-frame parent is itself the owner; any other parent passes on its own recorded
        /// owner.
        /// </summary>
        private KeyFrame GetKeyFrame( DataObject parent )
        {
            KeyFrame key = parent as KeyFrame;
            if ( key != null )
                return key;

            return GetOwner( parent );
        }

        /// <summary>
        /// Starts from the parent's scope, which throws for an untracked parent. Operations and
        /// scene customizations under a shared control go one level deeper, into its id. An Add's
        /// item takes the Add's scope extended by its target's scope part, matching LoadOperation.
        /// </summary>
        private string GetScope( DataObject parent, DataObject obj )
        {
            string result = GetScope( parent );

            SharedControl sharedControl = parent as SharedControl;
            if ( sharedControl != null )
            {
                if ( obj is Operation || obj is SceneCustomization )
                    return ObjectReference.Combine( result, sharedControl.Id );
            }
            else
            {
                Add add = parent as Add;
                if ( add != null && add.Item == obj )
                {
                    string addTarget = ObjectReference.GetScope( add.Target );
                    string targetScope = string.IsNullOrEmpty( addTarget ) ? result : ObjectReference.Combine( result, addTarget );
                    return targetScope;
                }
            }

            return result;
        }

        /// <summary>
        /// Scope and Id are settable so renames can update them in place; Owner is fixed, so
        /// changing it means storing a new instance.
        /// </summary>
        private class ScopeInfo
        {
            private readonly KeyFrame _owner;

            public ScopeInfo( string scope, string id, KeyFrame owner )
            {
                Scope = scope;
                Id = id;
                _owner = owner;
            }

            public string Scope { get; set; }
            public string Id { get; set; }

            public KeyFrame Owner => _owner;
        }
    }
}
