/*
 * Small null-aware helpers that pull text, booleans and dates out of XML elements and attributes
 * for the serializers.
 */
using System;
using System.Xml.Linq;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
    static class SerializerUtils
    {
        public static string GetText(XElement element)
        {
            if (element == null)
                return null;

            return element.Value;
        }

        public static string GetText(XAttribute attribute)
        {
            if (attribute == null)
                return null;

            return attribute.Value;
        }

        public static bool GetBoolean(XElement element)
        {
            // GetText returns null for a missing element, so ToLower throws here; otherwise the
            // match ignores case, so "True" gives true and "yes" gives false.
            var boolAsText = GetText(element).ToLower();

            const string trueValue = "true";
            return boolAsText == trueValue;
        }

        public static DateTime GetDateTime(XElement element)
        {
            // A missing or empty element falls back to 1 January 2000; any other text goes to
            // DateTime.Parse with the current culture, which throws if the text cannot be read.
            if (element != null && !((string.IsNullOrEmpty(element.Value))))
            {
                return ParseDate(element.Value);
            }
            else
            {
                return GetDefaultDate();
            }
        }


        private static DateTime ParseDate(string dateString)
        {
            var pDateParse = dateString;
            var parseDate = DateTime.Parse(pDateParse);
            return parseDate;
        }

        private static DateTime GetDefaultDate()
        {
            var defDate = new DateTime(2000, 1, 1);
            return defDate;
        }
    }
}
