using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	/// <summary>
	/// DifferenceWriter
	/// </summary>
	internal class DifferenceWriter : VisitorWriter
	{
		private readonly DifferenceCloneWriter _cloneWriter;
		private readonly List<Operation> _operations;
		private readonly List<Operation> _removes;
		private readonly HashSet<ViewElement> _addedElements;
		private readonly Dictionary<string, List<ViewElement>> _removedElements;
		private readonly Dictionary<string, List<Pair>> _keptElements;
		private readonly Action<string, string> _onMatchedElement;
		private readonly Func<string, string> _getPartialId;
		private readonly bool _includeSharedControlInstances;
		private StackState _state;
		private ViewElement _rootSource;
		private ViewElement _rootTarget;

		/// <summary>
		/// Initializes a new instance of the <see cref="DifferenceWriter"/> class.
		/// </summary>
		internal DifferenceWriter()
			: this(null, null, true)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DifferenceWriter"/> class.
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

		/// <summary>
		/// Gets a reference to the source object.
		/// </summary>
		protected ViewElement Source
		{
			get { return _state.Source; }
		}

		/// <summary>
		/// Gets a reference to the target object.
		/// </summary>
		protected ViewElement Target
		{
			get { return _state.Target; }
		}

		/// <summary>
		/// Calculates the operations.
		/// </summary>
		public IList<Operation> CalculateDifferences(ViewElement source, ViewElement target)
		{
			_rootSource = source;
			_rootTarget = target;

			// The added, removed and kept maps must be built before the visit, because WasAdded,
			// WasRemoved and GetKeptElement read them while walking.
			CalculateAddedAndRemoved(source, target);

			this.VisitDataObjectInternal(source, null, target, false);

			// Then we can return the result.
			Operation[] result = new Operation[_operations.Count + _removes.Count];
			_operations.CopyTo(result, 0);
			_removes.CopyTo(result, _operations.Count);
			return result;
		}

		/// <summary>
		/// Visits the specified property.
		/// </summary>
		protected override VisitorAction Visit(DataProperty property, object value)
		{
			if (IgnoreProperty(property) || Target == null)
				return VisitorAction.Skip;

			// We get the value in the target and compare it with the value of source.
			// If they are different, an operation is created (set) and added to
			// the final list of operations.
			object targetValue = property.GetValue(Target);
			if (!AreEquals(targetValue, value))
			{
				if (property == Panel.BoundsExtensionProperty)
				{
					Control control = Source as Control;
					if (control != null)
					{
						Bounds sourceBounds = (Bounds)value;
						Bounds targetBounds = (Bounds)targetValue;

						// 1. if the bounds changed because of size, we include one operation.
						if (WasResized(sourceBounds, targetBounds))
							this.AddResize(OperationFactory.Resize(_rootSource, control, targetBounds.Width, targetBounds.Height));

						// 2. if the bounds changed because of moved, we include one operation.
						if (!_state.AlreadyMoved && WasMoved(sourceBounds, targetBounds))
							this.AddChangePosition((Control)Source, targetBounds.Left, targetBounds.Top);

						// 3. if the bounds changed in any other way, we include a set.
						if (sourceBounds.MoveTo(targetBounds.Location).ResizeTo(targetBounds.Size) != targetBounds)
							this.AddSet(OperationFactory.Set(_rootSource, Source, property, Copy(property, targetValue)));
					}
					else
					{
						this.AddSet(OperationFactory.Set(_rootSource, Source, property, Copy(property, targetValue)));
					}
				}
				else
				{
					this.AddSet(OperationFactory.Set(_rootSource, Source, property, Copy(property, targetValue)));
				}
			}

			return VisitorAction.Continue;
		}

		/// <summary>
		/// Visits the specified property and collection.
		/// </summary>
		protected override VisitorAction VisitCollection(DataProperty property, IDataCollection sourceCollection)
		{
			if (IgnoreProperty(property))
				return VisitorAction.Continue;

			// A collection was found.
			IDataCollection targetCollection = property.HasDefaultValue(Target) ? null : property.GetValue(Target) as IDataCollection;
			List<Operation> operations = new List<Operation>();

			int sourceCount = sourceCollection == null ? -1 : sourceCollection.Count;
			int targetCount = targetCollection == null ? -1 : targetCollection.Count;

			int i = 0;
			int j = 0;

			// A null collection counts as -1, so the loop only runs over the sides that exist, and
			// two null collections produce nothing.
			while (i < sourceCount || j < targetCount)
			{
				bool considerSource = sourceCollection != null && i < sourceCount;
				bool considerTarget = targetCollection != null && j < targetCount;

				object sourceItem = !considerSource ? null : sourceCollection[i];
				object targetItem = !considerTarget ? null : targetCollection[j];

				// We need to find the source of the clone to compare instances properly.
				object sourceClone;
				// Items already cloned by _cloneWriter are mapped back to their source, so the
				// identity test and ElementMatch compare against original instances.
				if (targetItem != null && _cloneWriter.TryGetSource(targetItem, out sourceClone))
					targetItem = sourceClone;

				ViewElement sourceElement = sourceItem as ViewElement;
				ViewElement targetElement = targetItem as ViewElement;

				// if both have elements...
				if (considerSource && considerTarget)
				{
					if (sourceItem == targetItem || ((sourceElement != null && targetElement != null) && this.ElementMatch(sourceElement, targetElement)))
					{
						if (sourceElement != null && targetElement != null)
						{
							OnElementMatched(sourceElement, targetElement);
							// Adds and moves queued since the last match are anchored before this
							// matched element. Without a match they keep their defaults.
							UpdateOperationsBeforeElementAndClear(operations, targetElement);

							// We visit the subelements.
							this.VisitDataObjectInternal(sourceElement, property, targetElement, false);
						}

						i++;
						j++;
						continue;
					}
				}

				// Finally, we include the results.
				if (considerSource && (sourceElement == null || this.WasRemoved(sourceElement)))
				{
					// We remove the instance in the source.
					AddRemove(sourceCollection, sourceItem);
					i++;
					continue;
				}
				if (considerTarget && (targetElement == null || this.WasAdded(targetElement)))
				{
					// We add another instance.
					object newClone = this.Copy(property, targetItem);
					var add = this.AddAdd(targetCollection, newClone);
					operations.Add(add);

					// We visit the subelements.
					DataObject newDataObject = newClone as DataObject;
					if (newDataObject != null)
						DataVisitor.Visit(newDataObject, VisitAddedTargetElements);	
						
					j++;
					continue;
				}
				// At this point the target element is neither matched in place nor newly added, so
				// its id also exists in the source. The assert expects that a kept pair was
				// recorded for it.
				if (targetElement != null)
				{
					Pair pair;
					bool result = this.GetKeptElement(targetElement, out pair);
					DataContract.Assert(result);

					// We notify that an element was matched.
					OnElementMatched(pair.Source, targetElement);

					// We include a move.
					var move = AddMove(targetCollection, pair.Source, pair.Target);
					operations.Add(move);

					// We visit the subelements.
					this.VisitDataObjectInternal(pair.Source, property, targetElement, true);
				}

				// Both cursors advance here, so the source item at this position is passed over
				// together with the moved target.
				j++;
				i++;
			}

			return VisitorAction.Skip;
		}

		/// <summary>
		/// Visits the specified property and data object.
		/// </summary>
		protected override VisitorAction VisitDataObject(DataProperty property, DataObject dataObject)
		{
			if (IgnoreProperty(property))
				return VisitorAction.Continue;

			ViewElement viewElement = dataObject as ViewElement;
			if (viewElement != null)
			{
				object targetValue = property.GetValue(Target);
				ViewElement targetElement = targetValue as ViewElement;

				// We remove the element in the source.
				if (property.IsCloneable && targetValue == null)
				{
					this.AddSet(OperationFactory.Set(_rootSource, Source, property, null));
				}
				else if (targetElement != null)
				{
					if (this.ElementMatch(viewElement, targetElement))
					{
						this.OnElementMatched(viewElement, targetElement);
					}
					else
					{
						this.AddSet(OperationFactory.Set(_rootSource, Source, property, Copy(property, targetElement)));
					}
				}

				if (_includeSharedControlInstances)
				{
					SharedControl sourceShared = dataObject as SharedControl;
					if (sourceShared != null) sourceShared.ApplyTemplate(false);
					SharedControl targetShared = targetElement as SharedControl;
					if (targetShared != null) targetShared.ApplyTemplate(false);
				}

				// We visit the subelements.
				if (targetElement == null)
					return VisitorAction.Skip;
				return this.VisitDataObjectInternal(viewElement, property, targetElement, false);
			}

			// Just one extra check for properties of type Object with CLONEABLE attribute=TRUE.
			if (!property.Type.IsCollection && property.IsCloneable)
			{
				object targetValue = property.GetValue(Target);
				DataObject targetDataObject = targetValue as DataObject;
				if (dataObject != targetValue && dataObject != null)
				{
					// A Set is added when the target is not a DataObject. Otherwise it is added
					// only when both Equals and the serialized XML differ, so equal content in
					// different instances produces nothing.
					if (targetDataObject == null ||
						(!dataObject.Equals(targetDataObject) &&
						DataXmlWriter.SaveToString(dataObject) != DataXmlWriter.SaveToString(targetDataObject)))
					{
						AddSet(OperationFactory.Set(_rootSource, Source, property, Copy(property, targetValue)));
					}
				}

				return VisitorAction.Skip;
			}

			return VisitorAction.Continue;
		}

		/// <summary>
		/// Gets a new instance with a copy of the specified value.
		/// </summary>
		protected virtual object Copy(DataProperty property, object value)
		{
			if (value == null)
				return null;

			DataObject dataObject = value as DataObject;
			if (dataObject != null)
				return dataObject.Clone<DataObject>(_cloneWriter);

			DataType dataType;
			string valueString;
			// If the runtime type differs from the declared property type, the runtime type's
			// serializer does the string round trip, so the copy keeps that type.
			if (value.GetType() != property.Type.InstanceType)
			{
				dataType = DataTypeCatalog.GetDataType(value.GetType());
				valueString = dataType.Serializer.ObjectToString(dataType, value);
				return dataType.Serializer.ObjectFromString(dataType, valueString);
			}

			valueString = property.Type.Serializer.ObjectToString(property.Type, value);
			return property.Type.Serializer.ObjectFromString(property.Type, valueString);
		}

		/// <summary>
		/// Determines whether the specified property should be ignored during the comparison.
		/// </summary>
		protected virtual bool IgnoreProperty(DataProperty property)
		{
			// The order matters: the instance property is kept before the general rule below,
			// which could otherwise drop it as calculated, weak or not cloneable.
			if (_includeSharedControlInstances && property == SharedControl.InstanceProperty)
				return false;

			if (_includeSharedControlInstances && property == SharedControl.CustomizationsProperty)
				return true;

			if (property == SharedPart.TemplateProperty)
				return true;

			// A null property, as with the root object, is never ignored.
			return property != null && (property.IsCalculated || !property.IsCloneable || property.IsWeak);
		}

		/// <summary>
		/// Gets the view element that a shared control's customizations are the differences from.
		/// </summary>
		protected virtual ViewElement GetSharedControlTemplate(SharedControl control)
		{
			ViewElement viewElement = null;

			var sharedPart = control as SharedPart;
			if (sharedPart != null && sharedPart.TemplateControl != null)
			{
				viewElement = sharedPart.TemplateControl.Content;
			}

			var screenPart = control as ScreenPartInstance;
			if (screenPart != null && screenPart.Template != null)
			{
				// The template is cloned before the scene switch, so the shared template is left
				// unchanged. An empty State selects the default scene.
				var scene = screenPart.Template.Clone(true);
				Interactions.SceneManager.SwitchTo(string.IsNullOrEmpty(screenPart.State) ? scene.DefaultScene.Id : screenPart.State, scene, null);
				viewElement = scene.Content;
			}

			return viewElement;
		}

		/// <summary>
		/// Records originals for its clones, so TryGetSource can map clones back. For shared
		/// controls it rebuilds Customizations as the differences between the template and the
		/// instance.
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
				base.CopyTo(property, source, target);

				var c = source as SharedControl;
				if (c != null)
				{
					var template = _writer.GetSharedControlTemplate(c);
					if (template != null)
					{
						c.ApplyTemplate();
						var diffs = Differences.GetDifferences(template, c.Instance);
						((SharedControl)target).Customizations.AddRange(diffs);
					}
				}
			}

			protected override bool IgnoreProperty(DataProperty property)
			{
				return base.IgnoreProperty(property) || property == SharedControl.CustomizationsProperty;
			}
		}

		/// <summary>
		/// Before visiting a target object
		/// </summary>
		protected virtual void BeforeVisit(DataObject source, DataProperty property, DataObject target)
		{
		}

		/// <summary>
		/// Updates the operations before the element and clears the list.
		/// </summary>
		private static void UpdateOperationsBeforeElementAndClear(List<Operation> operations, ViewElement beforeElement)
		{
			for (int i = 0; i < operations.Count; i++)
			{
				Operation operation = operations[i];
				switch (operation.OperationType)
				{
					case OperationType.Add:
						Add add = (Add)operation; add.Before = beforeElement.Id; break;

					case OperationType.Move:
						Move move = (Move)operation; move.Before = beforeElement.Id; move.Top = false; break;
				}
			}

			operations.Clear();
		}

		/// <summary>
		/// Determines whether both elements are the same id and schema type.
		/// </summary>
		/// <param name="sourceElement">The source element.</param>
		/// <param name="targetElement">The target element.</param>
		/// <returns></returns>
		private bool ElementMatch(ViewElement sourceElement, ViewElement targetElement)
		{
			return GetSourceElementId(sourceElement) == GetTargetElementId(targetElement) &&
				   sourceElement.GetDataType() == targetElement.GetDataType();
		}

		/// <summary>
		/// Checks if the instance was moved.
		/// </summary>
		private static bool WasMoved(Bounds source, Bounds target)
		{
			return source.Location != target.Location;
		}

		/// <summary>
		/// Checks if the instance was resized.
		/// </summary>
		private static bool WasResized(Bounds source, Bounds target)
		{
			// If width and height are automatic on both sides, a size difference does not count as
			// a resize.
			if (source.AutoHeight && target.AutoHeight && source.AutoWidth && target.AutoWidth)
				return false;

			// If the bounds changed because of a resizement, we include the resizement.
			return source.Size != target.Size;
		}

		/// <summary>
		/// Visits all the elements in the two hierarchies.
		/// </summary>
		private void CalculateAddedAndRemoved(ViewElement source, ViewElement target)
		{
			DataVisitor.Visit(source, VisitSourceElements);
			DataVisitor.Visit(target, VisitTargetElements);
		}

		/// <summary>
		/// Visits the specified source object.
		/// </summary>
		private VisitorAction VisitDataObjectInternal(ViewElement source, DataProperty property, ViewElement target, bool alreadyMoved)
		{
			// The previous state is a struct copy. It is restored after the visit, so nested
			// visits do not leak Source, Target or AlreadyMoved to their parent.
			StackState previous = this.Update(source, target, alreadyMoved);
			this.BeforeVisit(source, property, target);

			VisitorAction result = base.VisitDataObject(property, source);

			// check extension properties.
			VisitExtensionProperties(source, target);

			VisitDataEventCommandProperties(source, target);

			this.Restore(previous);
			return result;
		}

		private void VisitExtensionProperties(ViewElement source, ViewElement target)
		{
			HashSet<DataProperty> sourceExtensions = null;
			foreach (DataPropertyValue property in target.GetExtensionProperties())
			{
				// We only add those persisted (a persisted property is a property with raw value, and
				// then not a calculated value).
				if (property.Property.IsPersistent)
				{
					if (sourceExtensions == null)
					{
						// The source set is only built once the target has a persisted extension.
						sourceExtensions = new HashSet<DataProperty>(source.GetExtensionProperties().Select(value => (value.Property)));
					}

					if (!sourceExtensions.Contains(property.Property))
					{
						// An extension present only in the target is compared against its default
						// value, so a Set is produced for it.
						Visit(property.Property, property.Property.GetDefaultValue(target));
					}
				}
			}
		}

		private void VisitDataEventCommandProperties(ViewElement source, ViewElement target)
		{
			HashSet<DataEvent> sourceEvents = null;
			foreach (DataEvent dataEvent in DataObjectImpl.GetEventsWithCommands(target))
			{
				if (dataEvent.CommandProperty.IsPersistent)
				{
					if (sourceEvents == null)
					{
						sourceEvents = new HashSet<DataEvent>(DataObjectImpl.GetEventsWithCommands(source));
					}

					if (!sourceEvents.Contains(dataEvent))
					{
						// A command collection present only in the target is visited as if the
						// source held its default collection.
						VisitCollection(dataEvent.CommandProperty, dataEvent.CommandProperty.GetDefaultValue(target) as IDataCollection);
					}
				}
			}
		}

		#region Methods for matches

		/// <summary>
		/// Visits the source elements and builds the first collections for matching elements.
		/// </summary>
		private VisitorAction VisitSourceElements(DataObject parent, DataProperty property, DataObject obj)
		{
			if (IgnoreProperty(property))
				return VisitorAction.Skip;

			ViewElement element = obj as ViewElement;
			if (element != null)
			{
				string id = GetSourceElementId(element);

				List<ViewElement> elements;
				if (!_removedElements.TryGetValue(id, out elements))
				{
					elements = new List<ViewElement>(1);
					_removedElements.Add(id, elements);
				}

				elements.Add(element);
			}

			return VisitorAction.Continue;
		}

		/// <summary>
		/// Visits the target elements and builds the second collections for matching elements.
		/// </summary>
		private VisitorAction VisitTargetElements(DataObject parent, DataProperty property, DataObject obj)
		{
			if (IgnoreProperty(property)) 
				return VisitorAction.Skip;

			ViewElement element = obj as ViewElement;
			if (element != null)
			{
				string id = GetTargetElementId(element);

				List<ViewElement> elements;
				if (_removedElements.TryGetValue(id, out elements))
				{
					string targetReference = ObjectReference.Build(_rootTarget, element);

					int i = 0;
					ViewElement sourceElement;
					// This picks the first source element with the same id whose reference path
					// matches the target. If none matches, the last one examined is taken.
					do
					{
						sourceElement = elements[i++];
					} while (ObjectReference.Build(_rootSource, sourceElement) != targetReference && i < elements.Count);

					if (elements.Count == 0)
						_removedElements.Remove(id);

					List<Pair> keptList;
					if (!_keptElements.TryGetValue(id, out keptList))
					{
						keptList = new List<Pair>(1);
						_keptElements.Add(id, keptList);
					}

					keptList.Add(new Pair { Source = sourceElement, Target = element });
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

		private bool GetKeptElement(ViewElement targetElement, out Pair keptPair)
		{
			string id = GetTargetElementId(targetElement);
			List<Pair> keptPairs;
			// A kept pair is only reported when the id was also found in the source map.
			if (_removedElements.ContainsKey(id) && _keptElements.TryGetValue(id, out keptPairs))
			{
				for (int i = 0; i < keptPairs.Count; i++)
				{
					if (keptPairs[i].Target == targetElement)
					{
						keptPair = keptPairs[i];
						return true;
					}
				}
			}

			keptPair = new Pair();
			return false;
		}

		/// <summary>
		/// An element counts as removed when its id existed in the source but it is not the source
		/// side of any kept pair.
		/// </summary>
		private bool WasRemoved(ViewElement sourceElement)
		{
			string id = GetSourceElementId(sourceElement);
			if (_removedElements.ContainsKey(id))
			{
				List<Pair> keptPairs;
				if (_keptElements.TryGetValue(id, out keptPairs))
				{
					for (int i = 0; i < keptPairs.Count; i++)
					{
						if (keptPairs[i].Source == sourceElement)
						{
							return false;
						}
					}
				}

				return true;
			}

			return false;
		}

		private struct Pair { public ViewElement Source; public ViewElement Target; }

		#endregion

		/// <summary>
		/// Find a match between the new clone and the elements in the source hierarchy. Two elements
		/// match only when the element type and the id(or the naming container id and the instance id) are the same.
		/// </summary>
		private VisitorAction VisitAddedTargetElements(DataObject parent, DataProperty property, DataObject obj)
		{
			if (IgnoreProperty(property)) 
				return VisitorAction.Skip;

			List<Move> pendingMoves = new List<Move>();
			if (property != null && property.Type.IsCollection)
			{
				IDataCollection targetCollection = (IDataCollection)obj;
				if (targetCollection != null)
				{
					// There is no increment in the loop header, because RemoveAt shifts the next
					// item into index i.
					for (int i = 0; i < targetCollection.Count; )
					{
						ViewElement targetElement = targetCollection[i] as ViewElement;
						if (targetElement != null)
						{
							// Get sources to match
							ViewElement sourceElement = this.GetSource(targetElement) ?? targetElement;
							IDataCollection sourceCollection = this.GetSource(targetCollection) ?? targetCollection;

							// Check if matches.
							Pair pair;
							if (GetKeptElement(sourceElement, out pair))
							{
								// Include a move
								OnElementMatched(pair.Source, pair.Target);
								pendingMoves.Add(AddMove(sourceCollection, pair.Source, pair.Target));
								VisitDataObjectInternal(pair.Source, property, pair.Target, true);

								targetCollection.RemoveAt(i);
							}
							else
							{
								// Save the instance
								_addedElements.Add(targetElement);

								for (int index = 0; index < pendingMoves.Count; index++)
								{
									// Moves pulled out of the added clone are anchored before the
									// next element that really stays in the clone.
									pendingMoves[index].Before = targetElement.Id;
									pendingMoves[index].Top = false;
								}

								pendingMoves.Clear();

								// Visit the added clone, looking for matches in attributes
								DataVisitor.Visit(targetElement, VisitAddedTargetElements);
								i++;
							}
						}
						else
						{
							i++;
						}
					}

					pendingMoves.Clear();
				}

				return VisitorAction.Skip;
			}

			return VisitorAction.Continue;
		}

		private T GetSource<T>(T clone) where T : class
		{
			object result;
			if (_cloneWriter.TryGetSource(clone, out result))
				return (T)result;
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

		private Move AddChangePosition(Control control, int left, int top)
		{
			string scope = GetSourceScope(control);
			Move operation = OperationFactory.Move(scope, scope, control, new Position(left, top), null, null, false);
			_operations.Add(operation);
			return operation;
		}

		private Move AddMove(IDataCollection oldPanel, ViewElement sourceControl, ViewElement targetControl, bool top = true)
		{
			string oldScope = this.GetScope((ViewElement)oldPanel.OwnerObject);
			string newScope = this.GetScope(targetControl);

			Bounds sourceBounds = BoundsHelper.GetBounds(sourceControl);
			Bounds targetBounds = BoundsHelper.GetBounds(targetControl);
			// The position is only sent when the bounds differ, for example 10,20 to 10,40.
			OptionalPosition targetPosition = (sourceBounds != targetBounds)
				? new Position(targetBounds.Left, targetBounds.Top)
				: OptionalPosition.Empty;

			// A new parent is only given when the two parents do not match by id and type.
			IContainer targetParent = !ElementMatch(sourceControl.ParentElement, targetControl.ParentElement) 
				? (IContainer)targetControl.ParentElement 
				: null;

			Move operation = OperationFactory.Move(oldScope, newScope, targetControl, targetPosition, targetParent, null, top);
			_operations.Add(operation);
			return operation;
		}

		private Add AddAdd(IDataCollection collection, object targetItemClone)
		{
			var add = OperationFactory.Add(_rootTarget, collection, targetItemClone, null);
			_operations.Add(add);
			return add;
		}

		private void AddRemove(IDataCollection collection, object targetItem)
		{
			var scope = this.GetSourceScope((ViewElement)collection.OwnerObject);
			_removes.Add(OperationFactory.Remove(scope, collection, targetItem));
		}

		private string GetScope(ViewElement element)
		{
			return ObjectReference.GetScope(ObjectReference.Build(_rootTarget, element));
		}

		private string GetSourceScope(ViewElement element)
		{
			return ObjectReference.GetScope(ObjectReference.Build(_rootSource, element));
		}

		private StackState Update(ViewElement source, ViewElement target, bool alreadyMoved)
		{
			// Source and target must be distinct instances.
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

		private string GetElementId(ViewElement root, ViewElement element)
		{
			string id = ObjectReference.Build(root, element);
			if (_getPartialId != null)
				return _getPartialId(id);

			return id;
		}

		private void OnElementMatched(ViewElement source, ViewElement target)
		{
			if (_onMatchedElement != null)
			{
				_onMatchedElement(source.Id, target.Id);
			}
		}

		private bool AreEquals(object value1, object value2)
		{
			// The runtime types must be equal as well, so a boxed 1 as int and 1 as long count as
			// different and produce a Set.
			return value1 == value2 ||
				(value1 != null && value2 != null &&
				value1.GetType() == value2.GetType() &&
				value1.Equals(value2));
		}

		private struct StackState
		{
			public ViewElement Source;
			public ViewElement Target;
			public bool AlreadyMoved;
		}
	}
}
