// Stands in for Silverlight's System.Windows.Controls.OpenFileDialog and SaveFileDialog (the sandboxed file pickers), on WPF's Win32 dialogs.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Windows.Controls
{
    public sealed class OpenFileDialog
    {
        private string[] _fileNames = new string[0];

        public string Filter { get; set; }

        public int FilterIndex { get; set; } = 1;

        public bool Multiselect { get; set; }

        public string InitialDirectory { get; set; }

        public FileInfo File
        {
            get { return _fileNames.Length == 0 ? null : new FileInfo(_fileNames[0]); }
        }

        public IEnumerable<FileInfo> Files
        {
            get { return _fileNames.Select(f => new FileInfo(f)).ToList(); }
        }

        /// <summary>
        /// Silverlight throws a SecurityException when ShowDialog is not called from a
        /// user-initiated event handler. In this stub, both dialogs open from any code with no such
        /// check.
        /// </summary>
        public bool? ShowDialog()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = Filter ?? string.Empty, FilterIndex = FilterIndex, Multiselect = Multiselect, InitialDirectory = InitialDirectory };
            var result = dialog.ShowDialog();
            _fileNames = result == true ? dialog.FileNames : new string[0];
            return result;
        }
    }

    public sealed class SaveFileDialog
    {
        private string _fileName;

        public string Filter { get; set; }

        public int FilterIndex { get; set; } = 1;

        public string DefaultExt { get; set; }

        public string DefaultFileName { get; set; }

        public string SafeFileName
        {
            get { return _fileName == null ? null : Path.GetFileName(_fileName); }
        }

        public bool? ShowDialog()
        {
            var dialog = new Microsoft.Win32.SaveFileDialog { Filter = Filter ?? string.Empty, FilterIndex = FilterIndex, DefaultExt = DefaultExt ?? string.Empty, FileName = DefaultFileName ?? string.Empty };
            var result = dialog.ShowDialog();
            _fileName = result == true ? dialog.FileName : null;
            return result;
        }

        /// <summary>The chosen file, created or emptied, for writing.</summary>
        public Stream OpenFile()
        {
            if (_fileName == null) throw new InvalidOperationException("No file was chosen.");
            return new FileStream(_fileName, FileMode.Create, FileAccess.ReadWrite);
        }
    }
}
