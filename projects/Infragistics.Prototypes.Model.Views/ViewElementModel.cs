using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Expressions;
using Infragistics.Prototypes.Model.Views.Operations;
using System;

namespace Infragistics.Prototypes.Model.Views
{
    /// <summary>
    /// Model for <see cref="ViewElement"/> instances.
    /// </summary>
    public static class ViewElementModel
    {
        #region Calculated Properties

        #region ControlLabel

        /// <summary>
        /// Control label calculator.
        /// </summary>
        public static readonly ICalculatedProperty<ViewElement, string> ControlLabel =
           CalculatedProperties.Create<ViewElement, string>( "ControlLabel",
           ( dataProperty, dataType ) =>
           {
               // The label is recalculated when Name changes. For types whose metadata names a
               // text property, it is also recalculated when that text changes, since the text can
               // feed the label.
               var metadata = dataType.GetMetadata<Model.Design.DesignMetadata>( true );
               if ( metadata != null && metadata.TextProperty != null )
               {
                   return CalculatedProperties.Create<ViewElement, string>( dataProperty, element => GetElementDescription( element, metadata ), ViewElement.NameProperty, metadata.TextProperty );
               }

               return CalculatedProperties.Create<ViewElement, string>( dataProperty, element => GetElementDescription( element, metadata ), ViewElement.NameProperty );
           } );

        #endregion // ControlLabel

        #endregion // Calculated Properties

        #region Methods


        #region GetTypeDisplayName

        /// <summary>
        /// Returns the type display name. Used by the string representation functions of the view objects.
        /// </summary>
        /// <param name="element">Element to return type display name for.</param>
        /// <returns>A string which is the type display name.</returns>
        public static string GetTypeDisplayName( ViewElement element )
        {
            // Unlike the description, this ignores ControlNameFunc. It uses ControlName if that is
            // set, and otherwise the data type name.
            var dataType = element.GetDataType();
            var metadata = element.GetDataType().GetMetadata<Model.Design.DesignMetadata>( true );

            return metadata != null && !string.IsNullOrEmpty(metadata.ControlName)
                ? metadata.ControlName
                : dataType.Name;
        }

        #endregion // GetTypeDisplayName

        #region GetDefaultDescription

        /// <summary>
        /// Returns a default description for the element.
        /// </summary>
        /// <param name="element">Element to return default description for.</param>
        /// <returns>A string which is the element's default description.</returns>
        public static string GetDefaultDescription( ViewElement element )
        {
            var metadata = element.GetDataType().GetMetadata<Model.Design.DesignMetadata>( true );

            return GetDefaultDescription( element, metadata );
        }

        #region Private Methods

        /// <summary>
        /// Order of precedence: the trimmed control text unless it is empty or still the default
        /// text, then ControlNameFunc, then ControlName, then the data type name. Without metadata
        /// the type name is used.
        /// </summary>
        private static string GetDefaultDescription( ViewElement element, Infragistics.Prototypes.Model.Design.DesignMetadata metadata )
        {
            var dataType = element.GetDataType();
            if ( metadata != null )
            {
                if ( metadata.TextProperty != null )
                {
                    var elementText = TrimControlText( metadata.TextPropertyValue( element ) );
                    if ( !string.IsNullOrEmpty( elementText ) &&
                         !element.HasDefaultText )
                    {
                        return elementText;
                    }
                }

                //check element type name
                if ( metadata.ControlNameFunc != null )
                {
                    return metadata.ControlNameFunc( element );
                }

                if ( !string.IsNullOrEmpty( metadata.ControlName ) )
                {
                    return metadata.ControlName;
                }

                //fallback
                return element.GetDataType().Name;
            }

            return dataType.Name;
        }

        private static string GetElementDescription( ViewElement element, Infragistics.Prototypes.Model.Design.DesignMetadata metadata )
        {
            // A non-empty Name always takes precedence over any text or type name.
            if ( !string.IsNullOrEmpty( element.Name ) )
            {
                return element.Name;
            }
            return GetDefaultDescription( element, metadata );
        }

        /// <summary>
        /// Removes all but the first lines of text of a multiline control text.
        /// </summary>
        /// <param name="controlText"> The original control text.</param>
        /// <returns>Returns the first line of the text of control</returns>
        private static string TrimControlText( string controlText )
        {
            // The text is cut at whichever of CR or LF comes first. Example: "Save\r\nNow" gives
            // index 4 from '\r', so the result is "Save...".
            int firstNewLineIndex = controlText.IndexOf( '\r' );
            int secondNewLineIndex = controlText.IndexOf( '\n' );

            int newLineIndex = firstNewLineIndex;
            if ( firstNewLineIndex == -1 || ( secondNewLineIndex != -1 && secondNewLineIndex < firstNewLineIndex ) )
            {
                newLineIndex = secondNewLineIndex;
            }

            string result = newLineIndex > 0 ? controlText.Substring( 0, newLineIndex ) : controlText;

            //Handle the case in which only spaces between the new lines
            if ( result.Replace( "\r", string.Empty ).Replace( "\n", string.Empty ).Trim() == string.Empty )
            {
                // Blank text gives an empty string, so GetDefaultDescription falls back to a
                // type-based name.
                return string.Empty;
            }

            //Add ellipsis
            if ( result.Length < controlText.Length )
            {
                // Only text that was actually cut gets the ellipsis.
                result += "...";
            }
            
            return result;
        }

        #endregion // Private Methods

        #endregion // GetDefaultDescription

        #endregion // Methods
    }
}
