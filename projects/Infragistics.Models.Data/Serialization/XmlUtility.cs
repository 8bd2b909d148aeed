/*
 * Escapes strings for XML element text or attribute values into a caller's StringBuilder, and
 * undoes brace doubling. Each entry point picks an EncodeFormat and calls XmlEncode, which asks
 * IndexOfXmlEncodingChar for the first character needing escape, copies everything before it
 * verbatim, then walks the rest, flushing runs of plain characters through AppendBlockAndSkipChar
 * before each replacement. Element text escapes only &, < and >; attributes also escape quote,
 * tab, CR and LF; the no-braces form also doubles { and }.
 */
using System.Text;

namespace Infragistics.Models.Data.Serialization
{
    /// <exclude/>
    internal static class XmlUtility
    {
        internal static void XmlEncodeAttribute(string value, StringBuilder builder)
        {
            XmlEncode(value, EncodeFormat.Attribute, builder);
        }

        /// <summary>
        /// Like the attribute form, but each brace is written twice, e.g. "{a}" becomes "{{a}}",
        /// which RemoveDoubleBraces turns back into "{a}".
        /// </summary>
        internal static void XmlEncodeAttributeNoBraces(string value, StringBuilder builder)
        {
            XmlEncode(value, EncodeFormat.AttributeNoBraces, builder);
        }

        /// <summary>
        /// Quotes, tabs, line breaks and braces pass through unchanged here.
        /// </summary>
        internal static void XmlEncodeElement(string value, StringBuilder builder)
        {
            XmlEncode(value, EncodeFormat.Element, builder);
        }

        /// <summary>
        /// Returns the same instance when no adjacent "{{" or "}}" pair exists, including for an
        /// empty string; otherwise every pair is collapsed at once, e.g. "x{{y}}" becomes "x{y}"
        /// and "{{{" becomes "{{".
        /// </summary>
        internal static string RemoveDoubleBraces(string value)
        {
            for (int i = 0; i < value.Length - 1; i++)
            {
                char c = value[i];
                if (c == '{' && value[i+1] == '{'
                    || 
                    c == '}' && value[i+1] == '}')
                {
                    return value.Replace("{{", "{").Replace("}}", "}");
                }
            }
            return value;
        }

        private static void XmlEncode(string value, EncodeFormat format, StringBuilder builder)
        {
            DataContract.NotNull(value, "value");
            DataContract.NotNull(builder, "builder");

            // Fast path: with nothing to escape, the whole value is appended in one call.
            int pos = IndexOfXmlEncodingChar(value, 0, format);
            if (pos == -1)
            {
                builder.Append(value);
                return;
            }


            // pos marks the start of the pending unescaped run; the loop starts at the first
            // character that needs escaping.
            builder.Append(value, 0, pos);

            // Characters the format does not escape fall through the switch and stay in the
            // pending run for a later bulk copy. Tracing "a<b" as Element into an empty builder:
            // "a" is copied, '<' flushes an empty run, pos becomes 2 and "&lt;" is appended, then
            // "b" is copied after the loop.
            for (int i = pos; i < value.Length; i++)
            {
                char c = value[i];
                switch (c)
                {
                    case '\r':
                        if (format == EncodeFormat.Attribute || format == EncodeFormat.AttributeNoBraces)
                        {
                            AppendBlockAndSkipChar(value, builder, i, ref pos);
                            // For "\r\n" the carriage return is written as &#xD; and the following
                            // '\n' gets its own &#xA;, keeping both. A lone '\r' is written as
                            // &#xA;, so it reads back as a newline.
                            if (i != value.Length - 1 && value[i + 1] == '\n')
                                builder.Append("&#xD;");
                            else
                                builder.Append("&#xA;");
                        }
                        break;
                    case '\n':
                        if (format == EncodeFormat.Attribute || format == EncodeFormat.AttributeNoBraces)
                        {
                            AppendBlockAndSkipChar(value, builder, i, ref pos);
                            builder.Append("&#xA;");
                        }
                        break;
                    case '\t':
                        if (format == EncodeFormat.Attribute || format == EncodeFormat.AttributeNoBraces)
                        {
                            AppendBlockAndSkipChar(value, builder, i, ref pos);
                            builder.Append("&#x9;");
                        }
                        break;
                    case '&':
                        AppendBlockAndSkipChar(value, builder, i, ref pos);
                        builder.Append("&amp;");
                        break;
                    case '<':
                        AppendBlockAndSkipChar(value, builder, i, ref pos);
                        builder.Append("&lt;");
                        break;
                    case '>':
                        AppendBlockAndSkipChar(value, builder, i, ref pos);
                        builder.Append("&gt;");
                        break;
                    case '"':
                        if (format == EncodeFormat.Attribute || format == EncodeFormat.AttributeNoBraces)
                        {
                            AppendBlockAndSkipChar(value, builder, i, ref pos);
                            builder.Append("&quot;");
                        }
                        break;
                    // Braces are doubled only for AttributeNoBraces; other formats keep them in
                    // the plain run.
                    case '{':
                        if (format == EncodeFormat.AttributeNoBraces)
                        {
                            AppendBlockAndSkipChar(value, builder, i, ref pos);
                            builder.Append("{{");
                        }
                        break;
                    case '}':
                        if (format == EncodeFormat.AttributeNoBraces)
                        {
                            AppendBlockAndSkipChar(value, builder, i, ref pos);
                            builder.Append("}}");
                        }
                        break;
                }
            }
            // Copies the plain characters left after the last escaped one.
            if (pos < builder.Length)
                builder.Append(value, pos, value.Length-pos);
        }

        /// <summary>
        /// Appends value[start..k) and moves start past k, dropping the character at k from the run
        /// so the caller can append its replacement.
        /// </summary>
        private static void AppendBlockAndSkipChar(string value, StringBuilder builder, int k, ref int start)
        {
            builder.Append(value, start, k - start);
            start = k + 1;
        }

        private enum EncodeFormat
        {
            Attribute,
            AttributeNoBraces,
            Element
        }
        
        /// <summary>
        /// Must flag the same characters XmlEncode escapes for each format, since anything before
        /// the first hit is copied raw. Returns -1 when none is found, including for an empty
        /// string.
        /// </summary>
        private static int IndexOfXmlEncodingChar(string s, int startPos, EncodeFormat format)
        {
            for (int i = startPos; i < s.Length; i++)
                switch (s[i])
                {
                    case '\t':
                    case '\n':
                    case '\r':
                    case '"':
                        if (format == EncodeFormat.Attribute || format == EncodeFormat.AttributeNoBraces)
                            return i;
                        break;
                    case '&':
                    case '<':
                    case '>':
                        return i;
                    case '{':
                    case '}':
                        if (format == EncodeFormat.AttributeNoBraces)
                            return i;
                        break;
                    case '=':
                    case '|':
                        break;

                }
            return -1;
        }
    }
}
