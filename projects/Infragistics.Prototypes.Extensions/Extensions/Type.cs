/*
 * Markup extension that turns a XAML type name in Key, such as a prefixed "local:Widget", into a
 * System.Type through the parser's IXamlTypeResolver. A missing Key or an unresolvable name
 * throws, and without a resolver service the result is null.
 */
using System;
using System.Windows.Markup;

namespace Infragistics.Prototypes.Extensions
{
    public class Type : MarkupExtension
    {
        private string _key;

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (_key == null)
                throw new InvalidOperationException(EX.InvalidTypeMarkupSyntaxMustProvideTypeName);

            var xamlTypeResolver = serviceProvider.GetService(typeof(IXamlTypeResolver)) as IXamlTypeResolver;
            if (xamlTypeResolver == null)
                return null;

            var result = xamlTypeResolver.Resolve(_key);
            if (result == null)
                throw new InvalidOperationException(EX.UnresolvableType(_key));

            return result;
        }
    }
}
