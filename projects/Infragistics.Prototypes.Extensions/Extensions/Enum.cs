/*
 * Provides an enum value to XAML from a key that names the enum type and member. The key is split
 * at its last dot, and the type part is resolved through the XAML type resolver before the member
 * name is parsed.
 */
using System;
using System.Windows.Markup;

namespace Infragistics.Prototypes.Extensions
{
    public class Enum :
        MarkupExtension
    {
        private string _key;

        /// <summary>
        /// Gets to the the key that is a fully-qualified path to the target enumeration.
        /// </summary>
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (_key == null)
                throw new InvalidOperationException(EX.InvalidTypeMarkupSyntaxMustProvideTypeName);

            var schemaContext = serviceProvider.GetService(
                typeof(IXamlTypeResolver)) as IXamlTypeResolver;

            // Without a resolver service, no value is produced.
            if (schemaContext == null)
                return null;

            // For example, "Ns.Color.Red" gives the type name "Ns.Color" and the value name "Red".
            int dotIndex = _key.LastIndexOf('.');
            string typeName = _key.Substring(0, dotIndex);
            string valueName = _key.Substring(dotIndex + 1);

            var resolvedType = schemaContext.Resolve(typeName);
            if (resolvedType == null)
                throw new InvalidOperationException(EX.UnresolvableType(_key));

            // The parse is case-sensitive, so "red" does not match Red.
            return System.Enum.Parse(resolvedType, valueName, false);
        }
    }
}
