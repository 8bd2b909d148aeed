/*
 * ControlMap walks the bind scope's content tree when it is built and attaches to each view, view
 * element, data collection and command condition the walk reaches. Attaching subscribes to that
 * object's change events and records view elements with a non-empty id in a dictionary. Property
 * and collection handlers detach the old subtree and attach the new one, so the subscriptions and
 * the dictionary follow later edits to the tree. Dispose repeats the walk in detach mode.
 * Separately, static helpers read and write a SceneObjectOwner extension value that links a scene
 * object to its source object and key frame.
 */
namespace Infragistics.Prototypes.Model.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Data;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Visitors;
    using Infragistics.Prototypes.Model.Views.Data.Commands;
    using Interactions;
    using Primitives;

    /// <summary>
    ///     Maps the view elements of a bind scope by id and links scene objects to their source objects through <see cref="SceneObjectOwner">SceneObjectOwner</see>.
    /// </summary>
    public class ControlMap : IDisposable
    {
        private readonly IBindScope _bindScope;
        /// <summary>
        /// Keyed by element id with the default ordinal string comparison; Map throws rather than
        /// let two elements share an id.
        /// </summary>
        private readonly Dictionary<string, ViewElement> _elementById;
        private readonly ControlMapVisitor _visitor;

        #region ns

        #region Classes
        /// <summary>
        ///     Builds a control map.
        /// </summary>
        public ControlMap(IBindScope bindScope)
        {
            this._bindScope = bindScope;
            this._elementById = new Dictionary<string, ViewElement>();

            // The dictionary is created first because the attach walk calls Map; a tree that
            // already holds duplicate ids makes this constructor throw.
            this._visitor = new ControlMapVisitor(this);
            this._visitor.AttachTree(this._bindScope.Content);
        }

        private class ControlMapVisitor : DataObjectVisitorBase
        {
            private readonly ControlMap _controlMap;
            /// <summary>
            /// Set by AttachTree or DetachTree before each walk, so one visitor serves both
            /// directions; it decides whether each visited object goes to Attach or Detach.
            /// </summary>
            private Boolean _attaching;
            /// <summary>
            /// Saved and restored around the recursive call, so after a subtree is visited,
            /// siblings see their own parent again.
            /// </summary>
            private DataObject _parent;

            public ControlMapVisitor(ControlMap controlMap)
            {
                this._controlMap = controlMap;
            }

            public void AttachTree(DataObject obj)
            {
                this._attaching = true;
                Visit(obj);
            }

            public void DetachTree(DataObject obj)
            {
                this._attaching = false;
                Visit(obj);
            }

            protected override void VisitDataObject(DataProperty property, DataObject obj)
            {
                if (property != null)
                {
                    // Weak properties and the shared-control instance property are not walked
                    // into; OnPropertyChanged skips the same properties, so attach and detach stay
                    // symmetric.
                    if (property.IsWeak) return;
                    if (property == SharedControl.InstanceProperty) return;
                }

                var view = obj as View;
                if (view != null)
                {
                    // Do not process a linked view that belongs to a different IBindScope
                    var scope = DataBindingResolver.GetBindScope(view, false);
                    // A view with no bind scope is still processed; only a view bound to another
                    // scope is skipped, together with its whole subtree.
                    if (scope != null)
                        if (scope != this._controlMap._bindScope)
                            return;
                }

                // This return comes before the base visit, so an object of any other type hides
                // its descendants from the map as well.
                if (view == null &&
                    obj as ViewElement == null &&
                    obj as IDataCollection == null &&
                    obj as CommandCondition == null)
                    return;

                // The parent is attached before its children are visited, so its handlers are
                // already in place while the subtree is processed.
                if (this._attaching)
                    this._controlMap.Attach(obj);
                else
                    this._controlMap.Detach(obj);

                var prev = this._parent;
                this._parent = obj;
                base.VisitDataObject(property, obj);
                this._parent = prev;
            }
        }
        #endregion //Classes
        #region Methods

        #region Owner
        /// <summary>
        ///     Gets the key frame that owns a scene object.
        /// </summary>
        public static IKeyFrameInstance GetOwnerKeyFrame(DataObject element, bool throwExceptionIfNotFound = false)
        {
            // The key frame comes from the SceneObjectOwner that MapInstanceToSource stored; an
            // unmapped object yields null unless the caller asks for an exception.
            var owner = GetOwnerObject(element);
            if (owner != null)
                return owner.KeyFrame;
            if (throwExceptionIfNotFound)
                throw new ArgumentException(EX.OwnerSceneCannotBeFound);
            return null;
        }

        /// <summary>
        ///     Gets the scene that owns a scene element.
        /// </summary>
        public static ISceneInstance GetOwnerScene(ViewElement element, bool throwExceptionIfNotFound = false)
        {
            var owner = GetOwnerObject(element);
            if (owner != null)
                return owner.KeyFrame.SceneInstance;
            if (throwExceptionIfNotFound)
                throw new ArgumentException(EX.OwnerSceneCannotBeFound);
            return null;
        }

        /// <summary>
        ///     Gets the scene that owns a command, falling back to the scene that owns the element.
        /// </summary>
        public static ISceneInstance GetOwnerScene(ViewElement element, Command command, bool throwExceptionIfNotFound = false)
        {
            // The command's owner takes precedence; only when the command is null or unmapped is
            // the element's owner used.
            if (command != null)
            {
                var owner = GetOwnerObject(command);
                if (owner != null)
                    return owner.KeyFrame.SceneInstance;
            }
            return GetOwnerScene(element, throwExceptionIfNotFound);
        }

        /// <summary>
        ///     Gets the source object a scene object was created from.
        /// </summary>
        public static T ToSourceObject<T>(T sceneObject) where T : DataObject
        {
            // An object with no stored owner gives default(T), which is null for this
            // reference-type constraint.
            var owner = GetOwnerObject(sceneObject);
            if (owner == null)
                return default(T);
            return (T)owner.Source;
        }
        #endregion //Owner

        #region Dispose
        public void Dispose()
        {
            // The detach walk unmaps each element it reaches with an id; Clear then drops anything
            // the walk did not reach.
            this._visitor.DetachTree(this._bindScope.Content);
            this._elementById.Clear();
        }
        #endregion //Dispose

        #region Get Control by Key
        internal ViewElement Get(string id)
        {
            ViewElement result;
            return this._elementById.TryGetValue(id, out result) ? result : null;
        }
        #endregion //Get Control by Key

        #region Map
        internal static void MapInstanceToSource(IKeyFrameInstance keyFrameInstance, DataObject source, DataObject target)
        {
            // Setting the extension property replaces any owner stored earlier on the target.
            ControlMapInternals.SetOwnerObject(target, new SceneObjectOwner {Source = source, KeyFrame = keyFrameInstance});
        }

        private void Map(ViewElement element)
        {
            var id = element.Id;
            if (this._elementById.ContainsKey(id))
                throw DataContract.RaiseArgumentException("element", "There's another control already mapped with id '{0}'.", id);
            this._elementById.Add(id, element);
        }

        private void UnMap(String id)
        {
            // Remove returns false for an unknown id, which is turned into an exception instead of
            // being ignored.
            if (!this._elementById.Remove(id))
                throw DataContract.RaiseInvalidOperationException("Control with key {0} not found", id);
        }
        #endregion //Map

        #region OwnerObject
        private static SceneObjectOwner GetOwnerObject(DataObject obj)
        {
            return ControlMapInternals.GetOwnerObject(obj);
        }
        #endregion //OwnerObject
        #endregion //Methods



        private void Attach(DataObject obj)
        {
            obj.PropertyChanged += this.OnPropertyChanged;
            obj.CollectionCreated += this.OnCollectionCreated;

            var collection = obj as IDataCollection;
            if (collection != null)
                collection.CollectionChanged += this.OnCollectionChanged;

            var element = obj as ViewElement;
            // Elements with a null or empty id are never mapped; Detach makes the same check, so
            // they never reach UnMap and its exception.
            if (element != null && !String.IsNullOrEmpty(element.Id))
                Map(element);
        }

        private void Detach(DataObject obj)
        {
            obj.PropertyChanged -= this.OnPropertyChanged;
            obj.CollectionCreated -= this.OnCollectionCreated;

            var collection = obj as IDataCollection;
            if (collection != null)
                collection.CollectionChanged -= this.OnCollectionChanged;

            var element = obj as ViewElement;
            if (element != null && !String.IsNullOrEmpty(element.Id))
                UnMap(element.Id);
        }

        private void OnPropertyChanged(Object sender, DataPropertyChangedEventArgs e)
        {
            // Calculated properties and the shared-control instance are ignored, matching what the
            // visitor skips.
            if (e.Property.IsCalculated || e.Property == SharedControl.InstanceProperty) return;

            if (e.Property == ViewElement.IdProperty)
            {
                var element = (ViewElement)sender;

                // Example: an Id change from "a" to "b" calls UnMap("a") and then Map with "b"; if
                // "b" is already taken, Map throws after "a" has already been removed.
                var oldId = (String)e.OldValue;
                if (!String.IsNullOrEmpty(oldId)) UnMap(oldId);

                if (!String.IsNullOrEmpty(element.Id)) Map(element);
            }
            else
            {
                // The old subtree is detached before the new one is attached, so ids leaving the
                // tree are freed before incoming ids are checked.
                if (!e.Property.IsWeak)
                {
                    var oldChild = e.OldValue as DataObject;
                    if (oldChild != null) this._visitor.DetachTree(oldChild);
                    var newChild = e.NewValue as DataObject;
                    if (newChild != null) this._visitor.AttachTree(newChild);
                }
            }
        }

        private void OnCollectionCreated(Object sender, DataCollectionCreatedEventArgs e)
        {
            // Only the new collection itself is attached here; items added to it later arrive
            // through OnCollectionChanged.
            Attach((DataObject)e.Collection);
        }

        private void OnCollectionChanged(Object sender, DataCollectionChangedEventArgs e)
        {
            var collection = sender as IDataCollection;
            if (collection != null)
            {
                // Removed items are detached before added items are attached, so replacing an
                // element with id "x" by another element with id "x" does not hit the duplicate
                // check in Map.
                for (var i = 0; i < e.OldItems.Length; i++)
                {
                    var oldChild = e.OldItems[i] as DataObject;
                    if (oldChild != null) this._visitor.DetachTree(oldChild);
                }

                for (var i = 0; i < e.NewItems.Length; i++)
                {
                    var newChild = e.NewItems[i] as DataObject;
                    if (newChild != null) this._visitor.AttachTree(newChild);
                }
            }
        }

        #endregion ns
    }
}
