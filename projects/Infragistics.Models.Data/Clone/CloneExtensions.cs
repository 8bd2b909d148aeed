using System;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data.Clone
{
    /// <summary>
    /// Provides extension methods for cloning <see cref="DataObject"/> instances.
    /// </summary>
    public static class CloneExtensions
    {
        /// <summary>
        /// Creates a deep copy of the specified <see cref="DataObject"/> <paramref name="source"/>.
        /// </summary>
        /// <typeparam name="T">Type of the object that is being cloned.</typeparam>
        /// <param name="source">The object to clone.</param>
        /// <returns>A copy of the specified object.</returns>
        public static T Clone<T>( this T source )
            where T: DataObject
        {
            DataContract.NotNull( source, "source" );
            // Resolves to the bool overload, so the copy does not keep the source's UUID.
            return Clone(source, false );
        }

        /// <summary>
        /// Creates a deep copy of the specified <see cref="DataObject"/> <paramref name="source"/>.
        /// </summary>
        /// <typeparam name="T">Type of the object that is being cloned.</typeparam>
        /// <param name="source">The object to clone.</param>
        /// <param name="onCloned"></param>
        /// <returns>A copy of the specified object.</returns>
        public static T Clone<T>(this T source, Action<DataObject> onCloned)
            where T : DataObject
        {
            DataContract.NotNull(source, "source");
            // onCloned runs for each target passed through CopyTo. A null callback fails at the
            // first copy.
            return source.Clone<T>(new OnClonedCloneWriter(onCloned));
        }

        /// <summary>
        /// Creates a deep copy of the specified <see cref="DataObject"/> <paramref name="source"/>.
        /// </summary>
        /// <typeparam name="T">Type of the object that is being cloned.</typeparam>
        /// <param name="source">The object to clone.</param>
        /// <param name="cloneId">Whether the cloned object's UUID should be the same as the <paramref name="source"/>'s.</param>
        /// <returns>A copy of the specified object.</returns>
        /// <remarks>
        /// If the UUID or Serialization Tag extensions are being used, you can
        /// specify the disposition of the cloned object's UUID by passing true 
        /// for the <paramref name="cloneId" /> parameter.
        /// </remarks>
        /// <example>
        /// <para>This example shows how to create a copy of a <see cref="BarChart"/>
        /// that copies its Uuid extension.</para>
        /// <code language="cs">
        /// BarChart clone = source.Clone( true );
        /// </code>
        /// </example>
        public static T Clone<T>(this T source, bool cloneId)
            where T : DataObject
        {
            DataContract.NotNull(source, "source");
            // Same as Clone(source, writer) with a plain CloneWriter.
            return source.Clone<T>(new CloneWriter(cloneId));
        }

        /// <summary>
        /// Creates a deep copy of the specified <see cref="DataObject"/> <paramref name="source"/>.
        /// </summary>
        /// <typeparam name="T">Type of the object that is being cloned.</typeparam>
        /// <param name="source">The object to clone.</param>
        /// <param name="cloneContext"></param>
        /// <returns>A copy of the specified object.</returns>
        public static T Clone<T>(this T source, CloneContext cloneContext)
            where T : DataObject
        {
            DataContract.NotNull(source, "source");
            // The context is handed to the writer; what it shares across the copy is decided by
            // CloneWriter.
            return source.Clone<T>(new CloneWriter(cloneContext));
        }

        /// <summary>
        /// Creates a deep copy of the specified <see cref="DataObject"/> <paramref name="source"/>.
        /// </summary>
        /// <typeparam name="T">Type of the object that is being cloned.</typeparam>
        /// <param name="source">The object to clone.</param>
        /// <param name="cloneId">Whether the cloned object's UUID should be the same as the <paramref name="source"/>'s.</param>
        ///	<param name="ignoredProperties"></param>
        /// <returns>A copy of the specified object.</returns>
        /// <remarks>
        /// If the UUID or Serialization Tag extensions are being used, you can
        /// specify the disposition of the cloned object's UUID by passing true 
        /// for the <paramref name="cloneId" /> parameter.
        /// </remarks>
        /// <example>
        /// <para>This example shows how to create a copy of a <see cref="BarChart"/>
        /// that copies its Uuid extension.</para>
        /// <code language="cs">
        /// BarChart clone = source.Clone( true );
        /// </code>
        /// </example>
        public static T Clone<T>(this T source, bool cloneId, params DataProperty[] ignoredProperties)
            where T : DataObject
        {
            DataContract.NotNull(source, "source");
            // An explicit null array throws from Array.IndexOf on the first property check.
            // Passing no arguments gives an empty array that ignores nothing extra.
            return source.Clone<T>(new IgnorePropertyCloneWriter(cloneId, ignoredProperties));
        }

        /// <summary>
        /// Creates a deep copy of the specified <see cref="DataObject"/> <paramref name="source"/>.
        /// </summary>
        /// <typeparam name="T">Type of the object that is being cloned.</typeparam>
        /// <param name="source">The object to clone.</param>
        /// <param name="writer">The writer to use when cloning.</param>
        /// <returns>A copy of the specified object.</returns>
        /// <remarks>
        /// If the UUID or Serialization Tag extensions are being used, you can
        /// specify the disposition of the cloned object's UUID by calling 
        /// <see cref="CloneWriter.Clone"/> on the <paramref name="writer" /> directly.
        /// </remarks>
        /// <example>
        /// <para>This example shows how to create a copy of a <see cref="BarChart"/>
        /// that copies its Uuid extension via the <see cref="CloneWriter"/>.</para>
        /// <code language="cs">
        /// var writer = new CloneWriter( true );
        /// BarChart clone = source.Clone( writer );
        /// </code>
        /// </example>
        public static T Clone<T>(this T source, CloneWriter writer)
            where T : DataObject
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(writer, "writer");

            // Both arguments are checked before any copying starts.
            return writer.Clone<T>(source);
        }

        private class IgnorePropertyCloneWriter : CloneWriter
        {
            private readonly bool _includeUuid;
            private readonly DataProperty[] _ignoredProperties;

            public IgnorePropertyCloneWriter(bool cloneId, DataProperty[] ignoredProperties)
            {
                _includeUuid = cloneId;
                _ignoredProperties = ignoredProperties;
            }
            protected override bool IgnoreProperty(DataProperty property)
            {
                // && binds tighter than ||. A listed property is always ignored; otherwise the
                // base decision holds, except that the UUID property is kept when cloneId is true.
                // Example: with cloneId true, UUID not listed and base ignoring it, the test is
                // true && (false || false), which is false, so the UUID is copied.
                return Array.IndexOf<DataProperty>(_ignoredProperties, property) != -1 ||
                    base.IgnoreProperty(property) && 
                    (!_includeUuid || property != DataId.UuidExtensionProperty);
            }
        }

        private class OnClonedCloneWriter : CloneWriter
        {
            private readonly Action<DataObject> _onCloned;

            public OnClonedCloneWriter(Action<DataObject> onCloned)
            {
                _onCloned = onCloned;
            }
            protected override void CopyTo(DataProperty property, DataObject source, DataObject target)
            {
                // Runs after base copying so the callback sees target filled in.
                base.CopyTo(property, source, target);

                _onCloned(target);
            }
        }
    }
}
