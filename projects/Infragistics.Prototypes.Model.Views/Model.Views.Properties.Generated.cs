using System; 
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Threading;

namespace Infragistics.Prototypes.Model.Views
{
    [DebuggerNonUserCode]
    [GeneratedCode("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    internal class EX
    {
        private static ResourceManager _resourceManager;
        private static object _internalSyncObject;
        private static CultureInfo _resourceCulture;
        internal EX()
        {
        }
        internal static object InternalSyncObject
        {
            get
            {
                if ((_internalSyncObject == null))
                {
                    Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                return _internalSyncObject;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if ((_resourceManager == null))
                {
                    Monitor.Enter(InternalSyncObject);
                    try
                    {
                        if ((_resourceManager == null))
                        {
                            Interlocked.Exchange(ref _resourceManager, new ResourceManager("Infragistics.Prototypes.Model.Views.EX", typeof(EX).Assembly));
                        }
                    }
                    finally
                    {
                        Monitor.Exit(InternalSyncObject);
                    }
                }
                return _resourceManager;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return _resourceCulture; }
            set { _resourceCulture = value; }
        }
        /// <summary>
        /// Localizable string.
        /// </summary>
        internal static string CopiedItemMustBelongToItemsControl
        {
            get { return ResourceManager.GetString("CopiedItemMustBelongToItemsControl", _resourceCulture); }
        }
        /// <summary>
        /// Localizable string.
        /// </summary>
        internal static string MainSceneCannotBeModified
        {
            get { return ResourceManager.GetString("MainSceneCannotBeModified", _resourceCulture); }
        }
        /// <summary>
        /// Looks up a localized string similar to Container scene that contains this state group is null..
        /// </summary>
        internal static string OwnerSceneCannotBeFound
        {
            get { return ResourceManager.GetString("OwnerSceneCannotBeFound", _resourceCulture); }
        }
        /// <summary>
        /// Looks up a localized string similar to Relative Positions are not supported. OperationContext cannot resolve absolute position..
        /// </summary>
        internal static string RelativePositionsAreNotSupportedOperationContextCannotResolveAbsolutePosition
        {
            get { return ResourceManager.GetString("RelativePositionsAreNotSupportedOperationContextCannotResolveAbsolutePosition", _resourceCulture); }
        }
        /// <summary>
        /// Localizable string.
        /// </summary>
        internal static string TemplateNotApplied
        {
            get { return ResourceManager.GetString("TemplateNotApplied", _resourceCulture); }
        }
        /// <summary>
        /// Localizable string.
        /// </summary>
        internal static string ViewContextNotConfiguredInView
        {
            get { return ResourceManager.GetString("ViewContextNotConfiguredInView", _resourceCulture); }
        }
        /// <summary>
        /// Localizable string.
        /// </summary>
        internal static string ViewHostNotConfigured
        {
            get { return ResourceManager.GetString("ViewHostNotConfigured", _resourceCulture); }
        }
        /// <summary>
        /// Localizable string.
        /// </summary>
        internal static string ViewMustBeContainedInAViewHostToSupportNavigation
        {
            get { return ResourceManager.GetString("ViewMustBeContainedInAViewHostToSupportNavigation", _resourceCulture); }
        }
        /// <summary>
        /// Localizable string.
        /// </summary>
        internal static string CannotCreateDifferencesBetweenElementsOfDifferentType(object arg0, object arg1)
        {
            return string.Format(_resourceCulture, ResourceManager.GetString("CannotCreateDifferencesBetweenElementsOfDifferentType", _resourceCulture), arg0, arg1);
        }
        /// <summary>
        /// Localizable string.
        /// </summary>
        internal static string ElementNotFound(object arg0)
        {
            return string.Format(_resourceCulture, ResourceManager.GetString("ElementNotFound", _resourceCulture), arg0);
        }
        /// <summary>
        /// Localizable string.
        /// </summary>
        internal static string ErrorRenderingView(object arg0)
        {
            return string.Format(_resourceCulture, ResourceManager.GetString("ErrorRenderingView", _resourceCulture), arg0);
        }
        /// <summary>
        /// Localizable string.
        /// </summary>
        internal static string ParentSceneDoesNotExist(object arg0)
        {
            return string.Format(_resourceCulture, ResourceManager.GetString("ParentSceneDoesNotExist", _resourceCulture), arg0);
        }
        internal class ResourceNames
        {
            internal const String CannotCreateDifferencesBetweenElementsOfDifferentType = "CannotCreateDifferencesBetweenElementsOfDifferentType";
            internal const String CopiedItemMustBelongToItemsControl = "CopiedItemMustBelongToItemsControl";
            internal const String ElementNotFound = "ElementNotFound";
            internal const String ErrorRenderingView = "ErrorRenderingView";
            internal const String MainSceneCannotBeModified = "MainSceneCannotBeModified";
            internal const String OwnerSceneCannotBeFound = "OwnerSceneCannotBeFound";
            internal const String ParentSceneDoesNotExist = "ParentSceneDoesNotExist";
            internal const String RelativePositionsAreNotSupportedOperationContextCannotResolveAbsolutePosition = "RelativePositionsAreNotSupportedOperationContextCannotResolveAbsolutePosition";
            internal const String TemplateNotApplied = "TemplateNotApplied";
            internal const String ViewContextNotConfiguredInView = "ViewContextNotConfiguredInView";
            internal const String ViewHostNotConfigured = "ViewHostNotConfigured";
            internal const String ViewMustBeContainedInAViewHostToSupportNavigation = "ViewMustBeContainedInAViewHostToSupportNavigation";
        }
    }
}
