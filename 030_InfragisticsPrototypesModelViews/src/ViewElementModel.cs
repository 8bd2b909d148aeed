/*
 * Builds a short display label for view elements, falling back from the element's own name to a
 * trimmed form of its visible text, then to the metadata's control name, then to the data type's
 * name. The label is published as a calculated property. Its dependencies are chosen per data type
 * from that type's design metadata, so the label is recomputed whenever one of them changes.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Expressions;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// A supplementary model for ViewElements
    /// </summary>
    public static class ViewElementModel
    {
        /// <summary>
        /// Longest run of control text kept before an ellipsis is appended.
        /// </summary>
        private const int TextMaxCharacters = 20;

        /// <summary>
        /// Provides a calculated control label property for view elements
        /// </summary>
        public static readonly ICalculatedProperty<ViewElement, string> ControlLabel = CalculatedProperties.Create<ViewElement, string>(
                "ControlLabel",
                (DataProperty dataProperty, DataType dataType) =>
                {
                    var metadata = dataType.GetMetadata<DesignMetadata>(true);

                    // Listing the text property as a dependency makes the label refresh when the
                    // text is edited; types without one depend only on the name.
                    if (metadata != null && metadata.TextProperty != null)
                        return CalculatedProperties.Create(dataProperty, element => GetElementDescription(element, metadata), ViewElement.NameProperty, metadata.TextProperty);

                    return CalculatedProperties.Create(dataProperty, element => GetElementDescription(element, metadata), ViewElement.NameProperty);
                });

        /// <summary>
        /// Gets the label to use (may be null)
        /// </summary>
        public static string GetDefaultDescription(ViewElement element)
        {
            DesignMetadata metadata = element.GetDataType().GetMetadata<DesignMetadata>(true);
            return GetDefaultDescription(element, metadata);
        }

        private static string GetDefaultDescription(ViewElement element, DesignMetadata metadata)
        {
            DataType elementType = element.GetDataType();

            if (metadata != null)
            {
                if (metadata.TextProperty != null)
                {
                    var text = TrimControlText(metadata.TextPropertyValue(element));

                    // Text is used only if trimming left something and the element no longer shows
                    // its default text; otherwise the control name, then the type name, is used.
                    if (!string.IsNullOrEmpty(text) && !element.HasDefaultText)
                        return text;
                }

                if (!string.IsNullOrEmpty(metadata.ControlName))
                    return metadata.ControlName;

                return element.GetDataType().Name;
            }
            else
            {
                return elementType.Name;
            }
        }

        /// <summary>
        /// An explicit non-empty name always wins over any derived description.
        /// </summary>
        private static string GetElementDescription(ViewElement element, DesignMetadata metadata)
        {
            if (!string.IsNullOrEmpty(element.Name))
                return element.Name;

            return GetDefaultDescription(element, metadata);
        }

        private static string TrimControlText(string controlText)
        {
            // Text is capped at 20 characters, or fewer when the whole text is shorter.
            int maxChars = System.Math.Min(controlText.Length, TextMaxCharacters);

            // first check for the first newline
            int firstNewLine = controlText.IndexOf('\r');
            int firstNewLine2 = controlText.IndexOf('\n');
            int nl = firstNewLine;
            // nl is the earlier of the first '\r' or '\n', or -1 if neither occurs; for example,
            // "Save\r\nAll" gives nl = 4 and the result "Save...".
            if (firstNewLine == -1 || (firstNewLine2 != -1 && firstNewLine2 < firstNewLine))
                nl = firstNewLine2;

            // now, get the substring
            string returnVal = controlText.Substring(0, nl >= 0 ? System.Math.Min(nl, maxChars) : maxChars);

            // A cut holding only whitespace, such as text that begins with a newline, yields an
            // empty string so the caller falls back.
            if (returnVal.Replace("\r", string.Empty).Replace("\n", string.Empty).Trim() == string.Empty)
                return string.Empty;

            // The ellipsis marks any cut, by length or by newline; a 25-character single line
            // becomes its first 20 characters plus "...".
            if (returnVal.Length < controlText.Length)
                returnVal += "...";

            return returnVal;
        }
    }
}
