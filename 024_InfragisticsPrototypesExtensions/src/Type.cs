/*
 * Markup extension that turns the type name in Key into a System.Type through the parser's
 * IXamlTypeResolver service. A null Key, or a name the resolver returns null for, throws
 * InvalidOperationException.
 */
using System;
using System.Windows;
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

            IXamlTypeResolver xamlTypeResolver = serviceProvider.GetService(typeof(IXamlTypeResolver)) as IXamlTypeResolver;

            // With no resolver service offered it returns null instead of throwing.
            if (xamlTypeResolver == null)
                return null;

            System.Type type = xamlTypeResolver.Resolve(_key);

            if (type == null)
                throw new InvalidOperationException(EX.UnresolvableType(_key));

            return type;
        }
    }
}
