using System;
using System.ComponentModel;

namespace Infragistics.Designers.Features
{
    /// <summary>
    /// Represents an abstract menu item.
    /// </summary>
    public abstract class MenuItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Fields start at their defaults: null names, Index zero, not highlighted. Each setter
        /// raises PropertyChanged only when the value actually changes.
        /// </summary>
        private string _displayName;
        private string _name;
        private int _index;
        private bool _highlighted;

        /// <summary>
        /// When a value has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Gets or sets the display name of an item.
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                // Strings compare by value and ordinally, so assigning an equal string raises no
                // notice. Null and empty count as different values.
                if ( _displayName != value )
                {
                    _displayName = value;
                    // The notice names the property by a literal string, so renaming a property
                    // means changing this string to match.
                    this.OnPropertyChanged( "DisplayName" );
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of an item.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if ( _name != value )
                {
                    _name = value;
                    this.OnPropertyChanged( "Name" );
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of an item. By default it is zero.
        /// </summary>
        public int Index
        {
            get { return _index; }
            set
            {
                if ( _index != value )
                {
                    _index = value;
                    this.OnPropertyChanged( "Index" );
                }
            }
        }

        /// <summary>
        /// Gets or sets whether an item is highlighted.
        /// </summary>
        public bool Highlighted
        {
            get { return _highlighted; }
            set
            {
                if ( _highlighted != value )
                {
                    _highlighted = value;
                    this.OnPropertyChanged( "Highlighted" );
                }
            }
        }

        /// <summary>
        /// Called to notify listeners that the property has changed.
        /// </summary>
        /// <param name="name">The name of the property that has changed.</param>
        protected void OnPropertyChanged(string name)
        {
            if ( this.PropertyChanged != null )
            {
                this.PropertyChanged( this, new PropertyChangedEventArgs( name ) );
            }
        }
    }
}
