using System.Collections.Generic;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Services
{
    /// <summary>Takes part in copy and paste: told when a copy starts, of each object copied, and of the objects pasted.</summary>
    public interface ICopyProcessor
    {
        void OnCopyStarted(bool isCut);

        void OnCopied(DataObject original, DataProperty property, DataObject copy);

        void OnObjectsPasted(IList<DataObject> pastedObjects, bool comesFromSameDocument, bool alreadyPastedTheseObjects);
    }
}
