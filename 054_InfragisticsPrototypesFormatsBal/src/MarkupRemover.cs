using System;
using System.Text.RegularExpressions;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// Class responsible for removing balsamiq markup
    /// </summary>
    public class MarkupRemover
    {
        /// <summary>
        /// Removes all markup from passed string
        /// </summary>
        /// <param name="input">Input string</param>
        /// <returns>String without markup</returns>
        public string RemoveAll(string input)
        {
            // Passes run from the innermost call outward, disabled first and bold last. Each pass,
            // except colour, unescapes its own marker afterwards, so later passes see that
            // character unescaped. A null input makes Regex.Match throw.
            return RemoveBold(RemoveColor(RemoveItalic(RemoveLink(RemoveUnderline(RemoveDisabled(input))))));
        }

        /// <summary>
        /// Removes color markup
        /// </summary>
        /// <param name="input">Input string</param>
        /// <returns>String without color markup</returns>
        public string RemoveColor(string input)
        {
            // The opening tag is "{color" plus anything up to a closing brace. The closing tag is
            // "{color}".
            return RemoveBlock("{color.*\\}", "\\{color\\}", input);
        }

        /// <summary>
        /// Removes italic markup
        /// </summary>
        /// <param name="input">Input string</param>
        /// <returns>String without italic markup</returns>
        public string RemoveItalic(string input)
        {
            return RemoveBlock("_", "_", input).Replace("\\_", "_");
        }

        /// <summary>
        /// Removes underline markup
        /// </summary>
        /// <param name="input">Input string</param>
        /// <returns>String without underline markup</returns>
        public string RemoveUnderline(string input)
        {
            return RemoveBlock("\\&", "\\&", input).Replace("\\&", "&");
        }

        /// <summary>
        /// Removes link markup
        /// </summary>
        /// <param name="input">Input string</param>
        /// <returns>String without link markup</returns>
        public string RemoveLink(string input)
        {
            return RemoveBlock("\\[", "\\]", input).Replace("\\[", "[").Replace("\\]", "]");
        }

        /// <summary>
        /// Removes bold markup
        /// </summary>
        /// <param name="input">Input string</param>
        /// <returns>String without bold markup</returns>
        public string RemoveBold(string input)
        {
            return RemoveBlock("\\*", "\\*", input).Replace("\\*", "*");
        }

        /// <summary>
        /// Removes disabled markup
        /// </summary>
        /// <param name="input">Input string</param>
        /// <returns>String without disabled markup</returns>
        public string RemoveDisabled(string input)
        {
            return RemoveBlock("\\-", "\\-", input).Replace("\\-", "-");
        }

        /// <summary>
        /// Removes block in edges of string
        /// </summary>
        /// <param name="prefix">Block prefix</param>
        /// <param name="postfix">Block postfix</param>
        /// <param name="input">Input string without not escaped markup</param>
        /// <returns>String without block markup</returns>
        private string RemoveBordersBlock(string prefix, string postfix, string input)
        {
            // The prefix must start the string. Because the text group is greedy, the postfix
            // matched is the last one not escaped by a backslash. Singleline lets blocks span
            // newlines.
            Regex reg = new Regex("^(?<!\\\\)" + prefix + "(?<text>.*)(?<!\\\\)" + postfix + "(?<after>.*)", RegexOptions.Singleline);
            Match match = reg.Match(input);
            if (!match.Success)
            {
                return input;
            }

            // The text after the block is processed again, so later blocks are also removed.
            return match.Groups["text"].Value + RemoveBlock(prefix, postfix, match.Groups["after"].Value);
        }

        /// <summary>
        /// Removes middle markup
        /// </summary>
        /// <param name="prefix">Block prefix</param>
        /// <param name="postfix">Block postfix</param>
        /// <param name="input">Input string without not escaped markup</param>
        /// <returns>String without markup</returns>
        private string RemoveMiddleBlock(string prefix, string postfix, string input)
        {
            // An opening marker counts only after a space, a newline or another marker character.
            // For example, "x *b*" gives before "x ", text "b" and after "".
            Regex reg = new Regex("(?<before>.*[ \\n\\*\\-\\[\\&_]+)" + prefix + "(?<text>.*)" + postfix + "(?<after>.*)", RegexOptions.Singleline);
            Match match = reg.Match(input);
            if (!match.Success)
            {
                return input;
            }

            // Both sides are processed again, so every block in the string goes. Input with no
            // match is returned unchanged.
            return RemoveBlock(prefix, postfix, match.Groups["before"].Value) + match.Groups["text"].Value + RemoveBlock(prefix, postfix, match.Groups["after"].Value);
        }

        /// <summary>
        /// Removes markup
        /// </summary>
        /// <param name="prefix">Block prefix</param>
        /// <param name="postfix">Block postfix</param>
        /// <param name="input">Input string</param>
        /// <returns>String without markup</returns>
        private string RemoveBlock(string prefix, string postfix, string input)
        {
            // Inner blocks are removed first, then a block at the very start of the result.
            return RemoveBordersBlock(prefix, postfix, RemoveMiddleBlock(prefix, postfix, input));
        }
    }
}
