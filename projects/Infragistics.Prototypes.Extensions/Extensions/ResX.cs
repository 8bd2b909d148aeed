/*
 * Markup extension that looks up localized strings in resource managers while XAML is loaded. A
 * Key with a colon is read as a XAML-prefixed type name and resolved through IXamlTypeResolver. A
 * Key without one is resolved through static resources found from the target object. Strings are
 * read in the current thread's UI culture, passed through Converter if one is set, and then cased
 * according to Style. Without a Key, the extension returns the ResourceManager named by Manager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Threading;

namespace Infragistics.Prototypes.Extensions
{
    public class ResX : MarkupExtension
    {
        /// <summary>
        /// Managers read from a type's static ResourceManager property, keyed by type; shared by
        /// all instances and never cleared.
        /// </summary>
        private static readonly Dictionary<System.Type, ResourceManager> _ResourceManagers = new Dictionary<System.Type, ResourceManager>();

        public IValueConverter Converter { get; set; }
        public string ConverterParameter { get; set; }
        public string Key { get; set; }
        public string Manager { get; set; }
        public ResXStyle Style { get; set; }
        /// <summary>
        /// Only decides the target type handed to Converter: String gives typeof(string) and any
        /// other value gives typeof(Uri).
        /// </summary>
        public ResXTargetType TargetType { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Without a Key the result is a ResourceManager rather than a string, found by the
            // Manager name among static resources.
            if (Key == null)
            {
                if (Manager == null)
                    throw new InvalidOperationException(EX.InvalidResXMarkupSyntaxMustProvideKey);

                var provideValueTarget = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
                if (provideValueTarget == null)
                    return null;

                return GetResourceManager(provideValueTarget, Manager);
            }

            var xamlTypeResolver = serviceProvider.GetService(typeof(IXamlTypeResolver)) as IXamlTypeResolver;
            // With no type resolver available, the raw Key text is returned unchanged.
            if (xamlTypeResolver == null)
                return Key;

            object result;

            int colonIndex = Key.IndexOf(':');
            // Prefixed form, e.g. "loc:Strings.Title" resolves type "loc:Strings" and reads tag
            // "Title". The dot is searched across the whole Key, so the type name ends at the
            // first dot.
            if (colonIndex != -1)
            {
                int dotIndex = Key.IndexOf('.');
                string qualifiedResourceName;
                if (dotIndex < 1 || dotIndex == Key.Length - 1)
                {
                    // With no usable dot, "loc:Title" resolves "loc:SR". Moving dotIndex to the
                    // colon (3) makes the tag everything after it, "Title".
                    if (colonIndex > 0 && colonIndex < Key.Length - 1)
                    {
                        string prefix = Key.Substring(0, colonIndex);

                        qualifiedResourceName = prefix + ":SR";
                        dotIndex = colonIndex;
                    }
                    else
                    {
                        // A colon at the very start or end, with no usable dot, cannot name a
                        // type.
                        throw new InvalidOperationException(EX.InvalidResXMarkupSyntax(Key));
                    }
                }
                else
                {
                    qualifiedResourceName = Key.Substring(0, dotIndex);
                }

                System.Type manager = xamlTypeResolver.Resolve(qualifiedResourceName);
                if (manager == null)
                    throw new InvalidOperationException(EX.UnresolvableResourceManagerType(qualifiedResourceName));

                string tag = Key.Substring(dotIndex + 1);
                result = GetResourceManager(manager).GetString(tag, Thread.CurrentThread.CurrentUICulture);

                if (result == null)
                    throw new InvalidOperationException(EX.NoKeyInResourceManager(tag, manager));
            }
            else
            {
                var provideValueTarget = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
                if (provideValueTarget == null)
                    return Key;

                // Unprefixed form: "Strings.Title" looks up the static resource "Strings" with tag
                // "Title". A Key with no dot, a leading dot or a trailing dot uses the resource
                // "SR" and the whole Key as tag.
                int dotIndex = Key.IndexOf('.');

                string resourceName;
                string tag;

                if (dotIndex < 1 || dotIndex == Key.Length - 1)
                {
                    resourceName = "SR";
                    tag = Key;
                }
                else
                {
                    resourceName = Key.Substring(0, dotIndex);
                    tag = Key.Substring(dotIndex + 1);
                }

                ResourceManager resourceManager = GetResourceManager(provideValueTarget, resourceName);
                if (resourceManager == null)
                {
                    // In design mode a missing manager or a missing string falls back to the Key
                    // text instead of throwing.
                    if (UIElementExtensions.IsInDesignMode)
                        return Key;

                    throw new InvalidOperationException(EX.NoResourceManagerUnderResourceName(resourceName));
                }

                result = resourceManager.GetString(tag, Thread.CurrentThread.CurrentUICulture);
                if (result == null)
                {
                    if (UIElementExtensions.IsInDesignMode)
                        result = Key;
                    else
                        throw new InvalidOperationException(EX.NoKeyInResourceManagerUnderResourceName(tag, resourceManager.GetType(), resourceName));
                }
            }

            if (Converter != null)
            {
                result = Converter.Convert(result, TargetType == ResXTargetType.String ? typeof(string) : typeof(Uri), ConverterParameter, CultureInfo.CurrentUICulture);
            }

            // Style is applied only when the result, after any conversion, is still a string.
            string resultString = result as string;
            if (resultString != null)
            {
                result = ApplyStyle(resultString);
            }

            return result;
        }

        /// <summary>
        /// Looks up the name as a static resource, first as a ResourceManager and then as a Type
        /// whose manager is read by reflection; returns null when neither is found.
        /// </summary>
        private ResourceManager GetResourceManager(IProvideValueTarget provideValueTarget, string key)
        {
            var dependencyObject = provideValueTarget.TargetObject as DependencyObject;

            var resourceManager = dependencyObject.FindStaticResource<ResourceManager>(key, true);
            if (resourceManager != null)
                return resourceManager;

            var manager = dependencyObject.FindStaticResource<System.Type>(key, true);
            if (manager != null)
                return (GetResourceManager(manager));

            return null;
        }

        private string ApplyStyle(string value)
        {
            // Casing uses CurrentUICulture, the same culture the string lookup used.
            if (Style == ResXStyle.Uppercase)
                return value.ToUpper(CultureInfo.CurrentUICulture);

            if (Style == ResXStyle.Lowercase)
                return value.ToLower(CultureInfo.CurrentUICulture);

            if (Style == ResXStyle.Titlecase)
                return value.ToTitleCase(CultureInfo.CurrentUICulture);

            return value;
        }

        /// <summary>
        /// Reads the type's own static, public or non-public, parameterless property named
        /// ResourceManager of type ResourceManager, once per type. A type without it throws.
        /// </summary>
        private static ResourceManager GetResourceManager(System.Type type)
        {
            ResourceManager result;
            if (!_ResourceManagers.TryGetValue(type, out result))
            {
                PropertyInfo propertyInfo = type.GetProperty("ResourceManager", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly, null, typeof(ResourceManager), System.Type.EmptyTypes, null);
                if (propertyInfo == null)
                    throw new InvalidOperationException(EX.NoResourceManagerPropertyOnType(type));

                result = (ResourceManager)propertyInfo.GetValue(null, null);

                // Add is reached only on a cache miss, so the key is not yet present.
                _ResourceManagers.Add(type, result);
            }
            return result;
        }
    }
}
