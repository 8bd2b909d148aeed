using System;
using System.Collections.Generic;
using System.Text;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// A clone writer that can map ids contained in pages.
	/// </summary>
	public class MappingCloneWriter : CloneWriter
	{
		// Fields

		private readonly bool _copyInteractions;
		private readonly Dictionary<string, string> _map;
		private readonly Func<string, string> _generateNewId;

		/// <summary>
		/// The visitors keep no state; each call gets the writer as its argument, so one static
		/// instance can be shared.
		/// </summary>
		private static readonly RemapIdCommandVisitor _CommandVisitor = new RemapIdCommandVisitor();
		private static readonly RemapIdOperationVisitor _OperationVisitor = new RemapIdOperationVisitor();

		#region RemapIdOperationVisitor class

		private class RemapIdOperationVisitor : IOperationVisitor<MappingCloneWriter>
		{
			public void Visit(Add operation, MappingCloneWriter arg)
			{
				// References are remapped with newIfNotFound false, so ids outside the copied set
				// keep pointing at the original elements.
				operation.Target = arg.GetId(operation.Target, false);
				operation.Before = arg.GetId(operation.Before, false);
			}

			public void Visit(Move operation, MappingCloneWriter arg)
			{
				operation.Target = arg.GetId(operation.Target, false);
				operation.Before = arg.GetId(operation.Before, false);
				operation.At = arg.GetId(operation.At, false);
			}

			public void Visit(Remove operation, MappingCloneWriter arg)
			{
				operation.Target = arg.GetId(operation.Target, false);
			}

			public void Visit(Resize operation, MappingCloneWriter arg)
			{
				operation.Target = arg.GetId(operation.Target, false);
			}

			public void Visit(Set operation, MappingCloneWriter arg)
			{
				operation.Target = arg.GetId(operation.Target, false);
			}

			public void Visit(Invoke operation, MappingCloneWriter arg)
			{
				operation.Target = arg.GetId(operation.Target, false);
			}
		}
		#endregion

		#region RemapIdCommandVisitor class

		private class RemapIdCommandVisitor : CommandVisitor<MappingCloneWriter>
		{
			public override void Visit(CommandApply command, MappingCloneWriter arg)
			{
				command.SceneId = arg.GetId(command.SceneId, false);
			}

			public override void Visit(CommandNext command, MappingCloneWriter arg)
			{
				command.SceneId = arg.GetId(command.SceneId, false);
			}

			public override void Visit(CommandRevert command, MappingCloneWriter arg)
			{
				command.SceneId = arg.GetId(command.SceneId, false);
			}

			public override void Visit(CommandGoTo command, MappingCloneWriter arg)
			{
				command.SceneId = arg.GetId(command.SceneId, false);
			}

			public override void Visit(Data.Commands.CommandSwitchTo command, MappingCloneWriter arg)
			{
				command.SceneId = arg.GetId(command.SceneId, false);
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public MappingCloneWriter()
			: this(true)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="copyInteractions">Whether operations that are directly applied to a page should be copied.</param>
		public MappingCloneWriter( bool copyInteractions )
			: this(new Dictionary<string, string>(), null, copyInteractions)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="generateNewId">The key is the source Id. The Value should be the new Id. The return value is the source ids to new ids mapping.</param>
		public MappingCloneWriter(Func<string, string> generateNewId)
			: this(new Dictionary<string, string>(), generateNewId, true)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="map">A map from old ids to new ids.</param>
		/// <param name="generateNewId">The key is the source Id. The Value should be the new Id. The return value is the source ids to new ids mapping.</param>
		/// <param name="copyInteractions">Whether operations that are directly applied to a page should be copied.</param>
		private MappingCloneWriter(Dictionary<string, string> map, Func<string, string> generateNewId, bool copyInteractions )
			: base(false)
		{
			this._map = map;
			this._generateNewId = generateNewId;
			this._copyInteractions = copyInteractions;
		}
		#endregion // Constructors

		#region Methods

		#region Public Methods

		/// <summary>
		/// Remaps operation ids for non-virtual elements.
		/// This is needed for animations and behaviors which need to remap all ids necessarily
		/// </summary>
		/// <param name="obj">The object that will be iterated to remap delta operations.</param>
		public void RemapOperationIds(DataObject obj)
		{
			foreach (var o in DataVisitor.GetObjects(obj))
				RemapOperations(o);
		}

		/// <summary>
		/// Assign/Update id mapping
		/// </summary>
		/// <param name="originalId"></param>
		/// <param name="newId"></param>
		public void SetId(string originalId, string newId)
		{
			string id;
			// A mapping may be set again only to the same new id; a conflicting remap throws.
			if ( !_map.TryGetValue(originalId, out id) )
			{
				_map.Add(originalId, newId);
				return;
			}
			if (newId != id)
				throw DataContract.RaiseArgumentException("newId", "Cannot map ID '{0}' to  '{1}', ID is already mapped to '{2}'.", originalId, newId, id);
		}

		/// <summary>
		/// Sets the new mapped id of a scene; this writer keeps scene ids in the one id map.
		/// </summary>
		public void SetSceneId(string originalId, string newId)
		{
			SetId(originalId, newId);
		}

		/// <summary>
		/// Get the mapped id
		/// </summary>
		/// <param name="originalId"></param>
		/// <param name="newIfNotFound"></param>
		/// <returns></returns>
		public string GetId(string originalId, bool newIfNotFound = true)
		{
			// Dotted ids are paths, and each segment is mapped on its own; for example "a.b"
			// becomes map(a)+"."+map(b).
			if (string.IsNullOrEmpty(originalId) || originalId.IndexOf('.') == -1)
				return GetMappedId(originalId, newIfNotFound);

			var sb = new StringBuilder(originalId.Length + 4);
			var parts = ObjectReference.SplitPath(originalId);
			for (int i = 0; i < parts.Length; i++)
			{
				var newPart = this.GetMappedId(parts[i], newIfNotFound);
				if (i > 0)
					sb.Append('.');
				sb.Append(newPart);
			}
			return sb.ToString();
		}
				
		#endregion // Public Methods

		#region Base class overrides

		/// <summary>
		/// [Overridden] Invoked when a property is copied to a target object.
		/// </summary>
		/// <param name="property">The property that has been copied.</param>
		/// <param name="source">The source object.</param>
		/// <param name="target">The target object.</param>
		protected override void CopyTo(DataProperty property, DataObject source, DataObject target)
		{
			// The element id is remapped with newIfNotFound true, so every copied element gets a
			// fresh id, generated through _generateNewId when one was given.
			base.CopyTo(property, source, target);

			var sourceElement = source as ViewElement;
			if (sourceElement != null)
				((ViewElement)target).Id = this.GetId(sourceElement.Id);

			// Update Delta Operations ids to use the new id
			RemapOperations(target);
		}
		#endregion // Base class overrides

		#region Private Methods
		private string GetMappedId(string originalId, bool newIfNotFound = true)
		{
			if (string.IsNullOrEmpty(originalId))
				return originalId;

			string mappedId;
			if (!this._map.TryGetValue(originalId, out mappedId))
			{
				if (newIfNotFound)
				{
					// New ids are recorded so that later references to the same original id
					// resolve to the same copy.
					mappedId = this._generateNewId == null ? ViewElement.NewId() : this._generateNewId(originalId);
					this._map.Add(originalId, mappedId);
				} else // Maps to self
				{
					mappedId = originalId;
				}
			}

			return mappedId;
		}

		public void RemapOperations(DataObject obj)
		{
			if (_copyInteractions)
			{
				var command = obj as Command;
				if (command != null)
				{
					command.Visit(_CommandVisitor, this);
					return;
				}

				var operation = obj as Operation;
				if (operation != null)
				{
					operation.Visit(_OperationVisitor, this);
					return;
				}
			}
			else
			{
				// Remove event commands, they're usually very large deltas filled with commands for other pages
				// at the time the new page is created they make it slow AND make that page work differently
				// inside and outside the authoring environment.
				var sharedPart = obj as SharedPart;
				if (sharedPart != null)
				{
					// The loop runs backwards so RemoveAt does not shift indexes that are still to
					// be visited.
					for (int i = sharedPart.Customizations.Count - 1; i >= 0; i--)
					{
						var operation = sharedPart.Customizations[i];
						if (operation.OperationType == OperationType.Add)
						{
							var add = sharedPart.Customizations[i] as Add;
							if (add != null && add.Property != null && add.Property.IsEventCommand)
								sharedPart.Customizations.RemoveAt(i);
						}
					}
					return;
				}

				var viewElement = obj as ViewElement;
				if (viewElement != null)
				{
					// Event commands on copied elements are cleared when interactions are not
					// copied.
					foreach (var e in viewElement.GetDataType().GetMembers<DataEvent>(true))
						e.ClearCommands(viewElement);
				}
			}
		}
		#endregion // Private Methods
		#endregion // Methods
	}
}
