#region Using directives

using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using System.Resources;
using System.ComponentModel;
using System.Reflection;

#endregion // Using directives

namespace Infragistics.Prototypes.Documents.Views {
    [GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0"), 
     DebuggerNonUserCodeAttribute()]
    internal class EX
    {
        static ResourceManager _resourceManager;
        static object _internalSyncObject;
        static CultureInfo _resourceCulture;

        internal EX()
        {}

        internal static object InternalSyncObject
        {
        	get
        	{
        	    if (object.ReferenceEquals(_internalSyncObject, null))
        	        Interlocked.CompareExchange( ref _internalSyncObject, new object(), null );
        	    
                return _internalSyncObject;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(_resourceManager, null))
                {
                    Monitor.Enter(InternalSyncObject);
                    
                    try
                    { 
                	    if (object.ReferenceEquals(_resourceManager, null))
                            Interlocked.Exchange(ref _resourceManager, new System.Resources.ResourceManager("Infragistics.Prototypes.Documents.Views.EX", typeof(Infragistics.Prototypes.Documents.Views.EX).Assembly));
                	}
                	finally
                	{
                	    Monitor.Exit(InternalSyncObject);
                	}
                }
                return _resourceManager;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return _resourceCulture;
            }
            set
            {
                _resourceCulture = value;
            }
        }

        internal static string CannotEditAKeyFrameFromATransitionThatIsNotBeingEdited {
            get {
                return ResourceManager.GetString("CannotEditAKeyFrameFromATransitionThatIsNotBeingEdited", _resourceCulture);
            }
        }

        internal static string DocumentTypeIsNotSupported {
            get {
                return ResourceManager.GetString("DocumentTypeIsNotSupported", _resourceCulture);
            }
        }

        internal static string ElementNotFound (object arg0)
        {
            return string.Format(_resourceCulture, ResourceManager.GetString("ElementNotFound", _resourceCulture), arg0);
        }

        internal static string InvalidSceneForNextTransition {
            get {
                return ResourceManager.GetString("InvalidSceneForNextTransition", _resourceCulture);
            }
        }

        internal static string NoContentOnView {
            get {
                return ResourceManager.GetString("NoContentOnView", _resourceCulture);
            }
        }

        internal static string SceneEditingNotSupported {
            get {
                return ResourceManager.GetString("SceneEditingNotSupported", _resourceCulture);
            }
        }

        internal static string ShouldNotExistSceneAssociatedWithCommand {
            get {
                return ResourceManager.GetString("ShouldNotExistSceneAssociatedWithCommand", _resourceCulture);
            }
        }

        internal static string TransactionAlreadyInProgress {
            get {
                return ResourceManager.GetString("TransactionAlreadyInProgress", _resourceCulture);
            }
        }

        internal class ResourceNames
        {
            internal const string CannotEditAKeyFrameFromATransitionThatIsNotBeingEdited = "CannotEditAKeyFrameFromATransitionThatIsNotBeingEdited";
            internal const string DocumentTypeIsNotSupported = "DocumentTypeIsNotSupported";
            internal const string ElementNotFound = "ElementNotFound";
            internal const string InvalidSceneForNextTransition = "InvalidSceneForNextTransition";
            internal const string NoContentOnView = "NoContentOnView";
            internal const string SceneEditingNotSupported = "SceneEditingNotSupported";
            internal const string ShouldNotExistSceneAssociatedWithCommand = "ShouldNotExistSceneAssociatedWithCommand";
            internal const string TransactionAlreadyInProgress = "TransactionAlreadyInProgress";
        }
    }
}
