using System;
using System.Linq;
using System.Text;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Data;

namespace Infragistics.Prototypes.Model.Views
{
    /// <summary>
    /// A helper class which provides methods for resolving/identifying object identifiers.
    /// </summary>
    public static class ObjectReference
    {
        /// <summary>
        /// The separator for identifier scopes
        /// </summary>
        public const char ScopeSeparator = '.';

        /// <summary>
        /// This is the string form of the separator, which the string.Join overload used in
        /// CombinePath needs.
        /// </summary>
        private const string ScopeSeparatorStr = ".";

        /// <summary>
        /// Combines the specified scope with the specified id and returns a new identifier.
        /// </summary>
        /// <param name="scope">The identifier scope or null.</param>
        /// <param name="id">The identifier.</param>
        /// <returns>A new identifier.
        /// 
        /// </returns>
        public static string Combine(string scope, string id)
        {
            DataContract.NotNullOrEmpty(id, "id");

            // A null or empty scope yields the id alone. Combine("a.b", "c") gives "a.b.c".
            return string.IsNullOrEmpty(scope) ? id : scope + ScopeSeparator + id;
        }

        /// <summary>
        /// Returns how many components are in the specified path.
        /// </summary>
        /// <param name="path">The path whose length is calculated.</param>
        /// <returns>How many components are in the specified path.</returns>
        public static int PathLength(string path)
        {
            if (path.Length == 0)
                return 0;

            int count = 0;
            int index = 0;
            do
            {
                count++;
                // Each search starts after the previous separator. On the first pass it starts at
                // 1, so a separator at position 0 is not counted: "a.b" gives 2 and ".a" gives 1.
                index = path.IndexOf(ScopeSeparator, index + 1);
            } while (index != -1);

            return count;
        }

        /// <summary>
        /// Gets a value indicating whether the specified tokens are a subset of the specified target path.
        /// </summary>
        /// <param name="path">The target path.</param>
        /// <param name="tokens">The tokens to match.</param>
        /// <param name="startIndex">The index of the first token to match.</param>
        /// <param name="count">The number of tokens to match.</param>
        /// <returns>True if the tokens match.</returns>
        /// <exception cref="ArgumentNullException">
        /// The path or the tokens are null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="startIndex"/> + <paramref name="count"/> exceeds the end of the tokens array.
        /// </exception>
        public static bool MatchPath(string path, string[] tokens, int startIndex = 0, int count = -1)
        {
            return MatchPath(path, 0, tokens, startIndex, count);
        }

        /// <summary>
        /// Gets a value indicating whether the specified sub path is a subset of the long path.
        /// </summary>
        /// <param name="path">The long path.</param>
        /// <param name="pathStart">The index of the first character in the long path which to check.</param>
        /// <param name="tokens">The sub path.</param>
        /// <param name="tokensStart">The index of the first token which to check in the sub path.</param>
        /// <param name="count">The number of tokens to match from the sub path.</param>
        /// <returns>True if the paths match.</returns>
        /// <exception cref="ArgumentNullException">
        /// The path or the tokens are null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="tokensStart"/> + <paramref name="count"/> exceeds the end of the tokens array.
        /// </exception>
        public static bool MatchPath(string path, int pathStart, string[] tokens, int tokensStart = 0, int count = -1)
        {
            DataContract.NotNull(path, "path");
            DataContract.NotNull(tokens, "tokens");
            // A count of -1 means every token from the start index to the end of the array.
            DataContract.Requires(count == -1 || tokensStart + count <= tokens.Length, "tokens");
            DataContract.Requires(pathStart >= 0);

            if (path.Length == 0)
            {
                // An empty path matches only when there is nothing to match.
                if (tokens.Length == 0 || count == 0)
                    return true;
                return false;
            }

            int pathIndex = 0;

            // Skip to the start
            if (pathStart > 0)
            {
                for (int i = 0; i < pathStart; i++)
                {
                    if (pathIndex >= path.Length)
                        break;

                    var next = path.IndexOf(ScopeSeparator, pathIndex);
                    // The skip reached the last component. This counts as a match only when
                    // exactly every component was skipped and no tokens were requested.
                    if (next == -1)
                        return pathStart == i + 1 && count == 0;

                    pathIndex = next + 1;
                }

                // The skip ran past the end of the path, which happens with a trailing separator,
                // so there is nothing left to match.
                if (pathIndex >= path.Length)
                    return false;
            }

            var tokensCount = count != -1 ? count : (tokens.Length - tokensStart);

            for (int i = tokensStart; i < tokensStart + tokensCount && pathIndex < path.Length; i++)
            {
                string token = tokens[i];

                int pathTokenEnd = pathIndex + token.Length;
                if (pathTokenEnd > path.Length)
                    return false;

                // The token that reaches the end of the path must be the last requested one.
                // Otherwise the path is shorter than the tokens.
                if (pathTokenEnd == path.Length)
                    return i == tokensStart + tokensCount - 1 &&
                        string.CompareOrdinal(path, pathIndex, token, 0, token.Length) == 0;

                // The token must be followed by a separator, so "ab.c" does not match the token
                // "a". The comparison is ordinal and case-sensitive.
                if (path[pathTokenEnd] != ScopeSeparator ||
                    string.CompareOrdinal(path, pathIndex, token, 0, token.Length) != 0)
                    return false;

                pathIndex = pathTokenEnd + 1;
            }

            // A match must consume the rest of the path exactly, so reaching here means the tokens
            // ran out before the path did. For example, "a.b.c" against ["a","b"] is false, but
            // MatchPath("a.b.c", 1, ["b","c"]) is true.
            return false;
        }

        /// <summary>
        /// Joins the specified path components.
        /// </summary>
        /// <param name="path">The path components.</param>
        /// <param name="startIndex">The index of the first token from which to start combining.</param>
        /// <param name="count">The count of tokens to combine.</param>
        /// <returns>The combined path.</returns>
        /// <exception cref="ArgumentNullException">
        /// The tokens array is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="startIndex"/> + <paramref name="count"/> exceeds the end of the tokens array.
        /// </exception>
        public static string CombinePath(string[] path, int startIndex = 0, int count = -1)
        {
            DataContract.NotNull(path, "path");
            DataContract.Requires(count == -1 || startIndex + count <= path.Length, "path");

            // A count of -1 joins every component from startIndex to the end.
            return string.Join(ScopeSeparatorStr, path, startIndex, count != -1 ? count : path.Length - startIndex);
        }

        /// <summary>
        /// Splits the specified path to individual components.
        /// </summary>
        /// <param name="path">The path to split.</param>
        /// <returns>The path components.</returns>
        /// <exception cref="ArgumentNullException">
        /// The path is null.
        /// </exception>
        public static string[] SplitPath(string path)
        {
            DataContract.NotNull(path, "path");

            // Empty entries are kept. "a..b" gives three components, and an empty path gives one
            // empty component, although PathLength returns 0 for it.
            return path.Split(ScopeSeparator);
        }

        /// <summary>
        /// Splits the specified path to scope and id.
        /// </summary>
        /// <param name="path">The path to split.</param>
        /// <param name="scope">The scope of the path or an empty string.</param>
        /// <param name="id">The id of the path</param>
        /// <exception cref="ArgumentNullException">
        /// The path is null.
        /// </exception>
        public static void Split(string path, out string scope, out string id)
        {
            DataContract.NotNull(path, "path");

            // The split happens at the last separator: "a.b.c" gives scope "a.b" and id "c". A
            // path without a separator has an empty scope.
            int index = path.LastIndexOf(ScopeSeparator);
            if (index != -1)
            {
                if (index == path.Length)
                    throw DataContract.RaiseArgumentException("path", "Invalid path format.");

                scope = path.Substring(0, index);
                id = path.Substring(index + 1);
            }
            else
            {
                scope = string.Empty;
                id = path;
            }
        }

        /// <summary>
        /// Gets the id part of the specified path.
        /// </summary>
        /// <param name="path">The path to split.</param>
        /// <returns>The path id.
        /// 
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// The path is null.
        /// </exception>
        public static string GetId(string path)
        {
            DataContract.NotNull(path, "path");

            int index = path.LastIndexOf(ScopeSeparator);
            if (index != -1)
            {
                if (index == path.Length)
                    throw DataContract.RaiseArgumentException("path", "Invalid path format.");

                return path.Substring(index + 1);
            }
            else
            {
                return path;
            }
        }

        /// <summary>
        /// Gets the scope part of the specified path.
        /// </summary>
        /// <param name="path">The path to split.</param>
        /// <returns>The path scope.
        /// 
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// The path is null.
        /// </exception>
        public static string GetScope(string path)
        {
            DataContract.NotNull(path, "path");

            int index = path.LastIndexOf(ScopeSeparator);
            if (index != -1)
            {
                if (index == path.Length)
                    throw DataContract.RaiseArgumentException("path", "Invalid path format.");

                return path.Substring(0, index);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Determines whether a specified scope belongs to a specified parent scope.
        /// </summary>
        /// <param name="childScope">A child scope.</param>
        /// <param name="parentScope">A parent scope.</param>
        /// <returns>True if the specified scope is an inner scope of the parent scope.
        /// 
        /// </returns>
        public static bool IsInnerScope(string childScope, string parentScope)
        {
            DataContract.NotNull(childScope, "childScope");
            DataContract.NotNull(parentScope, "parentScope");

            // An empty scope is never inner to anything, not even another empty scope.
            if (childScope.Length == 0)
                return false;

            // Any non-empty scope is inner to the empty root scope.
            if (parentScope.Length == 0)
                return childScope.Length > 0;

            if (parentScope.Length > childScope.Length)
                return false;

            int index = 0;
            int nextIndex = parentScope.IndexOf(ScopeSeparator);
            while (nextIndex != -1)
            {
                // This index is in range because the parent is no longer than the child here.
                if (childScope[nextIndex] != ScopeSeparator ||
                    childScope.Substring(index, nextIndex - index) != parentScope.Substring(index, nextIndex - index))
                    return false;

                index = nextIndex + 1;
                nextIndex = parentScope.IndexOf(ScopeSeparator, index);
            }

            // This compares the last parent component. A child equal to the parent counts as
            // inner, so ("a.b", "a.b") is true, as is ("a.b.c", "a.b").
            int length = parentScope.Length - index;
            return parentScope.Substring(index, length) == childScope.Substring(index, length)
                && (childScope.Length == parentScope.Length || childScope[parentScope.Length] == ScopeSeparator);
        }

        /// <summary>
        /// Gets the parent scope of the specified view element.
        /// </summary>
        /// <param name="target">The view element for which to get the scope.</param>
        /// <param name="relativeTo">The element relative to which the scope must be calculated or null.</param>
        /// <returns>The parent scope.
        /// 
        /// </returns>
        public static string GetScope(ViewElement target, ViewElement relativeTo = null)
        {
            return GetScope(Build(target, relativeTo));
        }

        /// <summary>
        /// Builds a path for the specified view element.
        /// </summary>
        /// <param name="target">The view element for which to build the path.</param>
        /// <returns>The path to the specified view element.
        /// 
        /// </returns>
        public static string Build(ViewElement target)
        {
            return Build(target, null);
        }

        /// <summary>
        /// Builds a path for the specified view element.
        /// </summary>
        /// <param name="target">The view element for which to build the path.</param>
        /// <param name="relativeTo">The element relative to which to build the path. If null the full path is built.</param>
        /// <returns>The relative path to the specified view element.
        /// 
        /// </returns>
        public static string Build(ViewElement target, ViewElement relativeTo)
        {
            DataContract.NotNull(target, "target");

            StringBuilder path = null;
            Build(ref path, relativeTo, target);
            // The path stays null when no shared control boundary lies between the target and
            // relativeTo, so the result is the bare Id.
            return path != null ? path.ToString() : target.Id;
        }

        internal static DataObject Resolve(IBindScopeInternal bindScope, string target, bool searchParent, bool throwIfNotFound)
        {
            DataContract.NotNull(bindScope, "bindScope");
            DataContract.NotNull(target, "target");

            // Only the first component is looked up here, and parent scopes are searched for it.
            // The remainder is resolved inside that element's own bind scope.
            var index = target.IndexOf(ScopeSeparator);
            if (index == -1)
                return ResolveName(bindScope, target, searchParent, throwIfNotFound);

            // A result that is not a ViewElement becomes null and falls through to the not-found
            // handling.
            var element = ResolveName(bindScope, target.Substring(0, index), true, throwIfNotFound) as ViewElement;
            var sharedControl = element as SharedControl;
            IBindScope scope;
            if (sharedControl != null)
            {
                // The shared control's instance is created on demand so that names inside it can
                // be resolved.
                if (sharedControl.Instance == null)
                    sharedControl.ApplyTemplate();

                if (sharedControl.Instance != null)
                    scope = DataBindingResolver.GetBindScope(sharedControl.Instance, true);
                else
                    scope = null;
            }
            else if (element != null)
            {
                scope = DataBindingResolver.GetBindScope(element, true);
            }
            else
            {
                scope = null;
            }

            if (scope != null)
                return scope.Resolve(target.Substring(index + 1), false, throwIfNotFound);

            if (throwIfNotFound)
                throw DataContract.RaiseArgumentException("target", EX.ElementNotFound(target));

            return null;
        }

        /// <summary>
        /// Components are added only where a shared control boundary is crossed. Walking up from
        /// the target, the first element held in SharedControl.InstanceProperty causes a recursion
        /// from its parent control, and then the target's Id is appended. Nested controls give
        /// paths like "outer.inner.target".
        /// </summary>
        private static void Build(ref StringBuilder path, ViewElement relativeTo, ViewElement target)
        {
            ViewElement parent;
            for (var current = target;
                current != null && (relativeTo == null || current != relativeTo);
                current = parent)
            {
                parent = current.ParentElement;
                var property = current.ParentProperty;
                if (parent == null)
                {
                    // A template without a parent element continues the walk through its
                    // TemplateOwner.
                    var template = current as Template;
                    if (template != null)
                    {
                        // May have been detached
                        parent = template.TemplateOwner;
                    }
                }

                // When the parent is relativeTo, the walk stops here and relativeTo is not added
                // to the path.
                if (relativeTo == null || parent != relativeTo)
                {
                    if (property == SharedControl.InstanceProperty)
                    {
                        // The recursive call always receives a non-null builder, so each level
                        // appends its own Id.
                        if (path == null)
                            path = new StringBuilder();

                        Build(ref path, relativeTo, parent);
                        break;
                    }
                }
            }
            
            if (path != null)
            {
                // Separators go only between components, never before the first.
                if (path.Length > 0)
                    path.Append(ScopeSeparator);
                path.Append(target.Id);
            }
        }

        private static DataObject ResolveName(IBindScopeInternal bindScope, string targetName, bool searchParent, bool throwIfNotFound)
        {
            // Local name
            var element = bindScope.ControlMap.Get(targetName);
            if (element != null)
                return element;

            // Check parent scopes
            if (searchParent)
            {
                var parentScope = bindScope.Parent;
                // The parent's Resolve searches its own parents in turn, so the lookup climbs the
                // whole scope chain. The not-found exception is then raised by the outermost
                // scope.
                if (parentScope != null)
                    return parentScope.Resolve(targetName, true, throwIfNotFound);
            }

            if (throwIfNotFound)
                throw DataContract.RaiseArgumentException("targetName", SR.ControlNotFound(targetName));

            return null;
        }
    }
}
