using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Operations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// <see cref="CloneWriter"/> that keeps track of previously mapped object using source 
	/// Id, remaping Scene command Ids, Operation Ids.
	/// </summary>
	public class MappingCloneWriter : CloneWriter
	{
		/// <summary>
		/// Receives the source id, but the default generator ignores it and always returns
		/// ViewElement.NewId().
		/// </summary>
		private readonly Func<string, string> _generateNewId;
		/// <summary>
		/// Keyed by the new id. If a second target maps to an id that a different target already
		/// holds, it gets a freshly generated id instead of sharing it.
		/// </summary>
		private readonly Dictionary<string, ViewElement> _mappedObjects;
		/// <summary>
		/// Shared by all writers because it keeps no state; the writer is passed in as the visit
		/// argument.
		/// </summary>
		private readonly static RemapIdCommandVisitor _CommandVisitor = new RemapIdCommandVisitor();
        /// <summary>
        /// Scene ids live in one flat table. Element ids are scoped per ScreenPartInstance.
        /// </summary>
        private Dictionary<string, string> _sceneMap;

        /// <summary>
        /// This is the current scope. CopyTo swaps it while copying inside a ScreenPartInstance and
        /// restores it afterwards.
        /// </summary>
        private ScopeMap _scopeMap;

        #region Constructors
		public MappingCloneWriter() : this( null )
        {

        }

		public MappingCloneWriter( Func<string, string> generateNewId ) : this( null, generateNewId )
        {
        }

		/// <summary>
		/// A null context falls back to a new CloneContext(false).
		/// </summary>
		private MappingCloneWriter( CloneContext context, Func<string, string> generateNewId ) : base( context ?? new CloneContext( false ) )
        {
            _scopeMap = new ScopeMap();
            _sceneMap = new Dictionary<string, string>();
            _generateNewId = generateNewId ?? ( (id) => ViewElement.NewId( ) );
            _mappedObjects = new Dictionary<string, ViewElement>();
        }
        #endregion //Constructors
		
		#region Methods

        /// <summary>
        /// Sets the new mapped Id of a Scene given its originalyId.
        /// </summary>
        /// <param name="originalId"></param>
        /// <param name="newId"></param>
		public void SetSceneId( string originalId, string newId )
        {
            // Mapping the same scene again is allowed only with the same new id; a different id
            // throws.
            string mappedId;
            if ( !_sceneMap.TryGetValue( originalId, out mappedId ) )
                _sceneMap.Add( originalId, newId );
            else if ( newId != mappedId )
                throw DataContract.RaiseArgumentException( "newId", "Cannot map Scene ID '{0}' to  '{1}', ID is already mapped to '{2}'.", originalId, newId, mappedId );
        }

        /// <summary>
        /// Returns the mapped scene Id given its original id. 
        /// </summary>
        /// <param name="originalId">Scene Id being requested.</param>
        /// <param name="newIfNotFound">If true a new Id will be created if originalId was not yet mapped. Otherwise the originalId is returned.</param>
        /// <returns></returns>
		public string GetSceneId( string originalId, bool newIfNotFound = true )
        {
            // Null or empty ids pass through unchanged and are never recorded.
            if ( String.IsNullOrEmpty( originalId ) )
                return originalId;

            string newId;

            if ( !_sceneMap.TryGetValue( originalId, out newId ) )
            {
                // With newIfNotFound false, an unknown scene keeps its original id, so a reference
                // to a scene outside the copy still points to that scene.
                if ( !newIfNotFound )
                    return originalId;

                newId = _generateNewId( originalId );
                _sceneMap.Add( originalId, newId );
            }

            return newId;
        }

        /// <summary>
        /// Manually sets the new assigned id for a <see cref="ScreenPartInstance"/>.
        /// </summary>
        /// <param name="originalId">Original instance id</param>
        /// <param name="newId">New assigned id</param>
		public void SetId( string originalId, string newId )
        {
            SetId( _scopeMap, originalId, newId );
        }

        /// <summary>
        /// Returns the new assigned id of a <see cref="ScreenPartInstance"/>.
        /// </summary>
        /// <param name="originalId">Original instance id</param>
        /// <param name="newIfNotFound">True to automatically add an id to a  <see cref="ScreenPartInstance"/>. Otherwise it returns the original Id.</param>
        /// <returns></returns>
		public string GetId( string originalId, bool newIfNotFound = true )
        {
            // A dotted id is a path through nested ScreenPartInstance scopes. Each segment is
            // mapped in the scope reached by the previous one, e.g. "a.b" maps "a" here, then maps
            // "b" inside the scope registered for "a".
            if ( originalId.IndexOf('.') == -1 )
                return GetMappedId( _scopeMap, originalId, newIfNotFound );

            var sb = new StringBuilder( originalId.Length + 4 );
            var paths = ObjectReference.SplitPath( originalId );
            var map = _scopeMap;
            for ( int i = 0; i < paths.Length; i++ )
            {
                var mappedId = GetMappedId( map, paths[ i ], newIfNotFound );
                if ( i > 0 )
                    sb.Append( '.' );

                sb.Append( mappedId );

                // Scopes are keyed by the original segment id. A segment with no scope of its own
                // keeps the current scope.
                map = map.GetMap(paths[i]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// After event handlers are assigned new Ids, it will also change the values of those event handler commands.
        /// </summary>
        /// <param name="obj">Object to check for commands.</param>
		public void RemapOperations(DataObject obj)
        {
            // For commands, scene ids are remapped. For operations, element ids are mapped without
            // creating new ones, so references to elements outside the copy are left as they are.
            var cmd = obj as Command;
            if ( cmd != null )
                 cmd.Visit( _CommandVisitor, this );
            else
            {
                var op = obj as Operation;
                if ( op != null )
                    OperationMapper.MapId( op, ( id ) => GetId( id, false ) );
            }
        }
		#endregion //Methods

		#region Overrides
		protected override void CopyTo( DataProperty property, DataObject source, DataObject target )
		{
            // Children of a ScreenPartInstance are copied in a new child scope so their ids map
            // apart from equal ids elsewhere. The scope is registered with Dictionary.Add, so two
            // instances with the same id in one scope throw.
            ScopeMap prev = _scopeMap;
            _scopeMap = _scopeMap.GetMap(source);

            try
            {
                //copy object
                base.CopyTo( property, source, target );
            }
            finally
            {
                //restore scope map
                _scopeMap = prev;
            }

            // The element's own id is mapped after the scope is restored, because it belongs to
            // the parent's scope, not its own.
            var srcViewElem = source as ViewElement;

            if ( srcViewElem != null )
            {
                var targetViewElem = (ViewElement)target;

                //get or generate a new ID
                var id = GetId( srcViewElem.Id, true );

                //ensure the ID has not been used
                ViewElement mapped;
                if ( _mappedObjects.TryGetValue( id, out mapped ) )
                {
                    //found one but may be the same
                    if ( mapped != targetViewElem )
                        id = _generateNewId( srcViewElem.Id );
                }
                else
                {
                    //keep track of mapped objects
                    _mappedObjects.Add( id, targetViewElem );
                }

                //set new mapped ID
                targetViewElem.Id = id;
            }

            //remap operations for target element
            RemapOperations(target);
		}
		#endregion //Overrides
		
		#region ScopeMap

        /// <summary>
        /// Same rule as SetSceneId, applied within a single scope.
        /// </summary>
        static void SetId( ScopeMap map, string originalId, string newId )
        {
            string mappedId;
            if ( !map.TryGetValue( originalId, out mappedId ) )
                map.Add( originalId, newId );
            else if ( newId != mappedId )
                throw DataContract.RaiseArgumentException( "newId", "Cannot map ID '{0}' to  '{1}', ID is already mapped to '{2}'.", originalId, newId, mappedId );
        }

        /// <summary>
        /// Generated ids are stored in the given scope only, so the same original id in another
        /// scope gets its own replacement.
        /// </summary>
        string GetMappedId( ScopeMap map, string originalId, bool newIfNotFound )
        {
            if ( String.IsNullOrEmpty( originalId ) )
                return originalId;

            string newId;

            if ( !map.TryGetValue( originalId, out newId ) )
            {
                if ( !newIfNotFound )
                    return originalId;

                newId = _generateNewId( originalId );
                map.Add( originalId, newId );
            }

            return newId;
        }

        /// <summary>
        /// A tree of id tables with one child per copied ScreenPartInstance, keyed by that
        /// instance's source id.
        /// </summary>
        class ScopeMap
        {
            readonly Dictionary<string, string> _idMaps;
            readonly Dictionary<string, ScopeMap> _scopeMap;

            public ScopeMap()
            {
                _idMaps = new Dictionary<string, string>();
                _scopeMap = new Dictionary<string, ScopeMap>();
            }

            /// <summary>
            /// Returns this scope when there is no child, so path segments that are not instances
            /// keep mapping at the same level.
            /// </summary>
            public ScopeMap GetMap( string id )
            {
                ScopeMap map;
                if ( _scopeMap.TryGetValue( id, out map ) )
                    return map;

                return this;
            }

            /// <summary>
            /// Only a ScreenPartInstance opens a new scope; any other object shares the current
            /// one.
            /// </summary>
            public ScopeMap GetMap( DataObject source )
            {
                var sceneCmp = source as ScreenPartInstance;
                if ( sceneCmp != null )
                {
                    var map = new ScopeMap();
                    _scopeMap.Add( sceneCmp.Id, map );
                    return map;
                }
                return this;
            }

            public bool TryGetValue( string originalId, out string currentNewId )
            {
                return _idMaps.TryGetValue( originalId, out currentNewId );
            }

            public void Add( string originalId, string newId )
            {
                _idMaps.Add( originalId, newId );
            }
        }
        #endregion

        /// <summary>
        /// Rewrites the SceneId of scene navigation commands with newIfNotFound false, so only
        /// scenes already mapped through SetSceneId or GetSceneId change.
        /// </summary>
        class RemapIdCommandVisitor : CommandVisitor<MappingCloneWriter>
        {
            public override void Visit( CommandApply command, MappingCloneWriter arg )
            {
                command.SceneId = arg.GetSceneId( command.SceneId, false );
            }

            public override void Visit( CommandNext command, MappingCloneWriter arg )
            {
                command.SceneId = arg.GetSceneId( command.SceneId, false );
            }

            public override void Visit( CommandRevert command, MappingCloneWriter arg )
            {
                command.SceneId = arg.GetSceneId( command.SceneId, false );
            }

            public override void Visit( CommandGoTo command, MappingCloneWriter arg )
            {
                command.SceneId = arg.GetSceneId( command.SceneId, false );
            }

            public override void Visit( CommandSwitchTo command, MappingCloneWriter arg )
            {
                command.SceneId = arg.GetSceneId( command.SceneId, false );
            }
        }
    }
}
