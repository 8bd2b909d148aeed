using System;
using System.Collections.Generic;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Services
{
    /// <summary>The clipboard commands of a designer over its current selection.</summary>
    public interface IClipboardServices
    {
        bool CanCut { get; }

        bool CanCopy { get; }

        bool CanPaste { get; }

        bool CanDuplicate { get; }

        void Cut();

        void Copy();

        /// <summary>Pastes the given clipboard text; returns the objects inserted.</summary>
        IList<DataObject> Paste(string text);

        IList<DataObject> Paste();

        IList<DataObject> Duplicate();

        event EventHandler<ClipboardEventArgs> ItemsPasted;
    }
}
