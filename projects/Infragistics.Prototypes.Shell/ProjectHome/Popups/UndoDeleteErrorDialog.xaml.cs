namespace Infragistics.Prototypes.Shell.ProjectHome.Popups
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Infragistics.Prototypes.Controls;
    using System.ComponentModel;
    using System.IO;

    public partial class UndoDeleteErrorDialog
    {
        /// <summary>
        /// Only one instance is open at a time. OnClosing clears this, and Show ignores calls while
        /// it is set.
        /// </summary>
        private static UndoDeleteErrorDialog _CurrentMessage;

        private readonly ObservableCollection<FileViewModel> _items;

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoDeleteErrorDialog"/> class.
        /// </summary>
        /// <param name="items">The items.</param>
        public UndoDeleteErrorDialog(List<string> items)
        {
            this.InitializeComponent();

            this._items = new ObservableCollection<FileViewModel>();

            // This sorts the caller's list in place, so the caller sees the new order too. The
            // list must not be null.
            items.Sort(StringComparer.InvariantCulture);

            items.ForEach(fullName => this._items.Add(new FileViewModel(fullName)));

            Items.ItemsSource = _items;

            this.OkButton.Click += (sender, args) => this.Close();
        }

        /// <summary>
        /// Shows the specified items.
        /// </summary>
        /// <param name="items">The items.</param>
        public static void Show(List<string> items)
        {
            if (_CurrentMessage != null)
            {
                return;
            }

            _CurrentMessage = new UndoDeleteErrorDialog(items);

            _CurrentMessage.Show();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Controls.ChildWindow.Closing" /> event.
        /// </summary>
        /// <param name="e">A <see cref="System.ComponentModel.CancelEventArgs" /> that contains the event data.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Clearing here lets the next Show open a fresh dialog.
            _CurrentMessage = null;
        }

        /// <summary>
        /// Represents the file view in the panel
        /// </summary>
        private class FileViewModel
        {
            private readonly string _name;
            private readonly string _path;

            /// <summary>
            /// Initializes a new instance of the <see cref="FileViewModel"/> class.
            /// </summary>
            /// <param name="fullName">The full name.</param>
            public FileViewModel(string fullName)
            {
                // Splits a full name into its parts, for example "C:\a\b.txt" gives Name "b.txt"
                // and Path "C:\a".
                this._name = System.IO.Path.GetFileName(fullName);
                this._path = System.IO.Path.GetDirectoryName(fullName);
            }

            /// <summary>
            /// Gets the name.
            /// </summary>
            /// <value>The name.</value>
            public string Name
            {
                get
                {
                    return this._name;
                }
            }

            /// <summary>
            /// Gets the path.
            /// </summary>
            /// <value>The path.</value>
            public string Path
            {
                get
                {
                    return this._path;
                }
            }
        }
    }
}
