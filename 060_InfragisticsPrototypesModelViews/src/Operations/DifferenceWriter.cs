/*
 * Computes the list of operations that turns a source view element tree into a target tree. A
 * pre-pass indexes every source element by id and sorts each target element into either an element
 * kept from the source or a new addition. A parallel visit then walks both trees together: the
 * overridden visitor callbacks compare values, and a two-pointer merge handles collections,
 * emitting Set, Resize, Move, Add and Remove operations. Target values placed into operations are
 * copies made through the nested clone writer, which also maps each copy back to its original.
 * Removals are collected separately and placed after all other operations in the result.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Operations
{
    /// <summary>
    /// Calculates the differences between two ViewElement and its children in Operation objects
    /// </summary>
    public class DifferenceWriter : VisitorWriter
    {
        /// <summary>
        /// Clones target values for operations, and remembers each clone's original so later
        /// lookups can map a clone back to the target item it came from.
        /// </summary>
        private readonly DifferenceCloneWriter _cloneWriter;
        /// <summary>
        /// Every operation except removals, in the order the visit emits them.
        /// </summary>
        private readonly List<Operation> _operations;
        /// <summary>
        /// Removals, kept apart so CalculateDifferences can append them after all other operations.
        /// </summary>
        private readonly List<Operation> _removes;
        /// <summary>
        /// Target elements whose id has no source counterpart, plus clones found under added items;
        /// WasAdded checks this set.
        /// </summary>
        private readonly HashSet<ViewElement> _addedElements;
        /// <summary>
        /// All source elements grouped by id. A list is used because ids from the partial-id
        /// function can collide. Despite the name, a key here only means the id exists in the
        /// source.
        /// </summary>
        private readonly Dictionary<string, List<ViewElement>> _removedElements;
        /// <summary>
        /// For each id found in both trees, the pairs of source and target elements chosen as the
        /// same element.
        /// </summary>
        private readonly Dictionary<string, List<Pair>> _keptElements;
        /// <summary>
        /// Optional callback that receives the source and target Id of each matched pair.
        /// </summary>
        private readonly Action<string, string> _onMatchedElement;
        /// <summary>
        /// Optional function that maps a full object reference to the id used for matching; when it
        /// is null, the full reference is used.
        /// </summary>
        private readonly Func<string, string> _getPartialId;
        /// <summary>
        /// When true, shared control instance properties are compared, and templates are applied
        /// before matched shared controls are descended.
        /// </summary>
        private readonly bool _includeSharedControlInstances;

        /// <summary>
        /// The source and target pair currently being visited. Because it is a struct, Update
        /// returns a copy of the old state and Restore puts it back, so it behaves like a stack
        /// across the recursion.
        /// </summary>
        private StackState _state;
        /// <summary>
        /// Roots used to build object references, scopes and ids on each side, and as the root
        /// passed to the operation factory.
        /// </summary>
        private ViewElement _rootSource;
        private ViewElement _rootTarget;

        #region Constructors

        /// <summary>
        /// No partial-id mapping, no match callback, and shared control instances are included.
        /// </summary>
        internal DifferenceWriter() : this(null, null, true)
        {
            
        }

        /// <summary>
        /// Only the three options are stored here; the roots are set on each CalculateDifferences
        /// call, and the collections are never reset between calls.
        /// </summary>
        internal DifferenceWriter(Func<string, string> getPartialId, Action<string, string> onMatchedElement, bool includeSharedControlInstances)
        {
            _includeSharedControlInstances = includeSharedControlInstances;
            _onMatchedElement = onMatchedElement;
            _getPartialId = getPartialId;
            _operations = new List<Operation>();
            _removes = new List<Operation>();
            _addedElements = new HashSet<ViewElement>();
            _removedElements = new Dictionary<string, List<ViewElement>>();
            _keptElements = new Dictionary<string, List<Pair>>();
            _cloneWriter = new DifferenceCloneWriter(this);
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Gets the source element being visited.
        /// </summary>
        protected ViewElement Source
        {
            // Only valid while inside VisitDataObjectInternal, between Update and Restore.
            get { return _state.Source; }
        }

        /// <summary>
        /// Gets the target element being visited.
        /// </summary>
        protected ViewElement Target
        {
            get { return _state.Target; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Calculates the operations to transform the source into the target.
        /// </summary>
        /// <param name="source">The source element.</param>
        /// <param name="target">The target element.</param>
        /// <returns>A list of operations.</returns>
        public IList<Operation> CalculateDifferences(ViewElement source, ViewElement target)
        {
            // The roots must be set before the pre-pass, because ids and references are built
            // relative to them.
            _rootSource = source;
            _rootTarget = target;

            // The pre-pass must run first: WasAdded, WasRemoved and GetKeptElement read the
            // dictionaries it fills.
            CalculateAddedAndRemoved(source, target);

            // A null property marks the root pair; IgnoreProperty returns false for null, so the
            // roots are always compared.
            VisitDataObjectInternal(source, null, target, false);

            // Example: 3 operations and 2 removals give an array of 5, with the removals at
            // indexes 3 and 4.
            var all = new Operation[_operations.Count + _removes.Count];

            _operations.CopyTo(all, 0);
            _removes.CopyTo(all, _operations.Count);

            return all;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Visits the specified DataProperty.
        /// </summary>
        /// <param name="property">The DataProperty visited.</param>
        /// <param name="value">The value visited.</param>
        protected override VisitorAction Visit(DataProperty property, object value)
        {
            // A null Target happens when the source side has an element but the target side has
            // none at this position, so there is nothing to compare against.
            if (IgnoreProperty(property) || Target == null)
            {
                return VisitorAction.Skip;
            }

            // The value visited belongs to Source; here it is compared with the same property read
            // from Target using AreEquals, which also requires the same runtime type.
            var targetValue = property.GetValue(Target);
            if (!AreEquals(targetValue, value))
            {
                // Bounds on a Control are split into Resize and position-change operations, so a
                // pure move does not become a whole Bounds Set.
                if (property == Panel.BoundsExtensionProperty)
                {
                    var sourceControl = Source as Control;
                    if (sourceControl != null)
                    {
                        var boundsSource = (Bounds)value;
                        var boundsTarget = (Bounds)targetValue;

                        // When both sides are auto-sized in both dimensions, differing sizes are
                        // not reported as a resize.
                        if (WasResized(boundsSource, boundsTarget))
                        {
                            AddResize(OperationFactory.Resize(_rootSource, sourceControl, boundsTarget.Width, boundsTarget.Height));
                        }

                        // AlreadyMoved is set when the element reached here through a Move that
                        // already carries its position, so a second position change is not
                        // emitted.
                        if (!_state.AlreadyMoved && WasMoved(boundsSource, boundsTarget))
                        {
                            AddChangePosition((Control) Source, boundsTarget.Left, boundsTarget.Top);
                        }

                        // Applies the target location and size to the source bounds. If the result
                        // still differs from the target, some other part of Bounds changed, and
                        // only then is a full Set also added.
                        var targetBounds = boundsSource.MoveTo(boundsTarget.Location).ResizeTo(boundsTarget.Size);
                        if (targetBounds != boundsTarget)
                        {
                            AddSet(OperationFactory.Set(_rootSource, Source, property, Copy(property, targetValue)));
                        }
                    }
                    else
                    {
                        AddSet(OperationFactory.Set(_rootSource, Source, property, Copy(property, targetValue)));
                    }
                }
                else
                {
                    AddSet(OperationFactory.Set(_rootSource, Source, property, Copy(property, targetValue)));
                }
            }

            return VisitorAction.Continue;
        }

        /// <summary>
        /// Visits the specified DataCollection property.
        /// </summary>
        /// <param name="property">The DataProperty visited.</param>
        /// <param name="sourceCollection">The collection visited.</param>
        protected override VisitorAction VisitCollection(DataProperty property, IDataCollection sourceCollection)
        {
            // Merges the source and target collections with two indexes and emits Remove, Add and
            // Move operations. It returns Skip so the base visitor does not descend into the items
            // again.
            if (IgnoreProperty(property))
            {
                return VisitorAction.Skip;
            }

            // A target collection still at its default value is treated as absent, the same as
            // null.
            var destCollection = property.HasDefaultValue(Target) ? null : property.GetValue(Target) as IDataCollection;

            // Holds the Adds and Moves seen since the last matched element, so their Before can be
            // set to that element's id.
            var operations = new List<Operation>();

            // A missing collection counts as -1, so the loop runs only while some side still has
            // items.
            var sourceCount = sourceCollection == null ? -1 : sourceCollection.Count;
            var destCount = destCollection == null ? -1 : destCollection.Count;

            int sourceIndex = 0;
            int destIndex = 0;
            while (sourceIndex < sourceCount || destIndex < destCount)
            {
                bool isEndSource = sourceCollection == null || sourceIndex >= sourceCount;
                bool isEndDest = destCollection == null || destIndex >= destCount;

                var sourceItem = !isEndSource ? sourceCollection[sourceIndex] : null;
                var destItem = !isEndDest ? destCollection[destIndex] : null;

                // When the target item is a clone made by this writer, the comparison uses the
                // original target item instead.
                if (destItem != null)
                {
                    object cloneSource;
                    if (_cloneWriter.TryGetSource(destItem, out cloneSource))
                    {
                        destItem = cloneSource;
                    }
                }

                var sourceElement = sourceItem as ViewElement;
                var destElement = destItem as ViewElement;

                // Items match when they are the same reference, or are elements with the same id
                // and data type. Example: source [A,B,C] and target [A,C,D] with B gone and D new:
                // A matches, B is removed, C matches, and D is added.
                if (!isEndSource && !isEndDest &&
                    (sourceItem == destItem || 
                     (sourceElement != null && destElement != null && ElementMatch(sourceElement, destElement))))
                {
                    if (sourceElement != null && destElement != null)
                    {
                        OnElementMatched(sourceElement, destElement);

                        // Pending Adds and Moves go before this matched element. They are flushed
                        // before recursing, so nested operations do not pick up this list.
                        UpdateOperationsBeforeElementAndClear(operations, destElement);
                        VisitDataObjectInternal(sourceElement, property, destElement, false);
                    }

                    sourceIndex++;
                    destIndex++;
                }
                else if (!isEndSource && (sourceElement == null || WasRemoved(sourceElement)))
                {
                    AddRemove(sourceCollection, sourceItem);
                    sourceIndex++;
                }
                else if (!isEndDest && (destElement == null || WasAdded(destElement)))
                {
                    // The added item is copied so the operation does not share the target's
                    // instance.
                    var cloneTarget = Copy(property, destItem);
                    var add = AddAdd(destCollection, cloneTarget);
                    operations.Add(add);

                    var d = cloneTarget as DataObject;
                    if (d != null)
                    {
                        // Walks inside the added copy so elements that already exist in the source
                        // become Moves instead of duplicated content.
                        DataVisitor.Visit(d, VisitAddedTargetElements);
                    }
                    
                    destIndex++;
                }
                else if (destElement != null)
                {
                    Pair keptPair;
                    var r = GetKeptElement(destElement, out keptPair);

                    DataContract.Assert(r);
                    OnElementMatched(keptPair.Source, destElement);

                    // The move scope is built from the target collection's owner.
                    var move = AddMove(GetTargetScope((ViewElement) destCollection.OwnerObject), keptPair.Source, keptPair.Target);
                    operations.Add(move);

                    // Descends with alreadyMoved true, because the Move already carries any
                    // position change.
                    VisitDataObjectInternal(keptPair.Source, property, destElement, true);
                    destIndex++;
                    sourceIndex++;
                }
                else
                {
                    // Fallback when neither side yields an operation; both indexes advance so the
                    // loop always ends.
                    destIndex++;
                    sourceIndex++;
                }
            }

            return VisitorAction.Skip;
        }

        /// <summary>
        /// Visits the specified DataObject property.
        /// </summary>
        /// <param name="property">The DataProperty visited.</param>
        /// <param name="dataObject">The DataObject visited.</param>
        protected override VisitorAction VisitDataObject(DataProperty property, DataObject dataObject)
        {
            // Handles object-valued properties. Element values are compared by id and recursed
            // into, other cloneable objects are compared by value, and everything else goes to the
            // base visitor.
            if (IgnoreProperty(property))
            {
                return VisitorAction.Skip;
            }

            var viewElement = dataObject as ViewElement;
            if (viewElement != null)
            {
                var targetValue = property.GetValue(Target);
                var targetElement = targetValue as ViewElement;

                // Only cloneable element properties get a Set. A null target clears the value, and
                // a non-matching target element replaces it with a copy.
                if (property.IsCloneable)
                {
                    if (targetValue == null)
                    {
                        AddSet(OperationFactory.Set(_rootSource, Source, property, null));
                    }
                    else if (targetElement != null)
                    {
                        if (ElementMatch(viewElement, targetElement))
                        {
                            OnElementMatched(viewElement, targetElement);
                        }
                        else
                        {
                            AddSet(OperationFactory.Set(_rootSource, Source, property, Copy(property, targetElement)));
                        }
                    }
                }

                // Templates are applied on both sides before recursing, so the instance content of
                // shared controls is present for comparison.
                if (_includeSharedControlInstances)
                {
                    var s = viewElement as SharedControl;
                    if (s != null)
                    {
                        s.ApplyTemplate();
                    }

                    var t = targetElement as SharedControl;
                    if (t != null)
                    {
                        t.ApplyTemplate();
                    }
                }

                // With no target element there is nothing to recurse into, so the children are
                // skipped.
                if (targetElement == null)
                    return VisitorAction.Skip;
                return VisitDataObjectInternal(viewElement, property, targetElement, false);
            }

            // A non-element cloneable object is compared as a whole value and never descended
            // into.
            if (!property.Type.IsCollection && property.IsCloneable)
            {
                var targetValue = property.GetValue(Target);
                var targetElement = targetValue as DataObject;

                if (dataObject != targetValue && dataObject != null)
                {
                    // Values count as different when the target is not a DataObject, or when
                    // Equals fails and their serialized XML also differs; two equal XML forms
                    // therefore produce no Set.
                    if (targetElement == null || !dataObject.Equals(targetElement) && DataXmlWriter.SaveToString(dataObject) != DataXmlWriter.SaveToString(targetElement))
                    {
                        AddSet(OperationFactory.Set(_rootSource, Source, property, Copy(property, targetValue)));
                    }
                }

                return VisitorAction.Skip;
            }

            return VisitorAction.Continue;
        }

        /// <summary>
        /// Visits the specified DataProperty to clone the inner DataObjects in DataCollection values of DataValues of the specified object to prevent a deep clone.
        /// </summary>
        /// <param name="property">The DataProperty being copied.</param>
        /// <param name="value">The value being copied.</param>
        protected virtual object Copy(DataProperty property, object value)
        {
            // Returns a copy suitable for storing in an operation, so operations do not hold
            // target instances.
            if (value == null)
            {
                return null;
            }

            var d = value as DataObject;
            if (d != null)
            {
                // Cloning through the shared clone writer records the mapping that TryGetSource
                // and GetOriginalTarget use later.
                return d.Clone(_cloneWriter);
            }

            // Primitive and enum values are returned as they are. A property declared as Object is
            // excluded here because its value could be any type.
            if ((property.Type.IsPrimitiveType && property.Type != DataBuiltInTypes.Object) || property.Type.IsEnumType)
            {
                return value;
            }

            // When the runtime type differs from the declared type, the runtime type's serializer
            // is used for the string round-trip that produces the copy.
            if (value.GetType() != property.Type.InstanceType)
            {
                var dt = DataTypeCatalog.GetDataType(value.GetType());
                var s = dt.Serializer.ObjectToString(dt, value);
                return dt.Serializer.ObjectFromString(dt, s);
            }

            var v = property.Type.Serializer.ObjectToString(property.Type, value);
            return property.Type.Serializer.ObjectFromString(property.Type, v);
        }

        /// <summary>
        /// Gets whether a DataProperty should be ignored when finding the differences.
        /// </summary>
        /// <param name="property">The DataProperty to check.</param>
        protected virtual bool IgnoreProperty(DataProperty property)
        {
            // The order of checks matters: the shared control instance property is allowed before
            // the later general rules can exclude it.
            if (_includeSharedControlInstances && property == SharedControl.InstanceProperty)
            {
                return false;
            }

            // Customizations, templates and key extensions are never compared directly.
            if (property == SharedControl.CustomizationsProperty || property == SharedControl.SceneCustomizationsProperty)
            {
                return true;
            }

            if (property == SharedPart.TemplateProperty)
            {
                return true;
            }

            if (property == CompositeControl.KeyExtensionProperty)
            {
                return true;
            }

            // A null property, which marks the root or a top-level visit, is never ignored.
            return property != null && (property.IsCalculated || !property.IsCloneable || property.IsWeak);
        }

        /// <summary>
        /// Called before visiting a pair of matching elements
        /// </summary>
        protected virtual void BeforeVisit(DataObject source, DataProperty property, DataObject target)
        {
            
        }

        /// <summary>
        /// Called after visiting a pair of matching elements
        /// </summary>
        protected virtual void AfterVisit(DataObject source, DataProperty property, DataObject target)
        {
           
        }

        /// <summary>
        /// Returns the content a shared control is built from; DifferenceCloneWriter uses it to
        /// compute customizations. If a control is both kinds, the screen part result is the one
        /// kept.
        /// </summary>
        protected virtual ViewElement GetSharedControlTemplate(SharedControl control)
        {
            ViewElement viewElement = null;

            var sharedPart = control as SharedPart;
            if (sharedPart != null)
            {
                viewElement = sharedPart.TemplateControl.Content;
            }

            var screenPart = control as ScreenPartInstance;
            if (screenPart != null && screenPart.Template != null)
            {
                // The template is cloned before switching scenes, so the template itself is not
                // changed; the instance state is used, or the default scene when the state is
                // empty.
                var scene = screenPart.Template.Clone(true);
                SceneManager.SwitchTo(string.IsNullOrEmpty(screenPart.State) ? scene.DefaultScene.Id : screenPart.State, scene, null);
                viewElement = scene.Content;
            }

            return viewElement;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets Before on every pending Add and Move to the given element's id, turning Moves from
        /// top placement into before-element placement, then clears the list for the next run.
        /// </summary>
        private static void UpdateOperationsBeforeElementAndClear(List<Operation> operations, ViewElement beforeElement)
        {
            for (int i = 0; i < operations.Count; i++)
            {
                var operation = operations[i];
                if (operation.OperationType == OperationType.Add)
                {
                    var add = (Add) operation;
                    add.Before = beforeElement.Id;
                }
                else if (operation.OperationType == OperationType.Move)
                {
                    var move = (Move) operation;
                    move.Before = beforeElement.Id;
                    move.Top = false;
                }
            }
            
            operations.Clear();
        }

        /// <summary>
        /// Two elements are the same when their ids, each taken relative to its own root and
        /// possibly shortened, are equal and their data types are identical.
        /// </summary>
        private bool ElementMatch(ViewElement sourceElement, ViewElement targetElement)
        {
            return GetSourceElementId(sourceElement) == GetTargetElementId(targetElement) &&
                   sourceElement.GetDataType() == targetElement.GetDataType();
        }

        private static bool WasMoved(Bounds source, Bounds target)
        {
            return source.Location != target.Location;
        }

        private static bool WasResized(Bounds source, Bounds target)
        {
            if (source.AutoHeight && target.AutoHeight && source.AutoWidth && target.AutoWidth)
            {
                return false;
            }
            return source.Size != target.Size;
        }

        /// <summary>
        /// Source elements are indexed first, because classifying target elements depends on that
        /// index.
        /// </summary>
        private void CalculateAddedAndRemoved(ViewElement source, ViewElement target)
        {
            DataVisitor.Visit(source, VisitSourceElements);
            DataVisitor.Visit(target, VisitTargetElements);
        }

        /// <summary>
        /// Runs the base visit for one source and target pair with _state set to that pair, and
        /// then restores the previous state.
        /// </summary>
        private VisitorAction VisitDataObjectInternal(ViewElement source, DataProperty property, ViewElement target, bool alreadyMoved)
        {
            if (source == null || target == null)
            {
                // A missing side under the shared control instance property is passed over without
                // visiting.
                if (property == SharedControl.InstanceProperty)
                {
                    return VisitorAction.Continue;
                }
            }

            var state = Update(source, target, alreadyMoved);
            BeforeVisit(source, property, target);

            var r = base.VisitDataObject(property, source);

            if (target != null)
            {
                // The base visit only covers properties present on the source, so target-only
                // extension properties and event commands are handled afterwards.
                VisitExtensionProperties(source, target);
                VisitDataEventCommandProperties(source, target);
            }

            // Restore runs before AfterVisit, so the hook sees the outer pair's state.
            Restore(state);
            AfterVisit(source, property, target);

            return r;
        }

        /// <summary>
        /// For each persistent extension property set on the target but not on the source, visits
        /// it with its default value. Visit then compares the default with the target value and
        /// emits a Set when they differ.
        /// </summary>
        private void VisitExtensionProperties(ViewElement source, ViewElement target)
        {
            HashSet<DataProperty> sourceProperties = null ;
            foreach (var dynProp in target.GetExtensionProperties())
            {
                if (dynProp.Property.IsPersistent)
                {
                    if (sourceProperties == null)
                    {
                        // The source property set is built lazily, only when the target has at
                        // least one persistent extension property.
                        sourceProperties = new HashSet<DataProperty>(source.GetExtensionProperties().Select(value => value.Property));
                    }

                    if (!sourceProperties.Contains(dynProp.Property))
                    {
                        Visit(dynProp.Property, dynProp.Property.GetDefaultValue(target));
                    }
                }
            }
        }

        /// <summary>
        /// Same idea for event commands: a command collection present only on the target is merged
        /// against its default collection, so its commands become Add operations.
        /// </summary>
        private void VisitDataEventCommandProperties(ViewElement source, ViewElement target)
        {
            HashSet<DataEvent> sourceEvents = null;
            foreach (var dataEvent in target.GetEventsWithCommands())
            {
                if (dataEvent.CommandProperty.IsPersistent)
                {
                    if (sourceEvents == null)
                    {
                        sourceEvents = new HashSet<DataEvent>(source.GetEventsWithCommands());
                    }

                    if (!sourceEvents.Contains(dataEvent))
                    {
                        VisitCollection(dataEvent.CommandProperty, (IDataCollection) dataEvent.CommandProperty.GetDefaultValue(target));
                    }
                }
            }
        }

        /// <summary>
        /// Pre-pass callback that records every source element under its id; ignored properties are
        /// skipped along with their subtrees.
        /// </summary>
        private VisitorAction VisitSourceElements(DataObject parent, DataProperty property, DataObject obj)
        {
            if (IgnoreProperty(property))
            {
                return VisitorAction.Skip;
            }

            var element = obj as ViewElement;
            if (element != null)
            {
                var id = GetSourceElementId(element);

                List<ViewElement> values;
                if (!_removedElements.TryGetValue(id, out values))
                {
                    values = new List<ViewElement>(1);
                    _removedElements.Add(id, values);
                }

                values.Add(element);
            }

            return VisitorAction.Continue;
        }

        /// <summary>
        /// Pre-pass callback that classifies each target element: if its id exists in the source it
        /// becomes a kept pair, otherwise it is recorded as added.
        /// </summary>
        private VisitorAction VisitTargetElements(DataObject parent, DataProperty property, DataObject obj)
        {
            if (IgnoreProperty(property))
            {
                return VisitorAction.Skip;
            }

            var element = obj as ViewElement;
            if (element != null)
            {
                var id = GetTargetElementId(element);
                List<ViewElement> values;
                if (_removedElements.TryGetValue(id, out values))
                {
                    // Chooses, among the source elements sharing this id, the one whose full
                    // reference equals the target's. Example: for [A,B] where B's reference
                    // matches, B is chosen; when none matches, the loop stops on the last one.
                    var targetRef = ObjectReference.Build(element, _rootTarget);
                    ViewElement sourceElement;
                    int i = 0;
                    do
                    {
                        sourceElement = values[i];
                        i++;
                    } while (ObjectReference.Build(sourceElement, _rootSource) != targetRef && i < values.Count);
                    
                    if (values.Count == 0)
                    {
                        _removedElements.Remove(id);
                    }

                    List<Pair> keptValues;
                    if (!_keptElements.TryGetValue(id, out keptValues))
                    {
                        keptValues = new List<Pair>(1);
                        _keptElements.Add(id, keptValues);
                    }

                    keptValues.Add(new Pair { Source = sourceElement, Target = element });
                }
                else
                {
                    _addedElements.Add(element);
                }
            }

            return VisitorAction.Continue;
        }

        private bool WasAdded(ViewElement targetElement)
        {
            return _addedElements.Contains(targetElement);
        }

        /// <summary>
        /// Finds the kept pair for this exact target instance, which requires the id to appear in
        /// both dictionaries; on failure it returns false with an empty pair.
        /// </summary>
        private bool GetKeptElement(ViewElement targetElement, out Pair keptPair)
        {
            var id = GetTargetElementId(targetElement);

            List<Pair> value;
            if (_removedElements.ContainsKey(id) && _keptElements.TryGetValue(id, out value))
            {
                for (int i = 0; i < value.Count; i++)
                {
                    if (value[i].Target == targetElement)
                    {
                        keptPair = value[i];
                        return true;
                    }
                }
            }

            keptPair = new Pair();
            return false;
        }

        /// <summary>
        /// A source element counts as removed when its id exists and no kept pair uses this exact
        /// instance. An id that is not in the index gives false.
        /// </summary>
        private bool WasRemoved(ViewElement sourceElement)
        {
            var id = GetSourceElementId(sourceElement);
            if (_removedElements.ContainsKey(id))
            {
                List<Pair> value;
                if (_keptElements.TryGetValue(id, out value))
                {
                    for (int i = 0; i < value.Count; i++)
                    {
                        if (value[i].Source == sourceElement)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks the cloned content of an added item. Elements that are kept from the source turn
        /// into Moves, and the rest are marked as added and searched recursively.
        /// </summary>
        private VisitorAction VisitAddedTargetElements(DataObject parent, DataProperty property, DataObject obj)
        {
            if (IgnoreProperty(property))
            {
                return VisitorAction.Skip;
            }

            var ops = new List<Move>();

            if (property != null && property.Type.IsCollection)
            {
                var collection = (IDataCollection) obj;
                if (collection != null)
                {
                    // The index advances only when no item is removed, because RemoveAt shifts the
                    // following items down.
                    for (int i = 0; i < collection.Count; )
                    {
                        var viewElement = collection[i] as ViewElement;
                        if (viewElement != null)
                        {
                            // Items are mapped back to their original target element so kept
                            // pairs, which hold originals, can be found.
                            var originalElement = GetOriginalTarget(viewElement) ?? viewElement;

                            Pair keptPair;
                            if (GetKeptElement(originalElement, out keptPair))
                            {
                                OnElementMatched(keptPair.Source, keptPair.Target);
                                var originalCollection = GetOriginalTarget(collection) ?? collection;

                                var scope = GetTargetScope((ViewElement) originalCollection.OwnerObject);
                                ops.Add(AddMove(scope, keptPair.Source, keptPair.Target));
                                VisitDataObjectInternal(keptPair.Source, property, keptPair.Target, true);

                                // A cloned copy of a kept element is removed from the cloned
                                // collection, so the Add does not carry content that the Move
                                // already places.
                                if (originalElement != viewElement)
                                {
                                    collection.RemoveAt(i);
                                }
                                else
                                {
                                    i++;
                                }
                            }
                            else
                            {
                                _addedElements.Add(viewElement);

                                // Pending Moves are placed before this added element, the same way
                                // UpdateOperationsBeforeElementAndClear handles them in
                                // VisitCollection.
                                for (int j = 0; j < ops.Count; j++)
                                {
                                    ops[j].Before = viewElement.Id;
                                    ops[j].Top = false;
                                }

                                ops.Clear();

                                DataVisitor.Visit(viewElement, VisitAddedTargetElements);
                                i++;
                            }
                        }
                        else
                        {
                            i++;
                        }
                    }

                    ops.Clear();
                }

                // Collections are handled here, so they are not descended again by the visitor.
                return VisitorAction.Skip;
            }

            return VisitorAction.Continue;
        }

        /// <summary>
        /// Returns the original target item behind a clone made by this writer, or null when the
        /// value was not produced by it.
        /// </summary>
        private T GetOriginalTarget<T>(T clone) where T : class
        {
            object original;
            if (_cloneWriter.TryGetSource(clone, out original))
            {
                return (T) original;
            }
            return null;
        }

        private void AddSet(Set operation)
        {
            _operations.Add(operation);
        }

        private void AddResize(Resize operation)
        {
            _operations.Add(operation);
        }

        /// <summary>
        /// Changes only the position: the old and new scopes are the same and no parent is given.
        /// </summary>
        private void AddChangePosition(Control sourceControl, int left, int top)
        {
            var oldScope = GetSourceScope(sourceControl);
            var operation = OperationFactory.Move(oldScope, oldScope, sourceControl, new Position(left, top), null, null, false);
            _operations.Add(operation);
        }

        /// <summary>
        /// The position is set only when the bounds differ, and the parent only when the parents do
        /// not match, so unchanged parts stay empty. Top is true until a later element sets Before.
        /// </summary>
        private Move AddMove(string oldScope, ViewElement sourceControl, ViewElement targetControl, bool top = true)
        {
            var newScope = GetTargetScope(targetControl);

            var sourceBounds = sourceControl.GetBounds(false);
            var targetBounds = targetControl.GetBounds(false);
            var position = sourceBounds != targetBounds ? (OptionalPosition)new Position(targetBounds.Left, targetBounds.Top) : OptionalPosition.Empty;
            var parent = ElementMatch(sourceControl.ParentElement, targetControl.ParentElement) ? null : (IContainer)targetControl.ParentElement;
            
            var operation = OperationFactory.Move(oldScope, newScope, targetControl, position, parent, null, top);
            _operations.Add(operation);

            return operation;
        }

        private Add AddAdd(IDataCollection collection, object targetItemClone)
        {
            // Built against the target root, because the collection and item come from the target
            // side.
            var operation = OperationFactory.Add(_rootTarget, collection, targetItemClone, null);
            _operations.Add(operation);
            return operation;
        }

        private void AddRemove(IDataCollection sourceCollection, object targetItem)
        {
            // The scope comes from the source side, because removal applies to the source
            // collection.
            var scope = GetSourceScope((ViewElement) sourceCollection.OwnerObject);
            _removes.Add(OperationFactory.Remove(scope, sourceCollection, targetItem));            
        }

        private string GetTargetScope(ViewElement element)
        {
            return ObjectReference.GetScope(ObjectReference.Build(element, _rootTarget));
        }

        private string GetSourceScope(ViewElement element)
        {
            return ObjectReference.GetScope(ObjectReference.Build(element, _rootSource));
        }

        private StackState Update(ViewElement source, ViewElement target, bool alreadyMoved)
        {
            // The same instance on both sides is rejected; source and target must be distinct
            // trees.
            DataContract.Requires(!ReferenceEquals(source, target), "!ReferenceEquals(source, target)");

            var old = _state;
            _state.Source = source;
            _state.Target = target;
            _state.AlreadyMoved = alreadyMoved;
            return old;
        }

        private void Restore(StackState state)
        {
            _state = state;
        }

        private string GetSourceElementId(ViewElement element)
        {
            return GetElementId(_rootSource, element);
        }

        private string GetTargetElementId(ViewElement element)
        {
            return GetElementId(_rootTarget, element);
        }

        /// <summary>
        /// Ids are object references relative to the given root, optionally passed through the
        /// partial-id function.
        /// </summary>
        private string GetElementId(ViewElement root, ViewElement element)
        {
            var id = ObjectReference.Build(element, root);
            if (_getPartialId != null)
            {
                return _getPartialId(id);
            }

            return id;
        }

        private void OnElementMatched(ViewElement source, ViewElement target)
        {
            if (_onMatchedElement != null)
            {
                _onMatchedElement(source.Id, target.Id);
            }
        }

        /// <summary>
        /// Identical references, including two nulls, count as equal; otherwise both values must be
        /// non-null, of the same runtime type, and equal by Equals.
        /// </summary>
        private bool AreEquals(object value1, object value2)
        {
            return value1 == value2 ||
                   value1 != null 
                   && value2 != null 
                   && value1.GetType() == value2.GetType()
                   && value1.Equals(value2);
        }

        #endregion

        #region DifferenceCloneWriter

        /// <summary>
        /// Clone writer that rebuilds shared control customizations on each clone as differences
        /// from its template, instead of copying the stored customizations.
        /// </summary>
        private class DifferenceCloneWriter : CloneWriter
        {
            private readonly DifferenceWriter _writer;

            public DifferenceCloneWriter(DifferenceWriter writer)
                : base(true, true)
            {
                _writer = writer;
            }

            protected override void CopyTo(DataProperty property, DataObject source, DataObject target)
            {
                // Runs after the base copy so the target clone exists; the template is then
                // applied to the source before the difference is taken.
                base.CopyTo(property, source, target);

                var c = source as SharedControl;
                if (c != null)
                {
                    var template = _writer.GetSharedControlTemplate(c);
                    if (template != null)
                    {
                        c.ApplyTemplate();
                        var diffs = Differences.GetDifferences(template, c.Instance);
                        ((SharedControl) target).Customizations.AddRange(diffs);
                    }
                }
            }

            /// <summary>
            /// Customizations are skipped during copying because CopyTo refills them from the
            /// computed differences.
            /// </summary>
            protected override bool IgnoreProperty(DataProperty property)
            {
                return base.IgnoreProperty(property) || property == SharedControl.CustomizationsProperty;
            }
        }
        #endregion

        #region Value Types

        /// <summary>
        /// One source element and one target element treated as the same element.
        /// </summary>
        private struct Pair
        {
            public ViewElement Source;
            public ViewElement Target;
        }

        /// <summary>
        /// Snapshot of the current visit pair and whether a Move already placed it.
        /// </summary>
        private struct StackState
        {
            public ViewElement Source;
            public ViewElement Target;
            public bool AlreadyMoved;
        }
        #endregion
    }
}
