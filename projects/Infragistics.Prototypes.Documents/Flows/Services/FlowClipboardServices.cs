/*
 * Handles cut, copy and paste for flow documents by passing serialized items as text through the
 * native clipboard. Paste tracks repeats of the same text, inserts the items through
 * InsertSerializedItems and writes the re-serialized result back to the clipboard. Copy and Cut
 * put the serialized items on the clipboard, and Cut also saves copy state and then deletes the
 * items. While the text is read, the nested FlowPasteProcessor from GetPasteProcessor rebinds
 * connector ends and roots relative DocRefs. AddPastedElementsOnSurface then adds the inserted
 * items to the flow and selects them.
 */
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model.Flows;

namespace Infragistics.Prototypes.Documents.Flows.Services
{
    public class FlowClipboardServices : ClipboardServices
    {
        /// <summary>
        /// The same services object given to the base, kept with its flow type for ActiveFlow,
        /// DeleteItems, AddChild and the transaction calls.
        /// </summary>
        private readonly FlowDesignerServices _services;

        public FlowClipboardServices(FlowDesignerServices services, INativeClipboardServices clipboard)
            : base(services, clipboard)
        {
            _services = services;
        }

        public override IList<DataObject> Paste()
        {
            if (!NativeClipboard.ContainsText) { return DataObject.EmptyDataObjects; }

            var text = NativeClipboard.GetText();
            if (string.IsNullOrEmpty(text)) { return DataObject.EmptyDataObjects; }

            // Pasting identical text again increments PasteCount, while different text becomes
            // LastPastedText with PasteCount reset to 1; samePaste is also passed to
            // InsertSerializedItems.
            var samePaste = (text == LastPastedText);
            if (samePaste)
            {
                if (InvalidPasteText)
                {
                    // We tried to paste this text, and it has been incorrect, so instead of trying to paste incorrect text consecutively we return an empty data object.
                    return DataObject.EmptyDataObjects;
                }
                PasteCount++;
            }
            else
            {
                LastPastedText = text;
                PasteCount = 1;
            }

            var lastPastedElements = InsertSerializedItems(text, "Paste", samePaste);
            // Putting the inserted copies back on the clipboard makes the next paste read them
            // instead of the original text. When that text is non-empty, InvalidPasteText records
            // whether nothing was inserted, and the check above uses it when the same text is
            // pasted again.
            var clipboardText = SerializeItems(lastPastedElements, false, true);
            if (!string.IsNullOrEmpty(clipboardText))
            {
                NativeClipboard.SetText(clipboardText);
                InvalidPasteText = !lastPastedElements.Any();
            }
            return lastPastedElements;
        }

        protected override void Copy(HashSet<DataObject> items)
        {
            // The clipboard text and the last copied objects change only when serialization gives
            // non-empty text.
            base.Copy(items);
            var clipboardText = SerializeItems(items, false, true);
            if (!string.IsNullOrEmpty(clipboardText))
            {
                NativeClipboard.SetText(clipboardText);
                ClearLastCopiedObjects();
            }
        }

        protected override void Cut(HashSet<DataObject> items)
        {
            // Unlike Copy, Cut serializes with the first flag true and saves copy state. The items
            // are deleted in one "Cut" transaction only after their text is on the clipboard, and
            // focus then returns to the input service.
            ClearCopyState();
            string cleanCopy = SerializeItems(items, true, true);
            if (!string.IsNullOrEmpty(cleanCopy))
            {
                SaveCopyState(items.ToList(), cleanCopy, true);
                NativeClipboard.SetText(cleanCopy);
                ClearLastCopiedObjects();
                _services.ExecuteInsideTransaction("Cut", () => _services.DeleteItems(items));
                _services.InputServices.SetFocus();
            }
        }

        protected override IDataCustomReader GetPasteProcessor()
        {
            return new FlowPasteProcessor(this, _services);
        }

        protected override IList<DataObject> AddPastedElementsOnSurface(IList<DataObject> insertedElements, string actionName, bool comesFromSameDocument)
        {
            // Clearing the selection first leaves only the pasted elements selected. Adding and
            // selecting share one transaction named by actionName.
            _services.SelectionServices.UnselectAll();
            _services.ExecuteInsideTransaction(actionName, () =>
            {
                for (var i = 0; i < insertedElements.Count; i++)
                {
                    var o = insertedElements[i];
                    _services.AddChild(o);
                }
                _services.SelectionServices.Select(insertedElements);
            });
            return insertedElements;
        }

        /// <summary>
        /// While pasted text is read, collection items are inserted at the given index unchanged
        /// and property values pass through SetPropertyValue. The begin and end hooks do nothing.
        /// </summary>
        class FlowPasteProcessor : IDataCustomReader
        {
            private readonly FlowClipboardServices _manager;
            private readonly FlowDesignerServices _services;

            public FlowPasteProcessor(FlowClipboardServices manager, FlowDesignerServices services)
            {
                _manager = manager;
                _services = services;
            }

            public void BeginRead()
            {
                // Intentionally left empty
            }

            public void EndRead(object obj)
            {
                // Intentionally left empty
            }

            public void BeginRead(DataObject obj)
            {
                // Intentionally left empty
            }

            public void InsertItem(DataObject obj, DataProperty dataProperty, IDataCollection collection, int index, object item)
            {
                collection.Insert(index, item);
            }

            public void SetPropertyValue(DataObject obj, DataProperty dataProperty, object value)
            {
                var connector = obj as Connector;
                if (connector != null &&
                    (dataProperty == Connector.SourceProperty || dataProperty == Connector.TargetProperty))
                {
                    // A Step read as a connector's Source or Target is swapped for the step with
                    // the same UUID in the active flow's document when one exists, so the
                    // connector attaches to that step. Otherwise the step that was read stays.
                    var step = value as Step;
                    if (step != null)
                    {
                        var doc = _services.RepositoryServices.GetOwnerDocument(_services.ActiveFlow);
                        var uuid = DataId.GetUuid(step);
                        step = doc.GetByUuid(uuid) as Step;
                        if (step != null)
                        {
                            value = step;
                        }
                    }
                }

                var content = value as DocRef;
                // A relative DocRef gets the active project's root folder, unless no project is
                // active or the project is for loose files.
                if (content != null && content.IsRelative && _services.EnvironmentServices.ActiveProject != null && !_services.EnvironmentServices.ActiveProject.IsForLooseFiles)
                {
                    content.RootPath = _services.EnvironmentServices.ActiveProject.ProjectFile.RootFolder.FullName;
                }
                dataProperty.SetValue(obj, value);
            }
        }
    }
}
