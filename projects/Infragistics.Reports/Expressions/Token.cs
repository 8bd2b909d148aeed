namespace Infragistics.Reports.Expressions
{
    /// <summary>
    /// The kinds of the tokens of the expression language.
    /// </summary>
    internal enum TokenKind
    {
        Identifier,
        Number,
        String,
        Operator,
        OpenParenthesis,
        CloseParenthesis,
        Comma,
        Dot,
        End
    }

    /// <summary>
    /// A token of an expression's text, with its place in the text.
    /// </summary>
    internal sealed class Token
    {
        public Token(TokenKind kind, string text, int position)
        {
            this.Kind = kind;
            this.Text = text;
            this.Position = position;
        }

        public TokenKind Kind { get; private set; }

        public string Text { get; private set; }

        public int Position { get; private set; }

        public override string ToString()
        {
            return this.Text;
        }
    }
}
