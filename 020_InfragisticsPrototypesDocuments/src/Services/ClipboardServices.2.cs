/*
 * Implements cut, copy, paste and duplicate for the designer's selection by turning data objects
 * into schemaless XML text on the native clipboard and back again. Copy and cut clone the
 * selection through ClipboardCloneWriter, which asks each registered ICopyProcessor about every
 * property, then tag the result with the current document's reference and write it as text. Paste
 * reads the text through PasteProcessor, falls back to matching formats if that fails, then
 * filters the objects, optionally clones them, and adds and selects them inside a transaction.
 * Fields remember the last copied, pasted and duplicated text, so repeated pastes are counted and
 * the first paste after a cut can reinsert the cut objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using Infragistics.UX.Logging;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Services
{
    /// <summary>
    /// To serialize/deserialize DataObject to/from clipboard.
    /// </summary>
    public class ClipboardServices : IClipboardServices
    {
        #region Constants and static members

        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ClipboardServices));

        #endregion


        #region Members

        private readonly INativeClipboardServices _clipboard;
        private readonly DataXmlWriterSettings _writerSettings;
        private readonly DesignerServices _services;
        private readonly IFormatServices _formatServices;
        private readonly DataXmlReaderSettings _readerSettings;
        /// <summary>
        /// Copy processors are notified in the order they were added with AddCopyProcessor, at each
        /// stage of copy and paste.
        /// </summary>
        private readonly List<ICopyProcessor> _copyProcessor;

        /// <summary>
        /// Holds the text written by the last copy or cut. It is compared with pasted text to tell
        /// whether the clipboard still holds this instance's own output.
        /// </summary>
        private string _lastCopiedText;
        /// <summary>
        /// Paste counting: pasting the same text again increments _pasteCount, and new text resets
        /// it to 1.
        /// </summary>
        private string _lastPastedText;
        private int _pasteCount;
        /// <summary>
        /// Set when a paste produced no objects. Pasting that same text again then returns empty at
        /// once, without deserializing.
        /// </summary>
        private bool _invalidPasteText;
        private bool _lastOperationIsCut = false;


        private string _lastDuplicatedText;
        private int _duplicateCount;

        /// <summary>
        /// Only a cut sets this. It holds the removed objects so the first paste can put them back
        /// instead of building new ones.
        /// </summary>
        private List<DataObject> _lastCopiedObjects;

        #endregion

        public ClipboardServices(DesignerServices services, IFormatServices formatServices, INativeClipboardServices clipboard)
        {
            this._services = services;
            this._clipboard = clipboard;
            this._formatServices = formatServices;
            // IncludeId writes object ids into the text; Indented only affects layout.
            this._writerSettings = new DataXmlWriterSettings 
                                       { 
                                           Format = DataXmlFormat.Schemaless, 
                                           Indented = true, 
                                           IncludeId = true 
                                       };

            // CustomReader routes every read through PasteProcessor, so copy processors see each
            // pasted object and property value. GetPasteProcessor is virtual and is called here,
            // inside the constructor, so an override runs before a derived constructor body.
            this._readerSettings = new DataXmlReaderSettings 
                                       { 
                                           DefaultFormat = DataXmlFormat.Schemaless,
                                           CustomReader = this.GetPasteProcessor()
                                       };

            this._copyProcessor = new List<ICopyProcessor>();
        }

        #region Properties

        public bool CanCut
        {
            get { return !_services.SelectionServices.IsSelectionEmpty; }
        }

        public bool CanCopy
        {
            get { return !_services.SelectionServices.IsSelectionEmpty; }
        }

        public bool CanPaste
        {
            // Any text counts here; whether it actually deserializes is only known at paste time.
            get { return NativeClipboard.ContainsText; }
        }

        public bool CanDuplicate
        {
            get { return !_services.SelectionServices.IsSelectionEmpty; }
        }

        public string LastCopiedText
        {
            get { return _lastCopiedText; }
        }

        public string LastPastedText
        {
            get { return _lastPastedText; }

            set { _lastPastedText = value; }
        }

        public int PasteCount
        {
            get { return _pasteCount; }
            set { _pasteCount = value; }
        }

        public bool InvalidPasteText 
        {
            get { return _invalidPasteText; }
            set { _invalidPasteText = value; }
        }

        public bool LastOperationIsCut
        {
            get { return _lastOperationIsCut; }
        }

        #endregion

        #region Properties protected

        protected DesignerServices Services
        {
            get { return _services; }
        }

        protected INativeClipboardServices NativeClipboard
        {
            get { return _clipboard; }
        }

        #endregion

        #region Public methods

        public void Cut()
        {
            _Log.Debug("Cut on: {0}", this._services.SelectionServices.Selection.ToStringList(','));
            this.Cut(this._services.SelectionServices.Selection);
        }

        public void Copy()
        {
            _Log.Debug("Copy on: {0}", this._services.SelectionServices.Selection.ToStringList(','));
            this.Copy(this._services.SelectionServices.Selection);
        }

        public IList<DataObject> Paste(string text)
        {
            // Pastes the given text directly: the native clipboard is not read, the paste counters
            // are not updated, and the paste is treated as a first paste.
            return this.InsertSerializedItems(text, "Paste", false);
        }

        public virtual IList<DataObject> Paste()
        {
            if (!NativeClipboard.ContainsText)
            {
                return DataObject.EmptyDataObjects;
            }

            string text = NativeClipboard.GetText();

            if (string.IsNullOrEmpty(text))
            {
                return DataObject.EmptyDataObjects;
            }

            // Example: the first paste of text T sets the count to 1, and pasting T again gives 2,
            // then 3. Copying something else and pasting it resets the count to 1.
            bool isSecondPaste = text == this._lastPastedText;

            if (isSecondPaste)
            {
                // This same text failed before, so it returns early instead of deserializing
                // again.
                if (this._invalidPasteText)
                {
                    return DataObject.EmptyDataObjects;
                }

                this._pasteCount++;
            }
            else
            {
                this._lastPastedText = text;
                this._pasteCount = 1;
            }

            // Processors receive the count and the cut flag before any object is built or
            // inserted.
            this.NotifyOnPasteStarted(this._pasteCount, this._lastOperationIsCut);

            // The cut objects are reused only on the first paste of text equal to what was cut
            // (see ReuseCutObjects). Later pastes build fresh objects from the text.
            if (_lastOperationIsCut && _lastCopiedObjects != null && ReuseCutObjects(text))
            {
                // Reused objects are inserted as coming from the same document.
                var reused = this.InsertPastedItems(this._lastCopiedObjects, "Paste", true, isSecondPaste);
                this._invalidPasteText = !reused.Any();
                return reused;
            }
            else
            {
                var dataObjects = this.InsertSerializedItems(text, "Paste", isSecondPaste);
                // An empty result marks this text invalid for the next repeated paste.
                this._invalidPasteText = !dataObjects.Any();
                return dataObjects;
            }
        }

        public IList<DataObject> Duplicate()
        {
            return this.Duplicate(this._services.SelectionServices.Selection);
        }

        public virtual IList<DataObject> Duplicate(HashSet<DataObject> items)
        {
            if ( items.Count == 0 )
            {
                return DataObject.EmptyDataObjects;
            }

            var list = BeforeSerializing(items);
            // generateIds resets and regenerates the uuid on each serialized clone, so the text
            // carries new uuids rather than those of the originals.
            string text = this.SerializeItems(list, false, true);

            if (!string.IsNullOrEmpty(text))
            {
                bool comesFromSameDocument;
                // Duplicate never touches the native clipboard; the text is deserialized straight
                // back into objects.
                IList<DataObject> dataObjects = this.DeserializeText(text, out comesFromSameDocument);

                // Uses the same counting scheme as Paste, but keeps its own text and count.
                if (text == this._lastDuplicatedText)
                {
                    _duplicateCount++;
                }
                else
                {
                    this._lastDuplicatedText = text;
                    this._duplicateCount = 1;
                }

                this.NotifyOnPasteStarted(this._duplicateCount, false);

                // Inserted as coming from the same document and as a first insertion, whatever the
                // out value from DeserializeText.
                return this.InsertPastedItems(dataObjects, "Duplicate", true, false);
            }

            return DataObject.EmptyDataObjects;
        }


        public void AddCopyProcessor(ICopyProcessor processor)
        {
            _copyProcessor.Add(processor);
        }

        public bool RemoveCopyProcessor(ICopyProcessor processor)
        {
            return _copyProcessor.Remove(processor);
        }

        #endregion

        #region Public events

        public event EventHandler AfterCopy;
        public event EventHandler<ClipboardEventArgs> ItemsPasted;

        #endregion

        #region Methods protected

        protected virtual bool ReuseCutObjects(string text)
        {
            // True only for the first paste after the cut, and only while the clipboard text is
            // still exactly what the cut wrote.
            return _pasteCount == 1 && text == _lastCopiedText;
        }

        protected virtual bool PasteSameObject(DataObject original, DataObject copy)
        {
            return false;
        }

        protected virtual void Copy(HashSet<DataObject> items)
        {
            var list = BeforeSerializing(items);
            // isCut is false, so SaveCopyState keeps no objects, and a copied selection is always
            // pasted from its text.
            var text = this.SerializeItems(list, false);

            // Null text means the list was empty; in that case the clipboard and the copy state
            // are left untouched.
            if (!string.IsNullOrEmpty(text))
            {
                this.SaveCopyState(list, text, false);
                NativeClipboard.SetText(text);
            }
        }

        protected virtual void Cut(HashSet<DataObject> items)
        {
            // Clears earlier state first, so even an empty cut forgets the text of a previous
            // copy.
            this.ClearCopyState();

            if (items.Count <= 0)
            {
                return;
            }

            // Serializing, writing to the clipboard and deleting the selection all happen in one
            // transaction named SR.TransactionCut.
            this._services.ExecuteInsideTransaction(
                SR.TransactionCut,
                () =>
                {
                    var list = BeforeSerializing(items);
                    var text = this.SerializeItems(list, true);

                    if (!string.IsNullOrEmpty(text))
                    {
                        // State is saved before the delete, and the list keeps references to the
                        // objects about to be removed so Paste can reuse them.
                        this.SaveCopyState(list, text, true);
                        this.NativeClipboard.SetText(text);

                        this._services.DeleteSelectedElements();
                        this._services.InputServices.SetFocus();
                    }
                });
        }

        /// <summary>
        /// Override point to reorder or filter the items. The base just copies the set into a list
        /// in the set's enumeration order.
        /// </summary>
        protected virtual List<DataObject> BeforeSerializing(HashSet<DataObject> items)
        {
            return items.ToList();
        }

        protected void ClearLastCopiedObjects()
        {
            _lastCopiedObjects = null;
        }

        protected virtual void AddPastedElementsOnSurface(IList<DataObject> insertedElements, string actionName)
        {
            // The selection is cleared outside the transaction; adding and selecting the new
            // elements happen inside it, under actionName.
            _services.SelectionServices.UnselectAll();

            this._services.ExecuteInsideTransaction(
                 actionName,
                 () =>
                 {
                     for (int i = 0; i < insertedElements.Count; i++)
                     {
                         var element = insertedElements[i];
                         this._services.AddChild(element);
                     }

                     this._services.SelectionServices.Select(insertedElements);
                 });
        }

        protected virtual IDataCustomReader GetPasteProcessor()
        {
            return new PasteProcessor(this);
        }

        protected IList<DataObject> InsertSerializedItems(string text, string actionName, bool alreadyPastedTheseObjects)
        {
            // Text that did not come from the last copy or cut drops the copy state, so cut
            // objects cannot be reused for it later.
            if (text != this._lastCopiedText)
            {
                this.ClearCopyState();
            }

            bool comesFromSameDocument;
            var elementsToInsert = this.DeserializeText(text, out comesFromSameDocument);

            _Log.Debug("Paste of: {0}", elementsToInsert.ToStringList(','));

            return this.InsertPastedItems(elementsToInsert, actionName, comesFromSameDocument, alreadyPastedTheseObjects);
        }

        protected List<DataObject> InsertPastedItems(IList<DataObject> elementsToInsert, string actionName, bool comesFromSameDocument, bool alreadyPastedTheseObjects)
        {
            var resultFinalElements = new List<DataObject>(elementsToInsert.Count);

            // Processors and ItemsPasted listeners see the full deserialized list, before invalid
            // children are filtered out.
            NotifyObjectsPasted(elementsToInsert, comesFromSameDocument, alreadyPastedTheseObjects);

            // One CloneContext is shared across the loop, so every clone made in this paste uses
            // the same context.
            var context = new CloneContext(false);

            for (int i = 0; i < elementsToInsert.Count; i++)
            {
                DataObject element = elementsToInsert[i];

                // Objects the services reject as children are skipped without notice.
                if (!this._services.IsValidChild(element))
                {
                    continue;
                }

                DataObject finalElement = this.CloneBeforeInsert(element)
                                              ? element.Clone(context)
                                              : element;

                resultFinalElements.Add(finalElement);
            }

            // If nothing survives the filter, no transaction runs and the selection is left as it
            // was.
            if (resultFinalElements.Count > 0)
            {
                this.AddPastedElementsOnSurface(resultFinalElements, actionName);
            }

            return resultFinalElements;
        }

        protected virtual bool CloneBeforeInsert(DataObject obj)
        {
            // The base inserts the deserialized objects themselves rather than clones of them.
            return false;
        }

        /// <summary>
        /// Deserialize elements to insert from text
        /// </summary>
        /// <param name="text">Text to deserialize</param>
        /// <param name="comesFromSameDocument">out parameter that indicate if text comes from an element dervie from same document</param>
        /// <returns>DataObject to insert</returns>
        protected IList<DataObject> DeserializeText(string text, out bool comesFromSameDocument)
        {
            DataCollection<DataObject> dataObjects = null;

            // First tries the native XML format. Any exception falls back to the registered
            // formats that match the text.
            try
            {
                dataObjects = Infragistics.Models.Data.Serialization.DataXmlReader.LoadFromString<DataCollection<DataObject>>(text, this._readerSettings);
            }
            catch
            {
                // Each matching format is tried in turn, and a later success replaces an earlier
                // result. The size passed in comes from the active document's View content;
                // formats are skipped when the active document is not a View, and their exceptions
                // are swallowed.
                foreach (IFormat format in this._formatServices.GetMatching(text))
                {
                    try
                    {
                        View view = this._services.EnvironmentServices.ActiveDocument.Content as View;
                        if (view != null)
                        {
                            dataObjects = format.LoadFromString(text, new Size(view.Content.Width, view.Content.Height));
                        }
                    }
                    catch
                    {
                        
                    }
                }
            }

            if (dataObjects != null)
            {
                // The source tag written by SerializeItems is compared with the current document's
                // reference. A missing tag never counts as the same document, even when the
                // reference is also null.
                string sourceText = CopyPasteProcessorsInternals.GetSource(dataObjects);
                string docRef = this.GetCurrentDocRef();

                comesFromSameDocument = sourceText != null && docRef == sourceText;
                return dataObjects;
            }

            comesFromSameDocument = false;
            // When every attempt fails, it returns the shared empty list rather than null.
            return DataObject.EmptyDataObjects;
        }

        protected void ClearCopyState()
        {
            _lastCopiedObjects = null;
            _lastCopiedText = null;
            this._lastOperationIsCut = false;
        }

        protected string SerializeItems(IEnumerable<DataObject> items, bool isCut, bool generateIds=false )
        {
            // Returns null without notifying anyone when there is nothing to save.
            var tosave = new DataCollection<DataObject>();
            tosave.AddRange(items);
            if (tosave.Count == 0)
            {
                return null;
            }

            // Tags the collection with the document reference so DeserializeText can recognise a
            // paste into the same document.
            CopyPasteProcessorsInternals.SetSource(tosave, this.GetCurrentDocRef());
            this.NotifyCopyStarted(isCut);

            try
            {
                // Cloning through ClipboardCloneWriter runs the copy processors for each property.
                // The text is written from the clones, not from the originals.
                var saved = tosave.Clone(new ClipboardCloneWriter(this));

                if (generateIds)
                {
                    foreach (var clone in saved)
                    {
                        DataId.UuidExtensionProperty.SetDefaultValue(clone);
                        DataId.GenerateUuid(clone);
                    }
                }

                return DataXmlWriter.SaveToString(saved, _writerSettings);
            }
            finally
            {
                // AfterCopy fires even when cloning or writing throws.
                NotifyAfterCopy(this, EventArgs.Empty);
            }
        }

        protected void SaveCopyState(List<DataObject> copiedObjects, string copiedText, bool isCut)
        {
            _lastCopiedText = copiedText;
            // Cleared for a plain copy, so a later paste never reuses objects left over from an
            // older cut.
            _lastCopiedObjects = null;
            _lastOperationIsCut = isCut;

            if (isCut)
            {
                _lastCopiedObjects = copiedObjects;
            }
        }

        protected void NotifySetPastedPropertyValue(DataObject pastedObject, DataProperty property, object pastedValue)
        {
            for (int i = 0; i < _copyProcessor.Count; i++)
            {
                _copyProcessor[i].OnSetPastedPropertyValue(pastedObject, property, pastedValue);
            }
        }

        protected void NotifyOnPasteStarted(int pasteCount, bool wasCut)
        {
            for (int i = 0; i < _copyProcessor.Count; i++)
            {
                _copyProcessor[i].OnPasteStarted(pasteCount, wasCut);
            }
        }

        protected void NotifyPastingObject(DataObject pastedObject)
        {
            for (int i = 0; i < this._copyProcessor.Count; i++)
            {
                this._copyProcessor[i].OnPastingObject(pastedObject);
            }
        }

        protected void NotifyObjectPasted(DataObject pastedObject)
        {
            for (int i = 0; i < this._copyProcessor.Count; i++)
            {
                this._copyProcessor[i].OnObjectPasted(pastedObject);
            }

            // Raised once for each object the reader inserts or assigns, in addition to the single
            // event for the whole list from NotifyObjectsPasted.
            if (this.ItemsPasted != null)
            {
                this.ItemsPasted(this, new ClipboardEventArgs(
                    new List<DataObject> { pastedObject }, null));
            }
        }

        protected void NotifyObjectsPasted(IList<DataObject> pastedObjects, bool comesFromSameDocument,
            bool alreadyPastedTheseObjects)
        {
            for (int i = 0; i < this._copyProcessor.Count; i++)
            {
                this._copyProcessor[i].OnObjectsPasted(pastedObjects, comesFromSameDocument, alreadyPastedTheseObjects);
            }

            if (ItemsPasted != null)
            {
                ItemsPasted(this, new ClipboardEventArgs(pastedObjects, null));
            }
        }

        protected void NotifyAfterCopy(object sender, EventArgs args)
        {
            if (AfterCopy != null)
            {
                AfterCopy(sender, args);
            }
        }

        protected void NotifyCopyStarted(bool isCut)
        {
            for (int i = 0; i < this._copyProcessor.Count; i++)
            {
                this._copyProcessor[i].OnCopyStarted(isCut);
            }
        }

        #endregion

        #region Methods private

        private bool NotifyOnCopying(DataObject source, DataProperty property, DataObject copy)
        {
            for (int i = 0; i < this._copyProcessor.Count; i++)
            {
                // The first processor that returns false stops the loop, and the processors after
                // it are not asked.
                if (!this._copyProcessor[i].OnCopying(source, property, copy))
                {
                    return false;
                }
            }

            return true;
        }

        private void NotifyOnCopied(DataObject source, DataProperty property, DataObject copy)
        {
            for (int i = 0; i < this._copyProcessor.Count; i++)
            {
                this._copyProcessor[i].OnCopied(source, property, copy);
            }
        }

        private void NotifyCopyEnded(IList<DataObject> elements)
        {
            for (int i = 0; i < _copyProcessor.Count; i++)
            {
                _copyProcessor[i].OnCopyEnded(elements);
            }
        }

        private string GetCurrentDocRef()
        {
            // Returns null when the edited document has no source file; copies made then carry a
            // null document tag.
            File file = File.GetSource(this._services.EditedDocument);
            if (file == null)
            {
                return null;
            }
            return file.Content.ToString();
        }

        #endregion

        #region Nested Class

        protected class ClipboardCloneWriter : CloneWriter
        {
            private readonly ClipboardServices _manager;

            public ClipboardCloneWriter(ClipboardServices manager)
            {
                this._manager = manager;
            }

            // Since the clone hierarchy is flattened, CloneEnded is the only way to know when a clone is entirely completed
            protected override void CloneEnded(DataObject element)
            {
                base.CloneEnded(element);
                // Processors receive the finished clone as a list through OnCopyEnded.
                this._manager.NotifyCopyEnded((IList<DataObject>)element);
            }

            protected override void CopyTo(DataProperty property, DataObject source, DataObject target)
            {
                // A vetoed property is not copied, but OnCopied is still raised for it.
                if (this._manager.NotifyOnCopying(source, property, target))
                {
                    base.CopyTo(property, source, target);
                }
                this._manager.NotifyOnCopied(source, property, target);
            }
        }

        /// <summary>
        /// Internal class to manage the Paste Process
        /// </summary>
        private class PasteProcessor : IDataCustomReader
        {
            private readonly ClipboardServices _manager;

            public PasteProcessor(ClipboardServices manager)
            {
                _manager = manager;
            }

            #region IDataCustomReader Members

            public void BeginRead()
            { }

            public void EndRead(object obj)
            { }

            public void BeginRead(DataObject obj)
            {
                // Lets processors see each object as reading of it begins, before its properties
                // are set.
                this._manager.NotifyPastingObject(obj);
            }

            public void InsertItem(DataObject obj, DataProperty dataProperty, IDataCollection collection, int index,
                                   object item)
            {
                ((IList)collection).Insert(index, item);

                // The item is inserted first and announced only if it is a data object; plain
                // values raise nothing.
                var element = item as DataObject;

                if (element != null)
                {
                    this._manager.NotifyObjectPasted(element);
                }
            }

            public void SetPropertyValue(DataObject obj, DataProperty dataProperty, object value)
            {
                // The value is assigned before processors are told, so they see it already set on
                // the object.
                dataProperty.SetValue(obj, value);
                this._manager.NotifySetPastedPropertyValue(obj, dataProperty, value);

                var element = value as DataObject;

                if (element != null)
                {
                    this._manager.NotifyObjectPasted(element);
                }
            }

            #endregion
        }

        #endregion
    }

    public class ClipboardEventArgs : EventArgs
    {
        public ClipboardEventArgs(IList<DataObject> pastedObjects, IList<DataObject> sourceObjects)
        {
            // Null lists become the shared empty list, so handlers never receive null.
            this.PastedObjects = pastedObjects ?? DataObject.EmptyDataObjects;
            this.SourceObjects = sourceObjects ?? DataObject.EmptyDataObjects;
        }

        public IList<DataObject> PastedObjects { get; private set; }
        public IList<DataObject> SourceObjects { get; private set; }
    }
}
