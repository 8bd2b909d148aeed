/*
 * Describes a menu entry that runs its handlers when invoked. The constructors chain down to one
 * that sets name, display name, optional data and an optional Execute handler. The property
 * setters raise change notifications only when a value actually changes. ExecuteAction raises
 * Execute for its subscribers; ContextMenuService, for example, subscribes so that running any
 * action closes its popup.
 */
using System;
using System.ComponentModel;
using Infragistics.Models.Data;

namespace Infragistics.Designers.Features
{
    public class MenuAction : MenuItem
    {
        public event EventHandler<MenuActionEventArgs> Execute;

        /// <summary>
        /// With only a name, the name doubles as the display name, and data and handler stay null.
        /// </summary>
        public MenuAction(string name)
            : this(name, name)
        {
        }

        public MenuAction(string name, string displayName)
            : this(name, displayName, null)
        {
        }

        public MenuAction(string name, string displayName, object data)
            : this(name, displayName, data, null)
        {
        }

        public MenuAction(string name, string displayName, object data, EventHandler<MenuActionEventArgs> execute)
        {
            Name = name;
            DisplayName = displayName;
            // Going through the setters from the default false raises change notifications for
            // Enabled and Visible during construction.
            Enabled = true;
            Visible = true;
            // Data is written to the field directly, so no Data change notification is raised
            // here.
            _data = data;

            if (execute != null)
            {
                Execute += execute;
            }
        }

        public void ExecuteAction(object parameter)
        {
            // With no subscribers this does nothing, and it runs the same way whatever Enabled and
            // Visible are.
            if (Execute != null)
            {
                Execute(this, new MenuActionEventArgs(parameter));
            }
        }

        public DataObject SelectedItem { get; set; }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    OnPropertyChanged("Enabled");
                }
            }
        }

        private bool _enabled;

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnPropertyChanged("Visible");
                }
            }
        }

        private bool _visible;

        public Uri Icon
        {
            get { return _icon; }
            set
            {
                // Uri overloads != to compare by value, so assigning an equal but distinct Uri
                // raises no notification.
                if (_icon != value)
                {
                    _icon = value;
                    OnPropertyChanged("Icon");
                }
            }
        }

        private Uri _icon;

        public object Data
        {
            get { return _data; }
            set
            {
                // Object values are compared by reference, so an equal but distinct object still
                // counts as a change.
                if (_data != value)
                {
                    _data = value;
                    OnPropertyChanged("Data");
                }
            }
        }

        private object _data;

        /// <summary>
        /// Unlike the properties above, Checkable and Checked raise no change notification.
        /// </summary>
        public bool Checkable { get; set; }

        public bool Checked { get; set; }
    }
}
