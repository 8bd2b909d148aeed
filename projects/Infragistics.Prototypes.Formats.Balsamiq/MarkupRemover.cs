using System.Text.RegularExpressions;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// Removes markup from balsamyq markup text
    /// </summary>
    public class MarkupRemover
    {
        /// <summary>
        /// Removes all markups
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string RemoveAll(string input)
        {
            // The order matters: disabled and underline markers are removed first, and bold last,
            // so bold markers are still there as boundaries while the inner blocks are matched.
            return RemoveBold(RemoveColor(RemoveItalic(RemoveLink(RemoveUnderline(RemoveDisabled(input))))));
        }
    
        /// <summary>
        /// Removes the color markup from text
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string RemoveColor(string input)
        {
            // The opening pattern is greedy up to the last "}", so any text between the opening
            // tag and the last closing brace is removed with the tag.
            return RemoveBlock(@"{color.*\}", @"\{color\}", input);
        }

        /// <summary>
        /// Removes the italic mark up from text
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string RemoveItalic(string input)
        {
            // Escaped markers are put back as literal characters only after the block markers have
            // been stripped.
            return RemoveBlock(@"_", "_", input).Replace("\\_", "_");
        }

        /// <summary>
        /// Removes the underline mark up from text
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string RemoveUnderline(string input)
        {
            return RemoveBlock(@"\&", @"\&", input).Replace("\\&", "&");
        }

        /// <summary>
        /// Removes the link mark up from text
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string RemoveLink(string input)
        {
            // Only the brackets are removed; the link text and any target inside them stay.
            return RemoveBlock(@"\[", @"\]", input).Replace(@"\[", "[").Replace(@"\]", "]");
        }

        /// <summary>
        /// Removes the bold mark up from text.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string RemoveBold(string input)
        {
            return RemoveBlock(@"\*", @"\*", input).Replace("\\*", "*");
        }

        /// <summary>
        /// Removes the disabled mark up from text
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string RemoveDisabled(string input)
        {
            return RemoveBlock(@"\-", @"\-", input).Replace("\\-", "-");
        }

        /// <summary>
        /// Removes Markup at the beginning or the end of the text
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="postfix"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        private string RemoveBordersBlock(string prefix, string postfix, string input)
        {
            // Handles a block that starts the text. The greedy text group stops at the last
            // unescaped postfix, and whatever follows is processed again.
            var rx = new Regex("^(?<!\\\\)" + prefix + "(?<text>.*)(?<!\\\\)" + postfix + "(?<after>.*)", RegexOptions.Singleline);
            var match = rx.Match(input);
            if (!match.Success) return input;
            return match.Groups["text"].Value + RemoveBlock(prefix, postfix, match.Groups["after"].Value);
        }

        /// <summary>
        /// Removes markes if it is not at the beginning or the end of the text
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="postfix"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        private string RemoveMiddleBlock(string prefix, string postfix, string input)
        {
            // A marker in the middle counts only when it follows a space, a newline or another
            // marker character. The greedy before group takes the last such marker, and both sides
            // are processed recursively.
            var rx = new Regex("(?<before>.*[ \\n\\*\\-\\[\\&_]+)" 
                + prefix + "(?<text>.*)" + postfix
                + "(?<after>.*)", RegexOptions.Singleline);
            Match match = rx.Match(input);
            if (!match.Success) return input;
            return RemoveBlock(prefix, postfix, match.Groups["before"].Value) + match.Groups["text"].Value +
                   RemoveBlock(prefix, postfix, match.Groups["after"].Value);
        }

        /// <summary>
        /// Removes the provided markup from input
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="postfix"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        private string RemoveBlock(string prefix, string postfix, string input)
        {
            // Middle blocks are removed first, then a block at the start of the text; an input
            // with no match comes back unchanged.
            return RemoveBordersBlock(prefix, postfix, RemoveMiddleBlock(prefix, postfix, input));
        }
    }
}
