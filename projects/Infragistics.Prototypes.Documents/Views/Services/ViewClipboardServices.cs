/*
 * Implements cut, copy, paste and duplicate for the view designer by writing selected controls to
 * the native clipboard as ModelsXml text and reading them back. Cut, paste and duplicate run
 * inside designer transactions, and pasted or duplicated items replace the selection. Serialized
 * collections carry the current document's full name as their source, so a paste can tell whether
 * its items came from the same document. Text that is not ModelsXml is offered to matching format
 * services instead. ItemsPasted fires after any paste or duplicate that produced items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	public class ViewClipboardServices : IClipboardServices
	{
		private static readonly ILog _Log = Log.GetLogger(typeof(ViewClipboardServices));
		/// <summary>
		/// Writer and reader use the same ModelsXml format, so text produced by SaveToText can be
		/// loaded by ReadFromText.
		/// </summary>
		private static readonly DataXmlWriterSettings _WriterSettings = new DataXmlWriterSettings(true, DataXmlFormat.ModelsXml);
		private static readonly DataXmlReaderSettings _ReaderSettings = new DataXmlReaderSettings(DataXmlFormat.ModelsXml);

		private readonly ViewDesignerServices _services;
		private readonly IFormatServices _formatServices;
		private readonly INativeClipboardServices _clipboard;

		public ViewClipboardServices(ViewDesignerServices services, IFormatServices formatServices, INativeClipboardServices clipboard)
		{
			_services = services;
			_formatServices = formatServices;
			_clipboard = clipboard;
		}

		public bool CanCut
		{
			get { return !_services.SelectionServices.IsSelectionEmpty; }
		}

		public bool CanCopy
		{
			get { return !_services.SelectionServices.IsSelectionEmpty; }
		}

		/// <summary>
		/// Only checks that text is present; text that no reader or format can parse still makes
		/// Paste return an empty list.
		/// </summary>
		public bool CanPaste
		{
			get { return _clipboard.ContainsText; }
		}

		public bool CanDuplicate
		{
			get { return !_services.SelectionServices.IsSelectionEmpty; }
		}

		private CopyPasteEditor Editor
		{
			get { return _services.SceneEditorServices.CopyPasteEditor; }
		}

		public void Cut()
		{
			// Nothing inside a placed screen part's content is cut: that content is read-only
			// (ScreenPartInstanceContainer.CanRemoveElement).
			if (CanCut && !GetSelectedControls().Any(c => c.FirstAncestor<ScreenPartInstance>() != null))
			{
				// ToList forces any deferred result of Editor.Cut to be enumerated inside the
				// transaction; the clipboard is written only after the transaction returns.
				List<Control> controls = _services.ExecuteInsideTransaction(SR.TransactionCut, () => Editor.Cut(GetSelectedControls()).ToList());
				SaveToClipboard(controls);
			}
		}

		public void Copy()
		{
			if (CanCopy)
			{
				// Unlike Cut, Copy uses no transaction and does not exclude controls inside a
				// placed screen part.
				IEnumerable<Control> copyList = Editor.Copy(GetSelectedControls());
				SaveToClipboard(copyList);
			}
		}

		public IList<DataObject> Paste(string text)
		{
			bool comesFromSameDocument;
			IEnumerable<Control> controls = ReadFromText(text, out comesFromSameDocument);
			if (controls != null)
			{
				return Paste(controls, comesFromSameDocument);
			}
			// A null result means the text was empty or no reader or format could load it.
			return DataPool.Empty<Control>();
		}

		public IList<DataObject> Paste()
		{
			return Paste(_clipboard.GetText());
		}

		public IList<DataObject> Duplicate()
		{
			// Any selected control inside a placed screen part cancels the whole duplicate.
			if (GetSelectedControls().Any(c => c.FirstAncestor<ScreenPartInstance>() != null))
				return DataPool.Empty<Control>();
			List<DataObject> pastedObjects = _services.ExecuteInsideTransaction(SR.TransactionDuplicate, () =>
			{
				List<DataObject> pasted = Editor.Duplicate(GetSelectedControls()).Cast<DataObject>().ToList();
				_services.SelectionServices.SelectOnly(pasted);
				return pasted;
			});

			if (pastedObjects.Count > 0)
				NotifyItemsPasted(pastedObjects, true);

			return pastedObjects;
		}

		private void SaveToClipboard(IEnumerable<Control> copiedControls)
		{
			string text = SaveToText(copiedControls);
			_clipboard.SetText(text);
		}

		private string SaveToText(IEnumerable<Control> copiedControls)
		{
			DataCollection<Control> collection = new DataCollection<Control>(copiedControls);
			// The source is recorded only when the document has content; without it, a later paste
			// never counts as coming from the same document.
			if (_services.File.Content != null)
				((DataObject)collection).SetSource(_services.File.Content.FullName);
			return DataXmlWriter.SaveToString(collection, _WriterSettings);
		}

		private IEnumerable<Control> ReadFromText(string text, out bool comesFromSameDocument)
		{
			IEnumerable<Control> result = null;
			comesFromSameDocument = false;

			if (!string.IsNullOrEmpty(text))
			{
				try
				{
					DataCollection<Control> collection = DataXmlReader.LoadFromString<DataCollection<Control>>(text, _ReaderSettings);
					var source = collection.GetSource();
					// For example, controls copied and pasted within the same document give equal
					// full names and true; a missing source on either side gives false.
					comesFromSameDocument = source != null && _services.File.Content != null &&
					                        source == _services.File.Content.FullName;
					result = collection;
				}
				catch (Exception)
				{
					// Fallback for non-ModelsXml text: matching formats are tried in order, a
					// format that throws is skipped, and the first non-null collection wins,
					// keeping only its Control items.
					foreach (var f in _formatServices.GetMatching(text))
					{
						try
						{
							// The visual canvas size is passed so a format can fit the loaded
							// content to the space available.
							Dimensions availableSize = _services.SceneView.Content.VisualCanvasSize;
							DataCollection<DataObject> collection = f.LoadFromString(text, availableSize);
							if (collection != null)
							{
								result = collection.OfType<Control>();
								break;
							}
						}
						catch (Exception)
						{
						}
					}
				}
			}

			return result;
		}

		private IList<DataObject> Paste(IEnumerable<Control> controls, bool comesFromSameDocument)
		{
			// Nothing is pasted into a placed screen part's content, which is read-only.
			if (_services.ContainerEditServices.CurrentContainer.Control.FirstAncestor<ScreenPartInstance>() != null)
				return DataPool.Empty<Control>();
			// Items are pasted into the container currently being edited, and the pasted items
			// become the only selection.
			List<DataObject> pastedObjects = _services.ExecuteInsideTransaction(SR.TransactionPaste, () =>
			{
				List<DataObject> pasted = Editor.Paste(controls, _services.ContainerEditServices.CurrentContainer).Cast<DataObject>().ToList();

				_services.SelectionServices.SelectOnly(pasted);
				return pasted;
			});

			if (pastedObjects.Count > 0)
				NotifyItemsPasted(pastedObjects, comesFromSameDocument);

			return pastedObjects;
		}

		private IEnumerable<Control> GetSelectedControls()
		{
			return _services.SelectionServices.Selection.OfType<Control>();
		}

		private void NotifyItemsPasted(IList<DataObject> pastedObjects, bool comesFromSameDocument)
		{
			// The null check skips raising the event when nothing has subscribed.
			if (ItemsPasted != null)
				ItemsPasted(this, new ClipboardEventArgs(pastedObjects, comesFromSameDocument));
		}

		#region IClipboardServices

		public event EventHandler<ClipboardEventArgs> ItemsPasted;

		#endregion
	}
}
