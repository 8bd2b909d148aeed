using System;
using System.IO;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public class RecentlyOpenedItemViewModel : ViewModelBase
    {
        private DocRef _reference;
		private File _file;
		private DateTime _lastOpened;
		private bool _isLoose;

		public string Name { get; private set; }

		public DateTime LastOpened
		{
			get
			{
				// The value is stored as given and converted to local time on every read, so
				// callers compare it against ToLocalTime() of the source value.
				return _lastOpened.ToLocalTime();
			}
			set
			{
				_lastOpened = value;
			}
		}

		public DocRef Reference
		{
			get
			{
				return _reference;
			}
			set
			{
				_reference = value;
				// For a FullName of C:\Work\Site.proj, Name becomes "Site", and File.Create
				// receives "C:\Work", "Site" and ".proj".
				Name = Path.GetFileNameWithoutExtension(_reference.FullName);
				_file = File.Create(Path.GetDirectoryName(Reference.FullName), Path.GetFileNameWithoutExtension(Reference.FullName), Path.GetExtension(Reference.FullName));
				RaisePropertyChanged("Reference");
			}			
		}

		public File File
		{
			get
			{
				return _file;
			}
		}

		public bool IsLoose
		{
			get
			{
				return _isLoose;
			}
			set
			{
				_isLoose = value;
				RaisePropertyChanged("IsLoose");
			}
		}
	}
}
