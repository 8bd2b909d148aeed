using System.Collections.Generic;

namespace Infragistics.Documents.Reports.TTF {
/// <summary>
/// Êîëëåêöèÿ çàïèñåé êàòàëîãà ñ îïðåäåëåííîé ñåìàíòèêîé
/// </summary>
internal class DirectoryCollection : Dictionary<uint, Directory> {
	
	/// <summary> Default Constructor </summary>
    public DirectoryCollection()
        : base() { }
}
}
