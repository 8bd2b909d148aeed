/*
 * Exposes a Tree's ItemsIcon to a property editor as a Data value made of a catalog id and an
 * optional color. GetValue turns the icon into Data, returning an empty Data when there is no
 * icon. SetValue builds a new Icon from Data, or clears the icon when the catalog id is null or
 * empty. An empty Data has a null id, so writing back what GetValue returned for an icon-less tree
 * leaves that tree without an icon.
 */
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Model.Views.Controls;
using System;
using System.Windows.Media;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class TreeIconEditableProperty : EditablePropertyBase
    {
        #region Public Fields

        public const string TreeIconEditablePropertyName = "TreeIconEditableProperty";

        #endregion Public Fields

        #region Public Properties

        public override string Name
        {
            get { return "TreeIcon"; }
        }

        public override Type PropertyType
        {
            get { return typeof( Data ); }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Only Tree instances qualify. GetValue and SetValue cast straight to Tree, so any other
        /// object would make them throw InvalidCastException.
        /// </summary>
        public override bool IsDefinedFor( object obj )
        {
            return obj is Tree;
        }

        /// <summary>
        /// Values pass through unchanged, so whatever is handed in must already be a Data for
        /// SetValue's cast to succeed.
        /// </summary>
        public override object ConvertFrom( object value, MetadataService metadataService )
        {
            return value;
        }

        public override object GetValue( object obj )
        {
            var tree = ( Tree )obj;

            if ( null == tree.ItemsIcon )
            {
                return new Data( );
            }

            return new Data( tree.ItemsIcon.CatalogId, tree.ItemsIcon.Color );
        }

        public override void SetValue( object obj, object value )
        {
            var tree = ( Tree )obj;
            var data = ( Data )value;

            if ( string.IsNullOrEmpty( data.CatalogId ) )
            {
                tree.ItemsIcon = null;
            }
            else
            {
                tree.ItemsIcon = BuildIcon( data );
            }
        }

        #region Methods

        /// <summary>
        /// Creates a fresh Icon with an empty Path. The color is assigned only when Data carries
        /// one; otherwise the Icon's own default is kept.
        /// </summary>
        private static Icon BuildIcon( Data data )
        {
            var icon = new Icon( )
            {
                CatalogId = data.CatalogId,
                Path = string.Empty
            };

            if ( data.Color.HasValue )
            {
                icon.Color = data.Color.Value;
            }

            return icon;
        }

        #endregion Methods
        
        #endregion Public Methods

      

        #region Data

        #region Nested Types 

        public struct Data
        {
            #region Public Fields

            public readonly string CatalogId;
            public readonly Color? Color;

            #endregion Public Fields

            #region Public Methods

            public Data( string catalogId, Color? color )
            {
                this.CatalogId = catalogId;
                this.Color = color;
            }

            /// <summary>
            /// Colors match when both are absent, or when both are present and equal. Catalog ids
            /// match by string equality, so two null ids compare equal.
            /// </summary>
            public static bool operator ==( Data value1, Data value2 )
            {
                Color? c1 = value1.Color, c2 = value2.Color;
                bool areEqual = c1.HasValue == c2.HasValue && ( !c1.HasValue || c1.GetValueOrDefault( ) == c2.GetValueOrDefault( ) );

                return areEqual && value1.CatalogId == value2.CatalogId;
            }

            public static bool operator !=( Data value1, Data value2 )
            {
                return false == ( value1 == value2 );
            }

            public override bool Equals( object obj )
            {
                if ( null == obj )
                    return false;

                return obj is Data ? ( Data )obj == this : false;
            }

            /// <summary>
            /// Adds the hashes of the two parts, counting a null id or an absent color as 0, so
            /// values that are equal under == also hash alike.
            /// </summary>
            public override int GetHashCode( )
            {
                return ( null != this.CatalogId ? this.CatalogId.GetHashCode( ) : 0 ) + ( this.Color.HasValue ? this.Color.Value.GetHashCode( ) : 0 );
            }

            #endregion Public Methods
        
        }

        #endregion Nested Types 

        #endregion Data

    }
}
