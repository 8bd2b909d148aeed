/*
 * Resolves a style name into a Style from the application resources for a bound source object.
 * Convert derives a type descriptor and pack prefixes from the source and the converter settings.
 * It then walks a search path of candidate keys from most to least specific and takes the first
 * Style it finds. Results, misses included, are cached per converter instance by value, prefixed
 * descriptor and settings object.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    public class StringStyleConverter : DataConverter<string, Style>
    {
        /// <summary>
        /// Null results are stored too, so a key that found no style is never searched again, even
        /// if a matching resource is added later.
        /// </summary>
        private readonly Dictionary<StyleKey, Style> _stylesCache = new Dictionary<StyleKey, Style>(new StyleKeyEqualityComparer());

        public override Style Convert(string value, IConvertContext context)
        {
            var sourceDescriptor = GetTypeDescriptor(context.Source);
            var typePrefix = GetTypePrefix(context);

            // The key folds the prefix into the descriptor, so the same value and source type
            // under different packs are cached separately.
            var styleKey = new StyleKey(value, typePrefix + sourceDescriptor, context.Settings);
            Style result;
            if (_stylesCache.TryGetValue(styleKey, out result))
                return result;

            foreach (var styleKeyValue in StyleSearchPath(sourceDescriptor, typePrefix, value, context))
            {
                result = Application.Current.Resources[styleKeyValue] as Style;
                if (result != null)
                    break;
            }

            _stylesCache.Add(styleKey, result);
            return result;
        }

        public override string ConvertBack(Style value, IConvertContext context)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Yields keys in priority order. With value "#Big", prefix "Dark", secondary prefix "Base"
        /// and descriptor "ListButton", the keys are "DarkBigListButton", "DarkListButton",
        /// "BaseBigListButton", "BaseListButton", "ListButton", and then the target's Type. A value
        /// without "#", such as "Header", is tried first as a literal key and adds no qualified
        /// variants.
        /// </summary>
        static IEnumerable<object> StyleSearchPath(string typeDescriptor, string typePrefix, string value, IConvertContext context)
        {
            var secondaryDefaultPrefix = GetSecondaryTypePrefix(context);

            var subStyleQualifier = string.Empty;
            if (!string.IsNullOrEmpty(value))
            {
                if (!value.StartsWith("#"))
                    yield return value;
                else
                    subStyleQualifier = value.Substring(1);
            }

            if (!string.IsNullOrEmpty(typePrefix))
            {
                if (!string.IsNullOrEmpty(subStyleQualifier))
                    yield return typePrefix + subStyleQualifier + typeDescriptor;

                yield return typePrefix + typeDescriptor;
            }

            if (!string.IsNullOrEmpty(secondaryDefaultPrefix))
            {
                if (!string.IsNullOrEmpty(subStyleQualifier))
                    yield return secondaryDefaultPrefix + subStyleQualifier + typeDescriptor;

                yield return secondaryDefaultPrefix + typeDescriptor;
            }

            yield return typeDescriptor;

            // The target's type is the key under which an implicit style would be stored, so it is
            // the last fallback.
            if (context.Target != null)
                yield return context.Target.GetType();
        }

        /// <summary>
        /// Items inside a container are named after that container unless their type name already
        /// starts with the container's name. For example, item Cell in Grid gives "GridCell", while
        /// GridRow in Grid stays "GridRow".
        /// </summary>
        static string GetTypeDescriptor(object source)
        {
            var sourceType = source.GetType();
            var sourceAsIItem = source as IItem;

            string sourceDescriptor;
            if (sourceAsIItem != null && sourceAsIItem.ParentContainer != null)
            {
                var parentContainerTypeName = sourceAsIItem.ParentContainer.GetType().Name;
                if (sourceType.Name.StartsWith(parentContainerTypeName))
                {
                    sourceDescriptor = sourceType.Name;
                }
                else
                {
                    sourceDescriptor = parentContainerTypeName + sourceType.Name;
                }
            }
            else
                sourceDescriptor = sourceType.Name;

            return sourceDescriptor;
        }

        /// <summary>
        /// Uses the pack prefix registered for the namespace of the style-defining type and falls
        /// back to the settings' default prefix. With no settings there is no prefix.
        /// </summary>
        string GetTypePrefix(IConvertContext context)
        {
            if (context.Settings == null)
                return string.Empty;

            var sourceType = DefiningTypeForStyles(context);

            var typePrefix = StyleConverterSettings.GetPackPrefix(context.Settings, sourceType.Namespace);
            return !string.IsNullOrEmpty(typePrefix) ? typePrefix : StyleConverterSettings.GetDefaultStylePrefix(context.Settings);
        }

        /// <summary>
        /// For an item, styles are defined by its parent container type, or by the item's own
        /// type when it has no parent container.
        /// </summary>
        static Type DefiningTypeForStyles(IConvertContext context)
        {
            var sourceType = context.Source.GetType();

            var sourceAsIItem = context.Source as IItem;
            if (sourceAsIItem != null && sourceAsIItem.ParentContainer != null)
                sourceType = sourceAsIItem.ParentContainer.GetType();

            return sourceType;
        }

        /// <summary>
        /// Mirrors GetTypePrefix but reads the secondary pack prefix and the secondary default
        /// prefix, which StyleSearchPath tries after the primary ones.
        /// </summary>
        static string GetSecondaryTypePrefix(IConvertContext context)
        {
            if (context.Settings == null)
                return string.Empty;

            var sourceType = DefiningTypeForStyles(context);

            var typePrefix = StyleConverterSettings.GetPackSecondaryPrefix(context.Settings, sourceType.Namespace);
            return !string.IsNullOrEmpty(typePrefix) ? typePrefix : StyleConverterSettings.GetSecondaryDefaultStylePrefix(context.Settings);
        }

        struct StyleKey
        {
            public readonly string Value;
            public readonly string SourceDescriptor;
            public readonly DataObject Settings;

            public StyleKey(string value, string sourceDescriptor, DataObject settings)
            {
                // Null becomes empty so the comparer can hash and compare Value without null
                // checks, which means a null style name and an empty one share a single cache
                // entry.
                Value = value ?? string.Empty;
                SourceDescriptor = sourceDescriptor;
                Settings = settings;
            }
        }

        class StyleKeyEqualityComparer : IEqualityComparer<StyleKey>
        {
            public bool Equals(StyleKey x, StyleKey y)
            {
                // Settings are compared with ==, so distinct settings objects get separate
                // entries. SourceDescriptor is never null because Convert builds it by string
                // concatenation.
                return x.Value == y.Value && x.Settings == y.Settings && x.SourceDescriptor.Equals(y.SourceDescriptor);
            }

            public int GetHashCode(StyleKey obj)
            {
                return obj.Value.GetHashCode() | obj.SourceDescriptor.GetHashCode() | (obj.Settings != null ? obj.Settings.GetHashCode() : 0);
            }
        }
    }
}
