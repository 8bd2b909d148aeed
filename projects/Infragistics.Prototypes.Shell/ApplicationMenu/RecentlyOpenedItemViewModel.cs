/*
 * View model for one recent entry. It derives a display name and a File from its DocRef and
 * reports the open time in local time.
 */
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Extensions;
using Infragistics.Models.Data;
using System;
using System.IO;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
	public class RecentlyOpenedItemViewModel : ViewModelBase
	{
		private DocRef _reference;
		private File _file;
		private DateTime _lastOpened;
		private bool _isLoose;


		// Properties
		public string Name { get; private set; }
		public DateTime LastOpened
		{
			// The stored value is returned through ToLocalTime, so a UTC value that is set reads
			// back as local time.
			get { return _lastOpened.ToLocalTime(); }
			set { _lastOpened = value; }
		}	
		public DocRef Reference
		{
			get { return _reference; }
			set 
			{ 
				_reference = value;
				// Needs a non-null value with a FullName. For designs/home.xyz, Name becomes home,
				// and File is built from directory designs, name home and extension .xyz.
				this.Name = Path.GetFileNameWithoutExtension(_reference.FullName);

				_file = File.Create(Path.GetDirectoryName(Reference.FullName), Path.GetFileNameWithoutExtension(Reference.FullName), Path.GetExtension(Reference.FullName));
				base.RaisePropertyChanged("Reference");
			}
		}
		public File File { get { return _file; } }
		public bool IsLoose
		{
			get { return _isLoose; }
			set
			{
				_isLoose = value;
				base.RaisePropertyChanged("IsLoose");
			}
		}
	}
}
