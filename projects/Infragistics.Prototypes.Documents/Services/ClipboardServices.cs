/*
 * Implements cut, copy, paste and duplicate for designer data objects by serializing them to
 * indented XAML text on the native clipboard and deserializing that text back. Serialization
 * clones the items through ClipboardCloneWriter, so registered copy processors see every copied
 * property and may exclude some. It also stamps the edited document's reference so a paste can
 * tell whether the text came from the same document. Paste counts repeated pastes of the same
 * text, skips text whose last paste inserted nothing, and right after a cut reuses the original
 * cut objects. Insertion filters by IsValidChild, optionally clones, delegates to the subclass's
 * AddPastedElementsOnSurface, then raises ItemsPasted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.UX;
using Infragistics.UX.Logging;


namespace Infragistics.Prototypes.Documents.Services
{
	public abstract class ClipboardServices : IClipboardServices
	{
		#region Members
		private static readonly ILog _Log = LogFactory.GetLogger(typeof(ClipboardServices));
		private readonly INativeClipboardServices _clipboard;
		private readonly DataXmlWriterSettings _writerSettings;
		private readonly DesignerServices _services;
		private readonly DataXmlReaderSettings _readerSettings;
		private readonly List<ICopyProcessor> _copyProcessor;
		
		/// <summary>
		/// Text produced by the last successful copy or cut; cleared when different text is pasted
		/// or a cut starts.
		/// </summary>
		private string _lastCopiedText;

		//needed for paste count
		private string _lastPastedText;
		/// <summary>
		/// Number of consecutive pastes of _lastPastedText, starting at 1 for new text.
		/// </summary>
		private int _pasteCount;
		/// <summary>
		/// True when the last paste of _lastPastedText inserted nothing, so pasting the same text
		/// again returns at once without deserializing.
		/// </summary>
		private bool _invalidPasteText;
		private bool _lastOperationIsCut;

		// needed for duplicate count
		private string _lastDuplicatedText;
		private int _duplicateCount;

		/// <summary>
		/// Set only by a cut, holding the list that was serialized so the first paste can insert
		/// those objects again.
		/// </summary>
		private List<DataObject> _lastCopiedObjects; 
		#endregion
		#region Constructor
		protected ClipboardServices(DesignerServices services, INativeClipboardServices clipboard)

		{
			_services = services;
			_clipboard = clipboard;
			_writerSettings = new DataXmlWriterSettings { Format = DataXmlFormat.Xaml, Indented = true, IncludeId = true };
			// GetPasteProcessor is a virtual call made from this constructor, so an override runs
			// before the derived constructor body and can't rely on state that body sets.
			_readerSettings = new DataXmlReaderSettings { DefaultFormat = DataXmlFormat.Xaml, CustomReader = GetPasteProcessor() };
			_copyProcessor = new List<ICopyProcessor>();
		}
		#endregion

		#region Properties

		public bool											CanCut					{ get { return !_services.SelectionServices.IsSelectionEmpty; } }
		public bool											CanCopy					{ get { return !_services.SelectionServices.IsSelectionEmpty; } }
		/// <summary>
		/// Only checks that text is present; whether it deserializes is known only when Paste runs.
		/// </summary>
		public bool											CanPaste				{ get { return NativeClipboard.ContainsText; } }
		public bool											CanDuplicate			{ get { return !_services.SelectionServices.IsSelectionEmpty; } }
		public string										LastCopiedText			{ get { return _lastCopiedText; } }

		public string LastPastedText { get { return _lastPastedText; } set { _lastPastedText = value; } }

		public int PasteCount { get { return _pasteCount; } set { _pasteCount = value; } }

		public bool InvalidPasteText { get { return _invalidPasteText; } set { _invalidPasteText = value; } }

		public bool LastOperationIsCut { get { return _lastOperationIsCut; } }
		protected DesignerServices							Services				{ get { return _services; } } 
		protected INativeClipboardServices						NativeClipboard			{ get { return _clipboard; } } 
		#endregion
		#region Methods
		#region Abstract
		/// <summary>
		/// Must add the inserted elements to the design services, but must return the DataObject instances inserted
		/// to the surface. This is because each provider could alter the DataObjects by adding some extension properties
		/// to them, so the instances passed must be updated to the return ones.
		/// </summary>
		/// <returns>Items that were inserted to the surface</returns>
		protected abstract IList<DataObject> AddPastedElementsOnSurface(IList<DataObject> insertedElements, string actionName, bool comesFromSameDocument);
		#endregion
		#region Cut
		public void Cut()
		{
			_Log.Debug("Cut on: {0}", _services.SelectionServices.Selection.ToStringList(','));
			Cut(_services.SelectionServices.Selection);
		} 
		#endregion
		#region Copy
		public void Copy()
		{
			_Log.Debug("Copy on: {0}", _services.SelectionServices.Selection.ToStringList(','));
			Copy(_services.SelectionServices.Selection);
		} 
		#endregion
		#region Paste
		/// <summary>
		/// Pastes the given serialized text.
		/// </summary>
		/// <returns>The items that were inserted</returns>
		public IList<DataObject> Paste(string text)
		{
			return InsertSerializedItems(text, "Paste", false);
		}

		/// <summary>
		/// Pastes the contents of the clipboard.
		/// </summary>
		/// <returns>The items that were inserted</returns>
		public virtual IList<DataObject> Paste()
		{
			if (!NativeClipboard.ContainsText)
				return DataObject.EmptyDataObjects;
			var text = NativeClipboard.GetText();
			if (String.IsNullOrEmpty(text))
				return DataObject.EmptyDataObjects;
			// Pasting the same text three times gives counts 1, 2 and 3; any other text resets the
			// count to 1.
			var isSameText = text == _lastPastedText;

			if (isSameText)
			{
				if (_invalidPasteText)
					return DataObject.EmptyDataObjects;
				_pasteCount++;
			}
			else
			{
				_lastPastedText = text;
				_pasteCount = 1;
			}

			// After a cut, the first paste of exactly the cut text inserts the original objects as
			// from the same document. Later pastes of it fail ReuseCutObjects, because the count
			// is above 1, and deserialize new objects instead.
			if (_lastOperationIsCut && _lastCopiedObjects != null && ReuseCutObjects(text))
			{
				var reused = InsertPastedItems(_lastCopiedObjects, "Paste", true, isSameText);
				_invalidPasteText = !reused.Any();
				return reused;
			}


			var result = InsertSerializedItems(text, "Paste", true);
			_invalidPasteText = !result.Any();
			return result;
		}
		#endregion
		#region Duplicate
		public IList<DataObject> Duplicate()
		{
			return Duplicate(_services.SelectionServices.Selection);
		}

		/// <summary>
		/// Serializes with generateIds so the copies get fresh uuids, then deserializes at once
		/// without touching the native clipboard or the copy state. The deserialized source flag is
		/// ignored, and true is passed for comesFromSameDocument.
		/// </summary>
		public virtual IList<DataObject> Duplicate(HashSet<DataObject> items)
		{
			if (items.Count == 0)
				return DataObject.EmptyDataObjects;
			var text = SerializeItems(BeforeSerializing(items), false, true);
			if (!String.IsNullOrEmpty(text))
			{
				bool comesFromSameDocument;
				var elementsToInsert = DeserializeText(text, out comesFromSameDocument);

				if (text == _lastDuplicatedText)
				{
					_duplicateCount++;
				}
				else
				{
					_lastDuplicatedText = text;
					_duplicateCount = 1;
				}
				return InsertPastedItems(elementsToInsert, "Duplicate", true, false);
			}
			return DataObject.EmptyDataObjects;
		} 
		#endregion

		#region CopyProcessor
		
		public void AddCopyProcessor(ICopyProcessor processor)
		{
			_copyProcessor.Add(processor);
		}

		public bool RemoveCopyProcessor(ICopyProcessor processor)
		{
			return _copyProcessor.Remove(processor);
		}
		#endregion

		#endregion
		#region Virtuals
		/// <summary>
		/// True only for the first consecutive paste of text identical to the last copy or cut.
		/// </summary>
		protected virtual bool ReuseCutObjects(string text)
		{
			return _pasteCount == 1 && text == _lastCopiedText;
		}

		/// <summary>
		/// If the selection serializes to nothing, the clipboard and copy state are left unchanged;
		/// otherwise SaveCopyState with isCut false drops any kept cut objects.
		/// </summary>
		protected virtual void Copy(HashSet<DataObject> items)
		{
			var itemsToCopy = BeforeSerializing(items);
			var text = SerializeItems(itemsToCopy, false , false);
			if (!String.IsNullOrEmpty(text))
			{
				SaveCopyState(itemsToCopy, text, false);
				NativeClipboard.SetText(text);
			}
		}

		/// <summary>
		/// Copy state is cleared first, so a cut that serializes nothing still forgets the previous
		/// copy. Serialization and state saving happen before DeleteSelectedElements, all inside
		/// one transaction.
		/// </summary>
		protected virtual void Cut(HashSet<DataObject> items)
		{
			ClearCopyState();
			if (items.Count > 0)
			{
				_services.ExecuteInsideTransaction(SR.TransactionCut, () =>
				   {
					   var itemsToCut = BeforeSerializing(items);
					   var text = SerializeItems(itemsToCut, true, false);
					   if (!String.IsNullOrEmpty(text))
					   {
						   SaveCopyState(itemsToCut, text, true);
						   NativeClipboard.SetText(text);
						   _services.DeleteSelectedElements();
						   _services.InputServices.SetFocus();
					   }
				   });				
			}
		}
		
		/// <summary>
		/// Hook for changing the set to serialize; the returned list is also what a cut keeps for
		/// reuse.
		/// </summary>
		protected virtual List<DataObject> BeforeSerializing(HashSet<DataObject> items)
		{
			return items.ToList();
		}

		/// <summary>
		/// Drops only the kept objects: the text and cut flag remain, but the null check in Paste
		/// then stops reuse.
		/// </summary>
		protected void ClearLastCopiedObjects()
		{
			_lastCopiedObjects = null;
		}
		
		#endregion
		#region Paste processing
		/// <summary>
		/// Gets the paste processor. For services that extend the clipboard functionality
		/// for deserializing specific classes.
		/// </summary>
		protected virtual IDataCustomReader GetPasteProcessor()
		{
			return null;
		}

		protected IList<DataObject> InsertSerializedItems(string text, string actionName , bool alreadyPastedTheseObjects)
		{
			// Pasting anything other than the last copied text forgets the copy state, so a later
			// paste of the cut text will deserialize rather than reuse the cut objects.
			if (text != _lastCopiedText)
				ClearCopyState();
			bool comesFromSameDocument;
			
			var elementsToInsert = DeserializeText(text, out comesFromSameDocument);
			_Log.Debug("Paste of: {0}", elementsToInsert.ToStringList(','));
			return InsertPastedItems(elementsToInsert, actionName, comesFromSameDocument, alreadyPastedTheseObjects);
		}

		protected IList<DataObject> InsertPastedItems(IList<DataObject> elementsToInsert, string actionName, bool comesFromSameDocument, bool alreadyPastedTheseObjects)
		{
			var validObjects = new List<DataObject>(elementsToInsert.Count);
			// Processors are notified with the full list before invalid children are filtered out.
			OnObjectsPasted(elementsToInsert, comesFromSameDocument, alreadyPastedTheseObjects);
			// A single CloneContext is shared by every clone made in this call.
			var cloneContext = new CloneContext(false);
			for (var i = 0; i < elementsToInsert.Count; i++)
			{
				var dataObject = elementsToInsert[i];
				if (_services.IsValidChild(dataObject))
				{
					validObjects.Add(MustCloneBeforeInsert(dataObject) ? CloneBeforeInsert(cloneContext, dataObject) : dataObject);
				}
			}
			if (validObjects.Count > 0)
			{
				// The subclass may return different instances from the ones passed in, and
				// ItemsPasted reports those.
				var insertedElements = AddPastedElementsOnSurface(validObjects, actionName, comesFromSameDocument);
				if (insertedElements.Count > 0)
					NotifyItemsPasted(insertedElements, comesFromSameDocument);
				return insertedElements;
			}
			return new DataObject[0];
		}

		#endregion
		#region Clone overrides

		protected virtual bool MustCloneBeforeInsert(DataObject obj)
		{
			return false;
		}

		protected virtual DataObject CloneBeforeInsert(CloneContext context, DataObject obj)
		{
			return obj.Clone(context);
		} 
		#endregion
		#region Deserialization

		protected IList<DataObject> DeserializeText(string text, out bool comesFromSameDocument)
		{
			DataCollection<DataObject> result = null;
			try
			{
				// Any exception while reading is swallowed, so malformed text yields an empty list
				// with comesFromSameDocument false.
				result = DataXmlReader.LoadFromString<DataCollection<DataObject>>(text, _readerSettings);
			}
			catch
			{
			}

			if (result != null)
			{
				var pastedSource = result.GetSource();
				var currentSource = GetCurrentDocRef();
				// Requires a stamped source. When the edited document has no file, currentSource
				// is null and this is false.
				comesFromSameDocument = pastedSource != null && currentSource == pastedSource;
				return result;
			}
			comesFromSameDocument = false;
			return DataObject.EmptyDataObjects;
		}

		#endregion
		#region Serialization with events
		public event EventHandler AfterCopy;

		protected void ClearCopyState()
		{
			_lastCopiedObjects = null;
			_lastCopiedText = null;
			_lastOperationIsCut = false;
		}
		protected string SerializeItems(IEnumerable<DataObject> items, bool isCut, bool generateIds = false )
		{
			var coll = new DataCollection<DataObject>();
			coll.AddRange(items);
			// An empty input returns null before processors are told a copy started or AfterCopy
			// is raised.
			if (coll.Count == 0)
				return null;

			// Records the edited document's reference, which DeserializeText compares on paste.
			coll.SetSource(GetCurrentDocRef());
			OnCopyStarted(isCut);
			DataCollection<DataObject> copiedObjects;
			try
			{
				// Each property copied during this clone is reported to OnCopied, and
				// IgnorePropertyCopy can exclude properties.
				copiedObjects = coll.Clone(new ClipboardCloneWriter(this));
				
				if (generateIds)
				{
					// New uuids are assigned to the cloned objects only; used by Duplicate.
					foreach (var copiedObject in copiedObjects)
					{
						Infragistics.Models.Data.DataId.UuidExtensionProperty.SetDefaultValue(copiedObject);
						Infragistics.Models.Data.DataId.GenerateUuid(copiedObject);
					}
				}
				
				return DataXmlWriter.SaveToString(copiedObjects, _writerSettings);
			}
			finally
			{
				// AfterCopy is raised even when cloning or writing throws.
				NotifyAfterCopy();
			}
		}

		protected void SaveCopyState(List<DataObject> copiedObjects, string copiedText, bool isCut)
		{
			_lastCopiedText = copiedText;
			_lastCopiedObjects = null;
			_lastOperationIsCut = isCut;
			// Objects are kept only for a cut, since only a cut's paste reuses them.
			if (isCut)
				_lastCopiedObjects = copiedObjects;
		}
		protected virtual bool IgnorePropertyCopy(DataProperty property) { return false; }

		private void NotifyAfterCopy()
		{
			if (AfterCopy != null)
				AfterCopy(this, EventArgs.Empty);
		}

		public event EventHandler<ClipboardEventArgs> ItemsPasted;

		private void NotifyItemsPasted(IList<DataObject> pastedElements, bool comesFromSameDocument)
		{
			if (ItemsPasted != null)
				ItemsPasted(this, new ClipboardEventArgs(pastedElements, comesFromSameDocument));
		}

		#endregion
		#region Processors methods

		private void OnObjectsPasted(IList<DataObject> pastedObjects, bool comesFromSameDocument, bool alreadyPastedTheseObjects)
		{
			for (var i = 0; i < _copyProcessor.Count; i++)
			{
				_copyProcessor[i].OnObjectsPasted(pastedObjects, comesFromSameDocument, alreadyPastedTheseObjects);
			}
		}

		private void OnCopyStarted(bool isCut)
		{
			for (var i = 0; i < _copyProcessor.Count; i++)
			{
				_copyProcessor[i].OnCopyStarted(isCut);
			}
		}

		private void OnCopied(DataObject source, DataProperty property, DataObject copy)
		{
			for (var i = 0; i < _copyProcessor.Count; i++)
			{
				_copyProcessor[i].OnCopied(source, property, copy);
			}
		}
		#endregion

		#region Implementation details

		/// <summary>
		/// Returns null when the edited document has no file source; otherwise the string form of
		/// the file's content, which identifies the document.
		/// </summary>
		private string GetCurrentDocRef()
		{
			var currentFile = File.GetSource(_services.EditedDocument);
			if (currentFile == null)
				return null;
			return currentFile.Content.ToString();
		} 
		#endregion
		#region Internal Types
		/// <summary>
		/// Routes clone callbacks back to the owning service so its copy processors and property
		/// filter take part.
		/// </summary>
		protected class ClipboardCloneWriter : CloneWriter
		{
			#region Members
			private readonly ClipboardServices _manager; 
			#endregion
			#region Constructor
			public ClipboardCloneWriter(ClipboardServices manager)
			{
				_manager = manager;
			}
			#endregion
			#region Overrides
			protected override void CopyTo(DataProperty property, DataObject source, DataObject target)
			{
				// The base copy runs first so processors see the target property already
				// populated.
				base.CopyTo(property, source, target);
				_manager.OnCopied(source, property, target);
			}

			protected override bool IgnoreProperty(DataProperty property)
			{
				// The base exclusions always apply, and the service's override can only add to
				// them.
				return base.IgnoreProperty(property) || _manager.IgnorePropertyCopy(property);
			} 
			#endregion
		}
		#endregion




	}
}
