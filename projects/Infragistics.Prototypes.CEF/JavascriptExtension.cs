/*
 * Builds JavaScript extension source text. Declare calls add function stubs, and ToString wraps
 * them in a scope that first creates a global object named by the handler name when it is falsy.
 */
using System.Text;

namespace Infragistics.Prototypes.CEF
{
    public class JavascriptExtension
    {
        private readonly string _handlerName;
        private StringBuilder _declarations;

        public JavascriptExtension(string handlerName)
        {
            _handlerName = handlerName;
            _declarations = new StringBuilder();
        }

        public JavascriptExtension Declare(string functionName, params string[] parameters)
        {
            // Declare("save", "a", "b") adds app.save = function(a,b), which declares native
            // function save(a,b) and returns its result. Returning this lets calls chain.
            _declarations.Append(string.Format("app.{0} = function({1}) {{ native function {0}({1}); return {0}({1}); }};", functionName, string.Join(",", parameters)));
            return this;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(string.Format("var {0};if (!{0}) {0} = {{}};(function() {{", _handlerName));
            sb.Append(_declarations);
            sb.Append("})();");
            return sb.ToString();
        }
    }
}
