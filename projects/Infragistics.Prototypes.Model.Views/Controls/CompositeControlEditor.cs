using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Controls {
	/// <summary>
	/// Indexes composite control parts by their shared key and keeps the index in step with the
	/// document's attach and detach events. Dispose must be called to drop those subscriptions.
	/// </summary>
	public class CompositeControlEditor : IDisposable{
		private readonly SceneEditor _editor;
		private readonly Dictionary<string, List<Control>> _compositeControlElements;

        public CompositeControlEditor(SceneEditor editor) {
			_editor = editor;
			_compositeControlElements = new Dictionary<string, List<Control>>();
			_editor.SceneViewDocument.DataObjectAttached += OnAttached;
            _editor.SceneViewDocument.DataObjectDetached += OnDetached;
			// Objects already in the document raise no attach event, so they are indexed here,
			// after the handlers are subscribed.
			foreach (var dataObject in _editor.SceneViewDocument.GetObjects()) {
				this.ProcessNewObject(dataObject);
			}
		}

        private IVisualContext VisualContext {
            get { return _editor.ViewContext; }
        }

		public static IEnumerable<Control> GetControlComponents(DataObject dataObject) {
			var compositeElement = dataObject as ICompositeControlPart;
			return compositeElement != null ?
				compositeElement.CompositeParts.ToList() :
				DataPool.Empty<Control>();
		}

		public static void ProcessControlsForPastingInSurface(IList<DataObject> insertedElements) {
			var parts = GetCompositeControlParts(insertedElements).ToList();
			// The parts are paired using a key property, each key is stored as a list and then each part is looked if there are parts without the other pair
			// If there are parts that do not have the part pair they are removed
			// If all the parts have pairs the a new key is generated for the part pair
			// so equal parts are cloned in the right way.
			var keys = parts.Select(part => CompositeControl.GetKey(part as DataObject)).Distinct().ToList();
			foreach (var key in keys) {
				// Each key group gets its own new key, so pasted copies form a new group instead
				// of joining the group of the parts they were copied from.
				var newKey = Guid.NewGuid().ToString();
				var currentParts = parts.Where(part => CompositeControl.GetKey(part as DataObject) == key).ToList();
				bool needGenerateNewKey = false;
				foreach (var currentPart in currentParts) {
					// One part lacking its partners drops the whole group and leaves its key
					// unchanged.
					if (currentPart.OtherPartsPresentIn(currentParts) == false) {
						foreach (var part in currentParts.ToList()) {
							insertedElements.Remove((DataObject)part);
						}
						needGenerateNewKey = true;
						break;
					}
				}

				if (needGenerateNewKey == false) {
					foreach (var part in currentParts) {
						CompositeControl.SetKey(part as DataObject, newKey);
					}
				}
			}
		}

		/// <summary>
		/// A top-level part is yielded as is and not searched inside. Other elements are walked
		/// without following weak or calculated properties. Results are produced lazily.
		/// </summary>
		public static IEnumerable<ICompositeControlPart> GetCompositeControlParts(IEnumerable<DataObject> elements) {
			foreach (var element in elements) {
				if (element is ICompositeControlPart) {
					yield return (ICompositeControlPart)element;
				} else {
					foreach (var part in DataVisitor.GetObjects(element, property => property.IsWeak || property.IsCalculated).OfType<ICompositeControlPart>()) {
						yield return part;
					}
				}
			}
		}


		public void Dispose() {
			_editor.SceneViewDocument.DataObjectAttached -= OnAttached;
            _editor.SceneViewDocument.DataObjectDetached -= OnDetached;
		}


		public IEnumerable<Control> GetControlsForKey(string key) {
			List<Control> list;
			return _compositeControlElements.TryGetValue(key, out list) ?
				list :
				DataPool.Empty<Control>();
		}
		/// <summary>
		/// True when nothing moved is a part, or every partner of each moved part moves too.
		/// Otherwise each partner left behind must not be an ancestor of the container and must lie
		/// fully inside its bounds.
		/// </summary>
		public bool CanMoveObjectsToContainer(IEnumerable<DataObject> objectsToMove, Control container) {

			var parts = objectsToMove.OfType<ICompositeControlPart>().ToList();

			if (parts.Count == 0) {
				return true;
			}

			// filter out parts without other parts present in editing objects
			var filteredParts = parts
				.Where(p => p.CompositeParts != null && p.CompositeParts
					.Any(cp => !parts.Contains(cp as ICompositeControlPart)))
				.ToList();

			if (filteredParts.Count == 0) {
				return true;
			}

			// make sure all other parts are not ancestors of new container
			// and surround it
			foreach (var otherPart in filteredParts) {

				foreach (var part in otherPart.CompositeParts.Where(cp => !parts.Contains(cp as ICompositeControlPart))) {

					if (part.IsAncestorOf(container)) {
						return false;
					}

					// getting absolute bounds of part
					// this is needed because of the drag adoner weird logic

					if (!VisualContext.GetBounds(container, null).Contains(VisualContext.GetBounds(part, null))) {
						return false;
					}
				}
			}

			return true;
		}

        public bool CanSelectOtherPart(DataObject model, ViewElement editingObject) {
            // Selection is refused only when the model is a partner of the nearest composite part
            // above the editing object.
            var aport = editingObject.Ancestors<ICompositeControlPart>(false, false).FirstOrDefault();

            // for each part of aport check if model is one
            return aport == null || aport.CompositeParts == null ||
				   aport.CompositeParts.All(part => part != model);
        }

		private void OnAttached(object sender, DataObjectAttachedEventArgs e) {
			this.ProcessNewObject(e.Object);
		}

		private void OnDetached(object sender, DataObjectDetachedEventArgs e) {
			var element = e.Object as ICompositeControlPart;
			if (element == null) {
				return;
			}
            var key = CompositeControl.GetKey(e.Object);
			if (key == String.Empty) {
				return;
			}

            var keyToUse = String.Empty;
            if (_compositeControlElements.ContainsKey(key)) {
                keyToUse = key;
            } else {
                // the part was really created dynamically so the key could be realtime, the part do not know the original key
                foreach (var k in _compositeControlElements.Keys) {
                    var elements = _compositeControlElements[k];
                    if (elements.Contains(e.Object)) {
                        keyToUse = k;
                        break;
                    }
                }
            }

            if (String.IsNullOrEmpty(keyToUse)) {
                return;
            }

            _compositeControlElements[keyToUse].Remove((Control)e.Object);
			// An emptied group is dropped, so GetControlsForKey returns an empty result for its
			// key.
			if (_compositeControlElements[keyToUse].Count == 0) {
                _compositeControlElements.Remove(keyToUse);
			}
            e.Object.PropertyChanged -= PartPropertyChanged;
		}

		private void ProcessNewObject(DataObject obj) {
			var element = obj as ICompositeControlPart;
			if (element == null) {
				return;
			}
            var key = CompositeControl.GetKey(obj);
			if (key == String.Empty) {
				// is a element that is created by the key when created (stamps) or
				// is a control part that is created when not assigned a key 
				// the key is set when the property changes, so the code execute a time later and the part get setted 
				obj.PropertyChanged += PartPropertyChanged;
			} else {
				ProcessNewCompositeControlPart(obj, key);
			}
		}


		private void PartPropertyChanged(object sender, DataPropertyChangedEventArgs e) {
			if (e.Property != CompositeControl.KeyExtensionProperty) {
				return;
			}
			var part = (DataObject)sender;
			if (!String.IsNullOrEmpty(e.OldValue.ToString()) && _compositeControlElements.ContainsKey(e.OldValue.ToString())) {
                 _compositeControlElements[e.OldValue.ToString()].Remove(part as Control);
				if (_compositeControlElements[e.OldValue.ToString()].Count == 0) {
					_compositeControlElements.Remove(e.OldValue.ToString());
				}
			}
			if (!String.IsNullOrEmpty(e.NewValue.ToString())) {
				ProcessNewCompositeControlPart(part, e.NewValue.ToString());
			}
		}

		/// <summary>
		/// CompositeParts is a deferred query over the shared list, so it reflects parts added or
		/// removed later. It includes the part itself and keeps only parts whose parent matches
		/// this part's parent at the time it was added.
		/// </summary>
		private void ProcessNewCompositeControlPart(DataObject part, string compositeControlKey) {
			var compositeControlElement = (ICompositeControlPart)part;

			List<Control> list;
			if (!_compositeControlElements.TryGetValue(compositeControlKey, out list)) {
				list = new List<Control>();
				_compositeControlElements.Add(compositeControlKey, list);
			}
			list.Add((Control)part);

			var parent = ((ViewElement)compositeControlElement).ParentElement;
			compositeControlElement.CompositeParts = list.Where(el => el.ParentElement == parent);
		}



	}
}
