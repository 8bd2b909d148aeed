/*
 * Turns an expression string into a tree by recursive descent over a token list. Tokenize splits
 * the text into numbers, identifiers, strings, operators and punctuation and ends the list with an
 * End token. The Parse methods consume tokens through the shared _index, one method per precedence
 * level, from Or at the top down to primary terms. Each parse resets the per-call state, collects
 * every aggregate call it builds, and turns any FormatException into a ParseResult holding one
 * error. When the context asks for it, a bare field outside any aggregate is wrapped in
 * First(...).
 */
namespace Infragistics.Reports.Expressions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Infragistics.Reports.Engine;

    /// <summary>
    /// Parses report expressions: constants, dotted names (Fields.X, Parameters.X, Globals.X), function calls
    /// (aggregates take an optional last argument naming their scope), Not, And, Or, comparisons, &amp; and arithmetic.
    /// A leading '=' is skipped.
    /// </summary>
    [Export(typeof(IEngineService))]
    [ExportMetadata("ServiceType", typeof(IExpressionParser))]
    internal class ExpressionParser : IExpressionParser
    {
        /// <summary>
        /// These are matched exactly, and only one comparison is allowed per level, so a = b = c
        /// fails at the second =.
        /// </summary>
        private static readonly string[] Comparisons = { "=", "<>", "<", "<=", ">", ">=" };

        private readonly ParseContext _parseContext;
        /// <summary>
        /// The tokens, cursor, aggregate depth and collected aggregates are per-parse state that
        /// ParseExpression sets, so one instance should not parse two expressions at the same time.
        /// </summary>
        private List<Token> _tokens;
        private int _index;
        private int _aggregateDepth;
        private List<FunctionCallExpression> _aggregates;

        [ImportingConstructor]
        public ExpressionParser(IServiceModelManager serviceModel)
            : this(serviceModel.GetService<IEvaluationContext, IExpressionParser>())
        {
        }

        public ExpressionParser(IEvaluationContext evaluationContext)
        {
            // A context that already is a ParseContext is used directly; any other context is
            // wrapped in a new one.
            this._parseContext = evaluationContext as ParseContext ?? new ParseContext(evaluationContext);
        }

        public ParseContext ParseContext
        {
            get { return this._parseContext; }
        }

        public ParseResult ParseExpression(string expression)
        {
            return this.ParseExpression(expression, null);
        }

        public ParseResult ParseExpression(string expression, object owner)
        {
            this._aggregates = new List<FunctionCallExpression>();
            this._aggregateDepth = 0;
            try
            {
                // A null expression parses as empty text and fails with Unexpected end of
                // expression. The leading = is replaced by a space, not removed, so token
                // positions still match the trimmed text.
                var text = (expression ?? string.Empty).Trim();
                this._tokens = Tokenize(text.StartsWith("=", StringComparison.Ordinal) ? " " + text.Substring(1) : text);
                this._index = 0;
                var result = this.ParseOr();
                // All input must be consumed, so leftover tokens such as a stray ) or a second
                // value are reported at that token.
                if (this.Current.Kind != TokenKind.End)
                {
                    throw new FormatException(this.Unexpected());
                }

                return new ParseResult(result, this._aggregates, Enumerable.Empty<ParseError>());
            }
            catch (FormatException e)
            {
                // Errors raised by Tokenize carry their character position inside the message
                // itself.
                var position = this._tokens != null && this._index < this._tokens.Count ? this._tokens[this._index].Position : 0;
                return new ParseResult(null, Enumerable.Empty<FunctionCallExpression>(), new[] { new ParseError(e.Message, position) });
            }
        }

        private Token Current
        {
            get { return this._tokens[this._index]; }
        }

        /// <summary>
        /// Operator and identifier tokens match case-insensitively, so the words And, Or, Not and
        /// Mod may be written in any case, and a field with such a name is read as the keyword.
        /// </summary>
        private bool Accept(string text)
        {
            if ((this.Current.Kind == TokenKind.Operator || this.Current.Kind == TokenKind.Identifier) && string.Equals(this.Current.Text, text, StringComparison.OrdinalIgnoreCase))
            {
                this._index++;
                return true;
            }

            return false;
        }

        private void Expect(TokenKind kind)
        {
            if (this.Current.Kind != kind)
            {
                throw new FormatException(this.Unexpected());
            }

            this._index++;
        }

        private string Unexpected()
        {
            return this.Current.Kind == TokenKind.End ? "Unexpected end of expression" : "Unexpected '" + this.Current.Text + "' at " + this.Current.Position;
        }

        private Expression ParseOr()
        {
            var left = this.ParseAnd();
            // The loop builds left-associative chains: a Or b Or c becomes (a Or b) Or c.
            while (this.Accept("Or"))
            {
                left = new BinaryExpression { Operator = "Or", LeftOperand = left, RightOperand = this.ParseAnd(), ResultType = ReflectionType.GetBoolType() };
            }

            return left;
        }

        private Expression ParseAnd()
        {
            var left = this.ParseNot();
            while (this.Accept("And"))
            {
                // And gets its own node type, marked ShortCircuit, which the evaluator handles
                // before general binary nodes.
                left = new AndExpression { LeftOperand = left, RightOperand = this.ParseNot(), ShortCircuit = true, ResultType = ReflectionType.GetBoolType() };
            }

            return left;
        }

        private Expression ParseNot()
        {
            // Not binds looser than comparisons and may repeat, so Not a = b means Not (a = b),
            // and Not Not x is valid.
            return this.Accept("Not") ? new UnaryExpression { Operator = "Not", Operand = this.ParseNot(), ResultType = ReflectionType.GetBoolType() } : this.ParseComparison();
        }

        private Expression ParseComparison()
        {
            var left = this.ParseBinary(0);
            // The two-character operators <>, <= and >= arrive as single tokens, so exact text
            // matching is enough here.
            var op = Comparisons.FirstOrDefault(c => this.Current.Kind == TokenKind.Operator && this.Current.Text == c);
            if (op != null)
            {
                this._index++;
                left = new BinaryExpression { Operator = op, LeftOperand = left, RightOperand = this.ParseBinary(0), ResultType = ReflectionType.GetBoolType() };
            }

            return left;
        }

        // Levels: 0 = &, 1 = + -, 2 = * / Mod.
        private Expression ParseBinary(int level)
        {
            // Level 3 leaves the binary levels and moves on to unary minus and primary terms.
            if (level == 3)
            {
                return this.ParseUnary();
            }

            var operators = level == 0 ? new[] { "&" } : level == 1 ? new[] { "+", "-" } : new[] { "*", "/", "Mod" };
            var left = this.ParseBinary(level + 1);
            string op;
            // Each operator of the level is offered to Accept in order, and the loop keeps the
            // chain left-associative: 10 - 4 - 3 parses as (10 - 4) - 3. Because & is the lowest
            // level, a & b + c means a & (b + c). Arithmetic nodes get no ResultType.
            while ((op = operators.FirstOrDefault(this.Accept)) != null)
            {
                left = new BinaryExpression { Operator = op, LeftOperand = left, RightOperand = this.ParseBinary(level + 1) };
            }

            return left;
        }

        private Expression ParseUnary()
        {
            // Unary minus binds tighter than * and may repeat, so -2 * 3 is (-2) * 3.
            return this.Accept("-") ? new UnaryExpression { Operator = "-", Operand = this.ParseUnary() } : this.ParsePrimary();
        }

        private Expression ParsePrimary()
        {
            var token = this.Current;
            switch (token.Kind)
            {
                case TokenKind.Number:
                    this._index++;
                    // Every number literal becomes a double parsed in the invariant culture. A
                    // token such as 1.2.3 makes double.Parse throw a FormatException, which
                    // ParseExpression reports like any syntax error.
                    return new ConstantLiteral { Token = token, Value = double.Parse(token.Text, CultureInfo.InvariantCulture) };
                case TokenKind.String:
                    this._index++;
                    return new ConstantLiteral { Token = token, Value = token.Text };
                case TokenKind.OpenParenthesis:
                    this._index++;
                    // Parentheses restart at the lowest precedence and add no node of their own.
                    var inner = this.ParseOr();
                    this.Expect(TokenKind.CloseParenthesis);
                    return inner;
                case TokenKind.Identifier:
                    return this.ParseName();
            }

            throw new FormatException(this.Unexpected());
        }

        private Expression ParseName()
        {
            var first = this.Current;
            this._index++;
            // true, false and null are recognized in any case before any other use of the name, so
            // they never name a field or a function.
            switch (first.Text.ToLowerInvariant())
            {
                case "true": return new ConstantLiteral { Token = first, Value = true };
                case "false": return new ConstantLiteral { Token = first, Value = false };
                case "null": return new ConstantLiteral { Token = first, Value = null };
            }

            // A name followed directly by ( is a call. Otherwise dots join further identifiers
            // into one member access: Fields.Customer.Name has three parts.
            if (this.Current.Kind == TokenKind.OpenParenthesis)
            {
                return this.ParseCall(first);
            }

            var members = new List<IdentifierLiteral> { new IdentifierLiteral { Token = first, Value = first.Text } };
            while (this.Current.Kind == TokenKind.Dot)
            {
                this._index++;
                var name = this.Current;
                this.Expect(TokenKind.Identifier);
                members.Add(new IdentifierLiteral { Token = name, Value = name.Text });
            }

            Expression access = new MemberAccessExpression(members);
            // The Parameters and Globals check is case-sensitive. Only when no aggregate call is
            // open (_aggregateDepth is 0) is a field wrapped in First and recorded, so Sum(Amount)
            // keeps Amount as a plain member.
            var isField = members[0].Value != "Parameters" && members[0].Value != "Globals";
            if (isField && this._parseContext.ReplaceMembersWithAggregates && this._aggregateDepth == 0)
            {
                access = this.Aggregate(new FunctionCallExpression("First", new[] { access }, null));
            }

            return access;
        }

        private Expression ParseCall(Token name)
        {
            this._index++;
            // An empty probe call is built only to ask IsAggregate by name, so the depth can be
            // raised before the arguments are parsed.
            var probe = new FunctionCallExpression(name.Text, Enumerable.Empty<Expression>(), null);
            if (probe.IsAggregate)
            {
                this._aggregateDepth++;
            }

            var arguments = new List<Expression>();
            // An empty argument list, as in Now(), is allowed.
            if (this.Current.Kind != TokenKind.CloseParenthesis)
            {
                // In the loop condition, _index++ >= 0 is always true and only consumes the comma,
                // so parsing continues while commas follow.
                do
                {
                    arguments.Add(this.ParseOr());
                }
                while (this.Current.Kind == TokenKind.Comma && this._index++ >= 0);
            }

            this.Expect(TokenKind.CloseParenthesis);
            string scope = null;
            if (probe.IsAggregate)
            {
                this._aggregateDepth--;
                // When an aggregate has more than one argument and the last one is a string
                // literal, that literal becomes the scope and is removed: Sum(Amount, "Orders")
                // gets scope Orders and one argument. A lone string argument stays an argument.
                var last = arguments.LastOrDefault() as ConstantLiteral;
                if (arguments.Count > 1 && last != null && last.Value is string)
                {
                    scope = (string)last.Value;
                    arguments.RemoveAt(arguments.Count - 1);
                }
            }

            var call = new FunctionCallExpression(name.Text, arguments, scope);
            // The call is recorded after its arguments, so nested aggregates appear in _aggregates
            // before the aggregate that encloses them.
            return probe.IsAggregate ? this.Aggregate(call) : call;
        }

        private Expression Aggregate(FunctionCallExpression call)
        {
            this._aggregates.Add(call);
            return call;
        }

        /// <summary>
        /// Makes a single pass over the characters, and each token keeps its start position for
        /// error reports.
        /// </summary>
        private static List<Token> Tokenize(string text)
        {
            var tokens = new List<Token>();
            var i = 0;
            while (i < text.Length)
            {
                var c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (char.IsDigit(c))
                {
                    // A number is any run of digits and dots that starts with a digit, so 1.2.3 is
                    // taken whole and .5 starts with a Dot token.
                    var start = i;
                    while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.'))
                    {
                        i++;
                    }

                    tokens.Add(new Token(TokenKind.Number, text.Substring(start, i - start), start));
                }
                else if (char.IsLetter(c) || c == '_' || c == '[')
                {
                    var start = i;
                    string name;
                    // Square brackets allow names with spaces or symbols: [Order Date] becomes the
                    // identifier Order Date, positioned at the [. The name runs to the first ], so
                    // it cannot contain one.
                    if (c == '[')
                    {
                        var close = text.IndexOf(']', i);
                        if (close < 0)
                        {
                            throw new FormatException("Missing ']' after position " + i);
                        }

                        name = text.Substring(i + 1, close - i - 1);
                        i = close + 1;
                    }
                    else
                    {
                        // Plain identifiers start with a letter or underscore and continue over
                        // letters, digits and underscores.
                        while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_'))
                        {
                            i++;
                        }

                        name = text.Substring(start, i - start);
                    }

                    tokens.Add(new Token(TokenKind.Identifier, name, start));
                }
                else if (c == '"')
                {
                    var start = i++;
                    var value = new StringBuilder();
                    while (true)
                    {
                        if (i >= text.Length)
                        {
                            throw new FormatException("Missing closing quote after position " + start);
                        }

                        // A doubled quote inside a string stands for one quote character: "say
                        // ""hi""" yields say "hi".
                        if (text[i] == '"')
                        {
                            if (i + 1 < text.Length && text[i + 1] == '"')
                            {
                                value.Append('"');
                                i += 2;
                                continue;
                            }

                            i++;
                            break;
                        }

                        value.Append(text[i++]);
                    }

                    tokens.Add(new Token(TokenKind.String, value.ToString(), start));
                }
                else
                {
                    // Two-character operators are checked first so that <= is not split into < and
                    // =.
                    var two = i + 1 < text.Length ? text.Substring(i, 2) : null;
                    if (two == "<>" || two == "<=" || two == ">=")
                    {
                        tokens.Add(new Token(TokenKind.Operator, two, i));
                        i += 2;
                        continue;
                    }

                    TokenKind kind;
                    switch (c)
                    {
                        case '(': kind = TokenKind.OpenParenthesis; break;
                        case ')': kind = TokenKind.CloseParenthesis; break;
                        case ',': kind = TokenKind.Comma; break;
                        case '.': kind = TokenKind.Dot; break;
                        // Mod, And, Or and Not are words, so they arrive as identifiers, not as
                        // operators.
                        case '+': case '-': case '*': case '/': case '&': case '=': case '<': case '>': kind = TokenKind.Operator; break;
                        default: throw new FormatException("Unexpected character '" + c + "' at " + i);
                    }

                    tokens.Add(new Token(kind, c.ToString(), i++));
                }
            }

            // The End token sits at the text length and lets the parser read Current without
            // bounds checks.
            tokens.Add(new Token(TokenKind.End, string.Empty, text.Length));
            return tokens;
        }
    }
}
