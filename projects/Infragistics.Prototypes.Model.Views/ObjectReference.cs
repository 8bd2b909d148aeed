using System;
using System.Text;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views
{
	public static class ObjectReference
	{
		/// <summary>
		/// The scope separator char in an XAML XPath expression.
		/// </summary>
		public const char ScopeSeparator = '.';

		/// <summary>
		/// Prints parts of an XPath contruction together
		/// </summary>
		/// <param name="scope">The part of the XPath expression that describes the parent scope.</param>
		/// <param name="id">The (element) Id.</param>
		/// <returns>The combined string</returns>
		public static string Combine(string scope, string id)
		{
			// A null or empty scope yields the bare id, so no leading separator is produced. For
			// example, ("", "x") gives "x" and ("a", "x") gives "a.x".
			return !string.IsNullOrEmpty(scope) ? scope + ScopeSeparator + id : id;
		}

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

		public static bool MatchPath(string path, string[] tokens, int startIndex = 0, int count = -1)
		{
			return MatchPath(path, 0, tokens, startIndex, count);
		}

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

		public static string CombinePath(string[] path, int startIndex = 0, int count = -1)
		{
			DataContract.NotNull(path, "path");
			DataContract.Requires(count == -1 || startIndex + count <= path.Length, "path");

			// A count of -1 joins every component from startIndex to the end.
			return string.Join(ScopeSeparator.ToString(), path, startIndex, count != -1 ? count : path.Length - startIndex);
		}

		public static string Build(ViewElement target)
		{
			return Build(null, target);
		}

		/// <summary>
		/// Splits the specified path in parts.
		/// </summary>
		/// <param name="path">The path.</param>
		public static string[] SplitPath(string path)
		{
			return path.Split(ScopeSeparator);
		}

		/// <summary>
		/// Splits the specified path into scope and ID.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="scope">The scope.</param>
		/// <param name="id">The Id.</param>
		public static void Split(string path, out string scope, out string id)
		{
			// Only the last separator splits the path, so "a.b.c" gives scope "a.b" and id "c". A
			// path ending in a separator has no id and is rejected.
			int i = path.LastIndexOf(ScopeSeparator);
			if (i != -1)
			{
				if (i == path.Length - 1)
					throw DataContract.RaiseArgumentException("path", "Invalid path format.");

				scope = path.Substring(0, i);
				id = path.Substring(i + 1);
			}
			else
			{
				// A path without a separator lies in the root scope, which is represented as an
				// empty string.
				scope = string.Empty;
				id = path;
			}
		}

		/// <summary>
		/// Returns the element Id part of the specified object path.
		/// </summary>
		/// <param name="path">The object path.</param>
		/// <returns>The element Id</returns>
		public static string GetId(string path)
		{
			int i = path.LastIndexOf(ScopeSeparator);
			if (i != -1)
			{
				if (i == path.Length - 1)
					throw DataContract.RaiseArgumentException("path", "Invalid path format.");

				return path.Substring(i + 1);
			}
			else
			{
				return path;
			}
		}

		/// <summary>
		/// Returns the scope part of the specified object path.
		/// </summary>
		/// <param name="path">The object path.</param>
		/// <returns>The scope</returns>
		public static string GetScope(string path)
		{
			int i = path.LastIndexOf(ScopeSeparator);
			if (i != -1)
			{
				if (i == path.Length - 1)
					throw DataContract.RaiseArgumentException("path", "Invalid path format.");

				return path.Substring(0, i);
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets the parent scope of the specified view element.
		/// </summary>
		public static string GetScope(ViewElement target, ViewElement relativeTo = null)
		{
			// Build takes (relativeTo, target).
			return GetScope(Build(relativeTo, target));
		}

		public static bool IsInnerScope(string childScope, string parentScope)
		{
			if (childScope.Length == 0)
				return false;

			// every scope is an inner scope of an empty scope
			if (parentScope.Length == 0)
				return childScope.Length > 0;

			// here parent scopes are always non-empty
			// zero length can only be in one case - parent scope = root scope
			// which can only be parent of another non-empty scope
			if (parentScope.Length > childScope.Length)
				return false;

			// Each segment of the parent must match the child at the same offset, and the child
			// must have a separator exactly where the parent has one. For example, parent "a.b"
			// against child "a.b.c" gives true. Equal scopes also give true.
			int start = 0;
			int i = parentScope.IndexOf(ScopeSeparator);
			while (i != -1)
			{
				if (childScope[i] != ScopeSeparator || childScope.Substring(start, i - start) != parentScope.Substring(start, i - start))
					return false;
				start = i + 1;
				i = parentScope.IndexOf(ScopeSeparator, start);
			}

			// The last parent segment is compared with the same-length slice of the child.
			int remainingLenth = parentScope.Length - start;
			return parentScope.Substring(start, remainingLenth) == childScope.Substring(start, remainingLenth)
				&& (childScope.Length == parentScope.Length || childScope[parentScope.Length] == ScopeSeparator);
		}

		/// <summary>
		/// Builds a path string from an element to a target.
		/// </summary>
		/// <param name="relativeTo">The source element.</param>
		/// <param name="target">The target element.</param>
		/// <returns>The path that could be used to resolve the target relative to the source (using its <see cref="IBindScope" />).</returns>
		public static string Build(ViewElement relativeTo, ViewElement target)
		{
			StringBuilder path = null;
			Build(ref path, relativeTo, target, false);
			return path != null ? path.ToString() : target.Id;
		}

		/// <summary>
		/// Builds a path string from an element to a target.
		/// </summary>
		/// <param name="relativeTo">The source element.</param>
		/// <param name="target">The target element.</param>
		/// <returns>The path that could be used to resolve the target relative to the source (using its <see cref="IBindScope" />).</returns>
		public static string BuildFromLastParent(ViewElement relativeTo, ViewElement target)
		{
			StringBuilder path = null;
			Build(ref path, relativeTo, target, true);
			return path != null ? path.ToString() : target.Id;
		}

		/// <summary>
		/// Returns the view object itself when it is already known as a scene-side object of this
		/// scope. Otherwise it looks up the scene object mapped from the view object, here first
		/// and then in parent scopes.
		/// </summary>
		internal static T ToSceneObject<T>(IBindScopeInternal bindScope, T viewObject, ISceneInstance includeScene, bool throwIfNotFound = true) where T : DataObject
		{
			T sceneObject = ControlMap.GetSceneMapping(viewObject);
			if (sceneObject != null)
			{
				return bindScope.ControlMap.HasSceneObjectMapping(sceneObject) ?
					viewObject : (
					throwIfNotFound ?
						throw new ArgumentException(SR.NoMappingDefinedForTheObjectOnTheScene(includeScene)) : default(T));
			}

			DataObject sceneObj = bindScope.ControlMap.GetSceneObjectBySource(viewObject, false);
			if (sceneObj == null)
			{
				IBindScope parent = bindScope.Parent;
				if (parent != null)
					sceneObj = parent.ToSceneObject(viewObject, includeScene, throwIfNotFound);
			}

			if (throwIfNotFound && sceneObj == null)
				throw new ArgumentException(SR.NoMappingDefinedForTheObjectOnTheScene(includeScene));

			return (T)sceneObj;
		}

		internal static DataObject Resolve(IBindScopeInternal bindScope, string target, bool searchParent, bool throwIfNotFound)
		{
			DataContract.NotNull(bindScope, "bindScope");
			DataContract.NotNull(target, "target");

			int separatorCharIndex = target.IndexOf(ScopeSeparator);
			if (separatorCharIndex == -1)
			{
				return ResolveName(bindScope, target, searchParent, throwIfNotFound);
			}
			else
			{
				IBindScope relativeScope;
				// The first segment names a control visible from here, so it may be found in
				// parent scopes whatever searchParent says.
				var element = ResolveName(bindScope, target.Substring(0, separatorCharIndex), true, throwIfNotFound) as ViewElement;
				var sharedControl = element as SharedControl;
				if (sharedControl != null)
				{
					// A shared control without an instance has no inner scope yet, so its template
					// is applied to create one before resolving inside it.
					if (sharedControl.Instance == null)
						sharedControl.ApplyTemplate(false);

					relativeScope = DataBindingResolver.GetBindScope(sharedControl.Instance, true);
				}
				else if (element != null)
				{
					relativeScope = DataBindingResolver.GetBindScope(element, true);
				}
				else
				{
					relativeScope = null;
				}

				if (relativeScope != null)
					return relativeScope.Resolve(target.Substring(separatorCharIndex + 1), false, throwIfNotFound);

				if (throwIfNotFound)
					throw DataContract.RaiseArgumentException("target", EX.ElementNotFound(target));
				else
					return null;
			}
		}

		/// <summary>
		/// Walks up from the target. On crossing into a shared control's instance, it first builds
		/// the path to that shared control and then appends the target id. The path stays null when
		/// no instance boundary is crossed, and the public callers then return the bare id. For
		/// example, a target "x" inside an instance of shared control "c" gives "c.x".
		/// </summary>
		private static void Build(ref StringBuilder path, ViewElement relativeTo, ViewElement target, bool fromLastParent)
		{
			ViewElement walk = target;

			ViewElement lastParentOfOriginallyLastChild = null;

			// Stops at relativeTo, because ids inside that scope need no prefix.
			while (walk != null && (relativeTo == null || !ReferenceEquals(walk, relativeTo)))
			{
				ViewElement parent;
				DataProperty parentProperty;

				if (fromLastParent)
				{
					if (ReferenceEquals(walk, lastParentOfOriginallyLastChild))
						break;

					// This marker advances two LastParent steps per iteration while walk advances
					// one, and the loop stops when walk reaches it.
					if (lastParentOfOriginallyLastChild == null)
						lastParentOfOriginallyLastChild = walk;
					lastParentOfOriginallyLastChild = lastParentOfOriginallyLastChild.LastParent != null ? lastParentOfOriginallyLastChild.LastParent.LastParent : null;

					parent = walk.LastParent;
					parentProperty = walk.LastParentProperty;
				}
				else
				{
					parent = walk.ParentElement;
					parentProperty = walk.ParentProperty;
				}

				// The boundary is skipped when the owning control has the same id as relativeTo,
				// since the source already resolves inside that scope.
				if (parentProperty == SharedControl.InstanceProperty && (relativeTo == null || parent.Id != relativeTo.Id))
				{
					// shared control instance
					if (path == null)
						path = new StringBuilder();

					Build(ref path, relativeTo, parent, fromLastParent);
					break;
				}

				walk = parent;
			}

			if (path != null)
			{
				if (path.Length > 0)
					path.Append(ScopeSeparator);

				path.Append(target.Id);
			}
		}

		/// <summary>
		/// The local control map is searched first, then each parent scope in turn when
		/// searchParent is set.
		/// </summary>
		private static DataObject ResolveName(IBindScopeInternal bindScope, string targetName, bool searchParent, bool throwIfNotFound)
		{
			ViewElement target = bindScope.ControlMap.Get(targetName, throwIfNotFound);
			if (target != null)
				return target;

			if (searchParent)
			{
				IBindScope parentBindScope = bindScope.Parent;
				if (parentBindScope != null)
					return parentBindScope.Resolve(targetName, true, throwIfNotFound);
			}

			if (throwIfNotFound)
				throw DataContract.RaiseArgumentException("targetName", SR.ControlNotFound(targetName));
			else
				return null;
		} 
	}
}
