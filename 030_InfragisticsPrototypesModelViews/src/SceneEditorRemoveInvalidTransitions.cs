/*
 * Finds and removes operations and scene transitions that are no longer valid.
 * GetInvalidOperations walks the scene tree depth-first from the default scene. It collects every
 * Template found inside Add items and, per template, the operations that touch elements inside it
 * or depend on ids created by operations already marked invalid. The results are grouped by
 * key-frame scene. RemoveInvalidTransitions instead visits one control and drops next-scene
 * commands whose target is not a valid next state of the editor's current scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	public static class SceneEditorRemoveInvalidTransitions
	{
		#region GetInvalidOperations

		public static IEnumerable<Tuple<Scene, ViewElement, List<Operation>>> GetInvalidOperations(this View view, bool markOperations = false)
		{
			List<TemplateEntry> templates = new List<TemplateEntry>();
			// The template list is shared across the whole walk, so a template found in a parent
			// scene also applies to operations in every scene visited after it.
			LoadInvalidOperations(view.DefaultScene, templates, new HashSet<Scene>());

			return GetInvalidOperations(templates, markOperations);
		}

		#endregion

		#region RemoveInvalidTransitions

		public static void RemoveInvalidTransitions(SceneEditor editor, DataObject control)
		{
			// Built lazily on the first CommandNext and then reused through the ref parameter for
			// every later command in this call.
			HashSet<String> validNextScenes = null;
			DataVisitor.Visit(control, (parent, property, value) =>
			{
				if (property == null)
					return VisitorAction.Continue;
				if (property.IsCalculated)
					return VisitorAction.Skip;

				// Event command collections are filtered in place and then skipped, so the visitor
				// does not descend into commands it has already checked.
				if (property.IsEventCommand)
				{
					IDataCollection commands = (IDataCollection)(value);
					// Iterating backwards keeps the indices still to be visited stable when
					// RemoveAt shifts later items down.
					for (int i = commands.Count - 1; i >= 0; i--)
					{
						Command command = commands[i] as Command;
						if (command != null && !IsValidCommand(editor, command, ref validNextScenes))
							commands.RemoveAt(i);
					}
					return VisitorAction.Skip;
				}

				// An Add that places a command over an event carries a command too; such an Add is
				// removed whole when its command points to an invalid scene.
				DataCollection<Operation> operations = value as DataCollection<Operation>;
				if (operations != null)
				{
					IDataCollection operationsCollection = (IDataCollection)(value);
					for (int i = operationsCollection.Count - 1; i >= 0; i--)
					{
						Add add = operationsCollection[i] as Add;
						if (add == null)
							continue;
						if (!editor.IsOperationOverEvent(add))
							continue;
						Command command = add.Item as Command;
						if (command != null && !IsValidCommand(editor, command, ref validNextScenes))
							operationsCollection.RemoveAt(i);
					}
				}

				return VisitorAction.Continue;
			});
		}

		private static bool IsValidCommand(SceneEditor editor, Command command, ref HashSet<String> validNextScenes)
		{
			// Only a CommandNext is checked, whether it stands alone or is the inner command of a
			// ConditionalCommand; every other command counts as valid.
			CommandNext commandNext = command as CommandNext ?? (command as ConditionalCommand)?.Command as CommandNext;

			if (commandNext != null)
			{
				if (validNextScenes == null)
					validNextScenes = new HashSet<string>(editor.ScenesGraph.GetValidNextStates(editor.CurrentScene).Select(s => s.Id));
				if (!validNextScenes.Contains(commandNext.SceneId))
					return false;
			}

			return true;
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Because this is an iterator, marking happens only as the caller enumerates the results,
		/// one template at a time.
		/// </summary>
		private static IEnumerable<Tuple<Scene, ViewElement, List<Operation>>> GetInvalidOperations(IEnumerable<TemplateEntry> templates, bool markOperations)
		{
			foreach (TemplateEntry template in templates)
			{
				if (template.HasInvalidOperations)
				{
					if (markOperations)
					{
						// Every invalid operation is marked, including those without a key frame
						// that the filter below leaves out of the results.
						template.InvalidOperations.ForEach(o => o.IsInvalid = true);
					}

					IEnumerable<Operation> keyFrameOperations = template.InvalidOperations.Where(o => o.KeyFrame != null);
					// Yields one tuple per template and key-frame scene; for example, invalid
					// operations in two scenes give two tuples with the same TemplateOwner.
					foreach (IGrouping<Scene, Operation> sceneOperations in keyFrameOperations.GroupBy(o => o.KeyFrame.Scene))
					{
						yield return Tuple.Create(sceneOperations.Key, template.Template.TemplateOwner, sceneOperations.ToList());
					}
				}
			}
		}

		private static void LoadInvalidOperations(Scene scene, List<TemplateEntry> templates, HashSet<Scene> visitedScenes)
		{
			// HashSet.Add returns false for a scene already seen, so each scene is processed once
			// even if the parent links form a cycle.
			if (!visitedScenes.Add(scene))
				return;

			// A scene's own operations are loaded before its children, so templates added by a
			// parent are known when its descendants are checked.
			LoadInvalidOperations(scene.Operations, templates);

			foreach (Scene state in GetValidNextStates(scene))
				LoadInvalidOperations(state, templates, visitedScenes);
		}

		private static void LoadInvalidOperations(IEnumerable<Operation> operations, List<TemplateEntry> templates)
		{
			foreach (Operation operation in operations)
			{
				LoadInvalidOperations(operation, templates);
			}
		}

		private static void LoadInvalidOperations(Operation operation, List<TemplateEntry> templates)
		{
			// The first template that claims the operation wins, and an operation that is claimed
			// is not scanned for new templates.
			for (int i = 0; i < templates.Count; i++)
			{
				if (templates[i].AddToInvalidOperations(operation))
					return;
			}

			if (operation.OperationType == OperationType.Add)
			{
				Add add = (Add)operation;
				DataObject obj = add.Item as DataObject;
				if (obj != null)
				{
					DataVisitor.Visit(obj, (parent, prop, obj2) =>
					{
						if (prop != null && prop.IsCalculated)
							return VisitorAction.Skip;

						// Skip after recording a template, so templates nested inside it are not
						// listed separately.
						Template template = obj2 as Template;
						if (template != null)
						{
							templates.Add(new TemplateEntry(template));
							return VisitorAction.Skip;
						}

						// Customization operations stored on a shared control are checked against
						// the templates already known, through the collection overload.
						if (prop == SharedControl.CustomizationsProperty)
						{
							LoadInvalidOperations((DataCollection<Operation>)obj2, templates);
							return VisitorAction.Skip;
						}

						return VisitorAction.Continue;
					});
				}
			}
		}

		/// <summary>
		/// Children are the scenes in the owner view whose ParentScene equals this scene's Id; this
		/// differs from the editor's ScenesGraph.GetValidNextStates used for commands.
		/// </summary>
		private static IEnumerable<Scene> GetValidNextStates(Scene fromScene)
		{
			foreach (Scene scene in fromScene.OwnerView.Scenes)
			{
				if (scene.ParentScene == fromScene.Id)
					yield return scene;
			}
		}

		/// <summary>
		/// Holds one template, the ids of all ViewElements under it, and the operations found
		/// invalid against it, together with the ids those operations created.
		/// </summary>
		private class TemplateEntry
		{
			private readonly Template _template;
			private readonly HashSet<String> _templateIds;
			private HashSet<String> _invalidIds;
			private List<Operation> _invalidOperations;

			public TemplateEntry(Template template)
			{
				_template = template;
				_templateIds = new HashSet<string>();
				AddIds(template, _templateIds);
			}

			public Template Template { get { return this._template; } }

			/// <summary>
			/// Gives an empty array when nothing has been recorded, so callers can enumerate
			/// without a null check.
			/// </summary>
			public IEnumerable<Operation> InvalidOperations { get { return _invalidOperations ?? new Operation[0]; } }

			public bool HasInvalidOperations { get { return _invalidOperations != null && _invalidOperations.Count > 0; } }

			public bool AddToInvalidOperations(Operation operation)
			{
				if (this.IsInvalidOperation(operation))
				{
					if (_invalidOperations == null)
						_invalidOperations = new List<Operation>();
					_invalidOperations.Add(operation);

					// Ids created by an invalid Add are recorded, so later operations that depend
					// on them also become invalid, which lets invalidity cascade along the walk.
					if (operation.OperationType == OperationType.Add)
					{
						Add add = (Add)operation;
						DataObject obj = add.Item as DataObject;
						if (obj != null)
						{
							if (_invalidIds == null)
								_invalidIds = new HashSet<String>();
							AddIds(obj, _invalidIds);
						}
					}

					return true;
				}

				return false;
			}

			private static void AddIds(DataObject parent, HashSet<String> ids)
			{
				foreach (String id in DataVisitor.GetObjects(parent).OfType<ViewElement>().Select(v => v.Id))
					ids.Add(id);
			}

			private bool IsInvalidOperation(Operation operation)
			{
				// An operation is invalid if it depends on an id created by an invalid Add, or if
				// it is not a customization and targets an element inside the template.
				return (_invalidIds != null && operation.DependsOnIds.Any(_invalidIds.Contains)) ||
				       (!SharedControl.IsCustomization(operation) && _templateIds.Contains(operation.Target));
			}
		}

		#endregion
	}
}
