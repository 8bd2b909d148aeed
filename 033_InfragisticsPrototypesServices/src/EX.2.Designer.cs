namespace Infragistics.Prototypes.Services
{
    using System;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.CodeDom.Compiler;
    using System.Reflection;
    using System.Resources;
    using System.Globalization;
    using System.Threading;

    [GeneratedCode( "DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0" )]
    [DebuggerNonUserCode]
    internal class EX
    {

        /// <summary>
        /// Collection of the resource names within EX
        /// </summary>
        internal class ResourceNames
        {
            internal const string DocumentServiceDoesNotSupportThumbnailGeneration = "DocumentServiceDoesNotSupportThumbnailGeneration";
            internal const string DocumentTypeIsNotSupported = "DocumentTypeIsNotSupported";
            internal const string DocumentTypeServiceAlreadyRegistered = "DocumentTypeServiceAlreadyRegistered";
            internal const string FileTooLarge = "FileTooLarge";
            internal const string NoSuchDocument = "NoSuchDocument";
            internal const string NotAResourceDictionary = "NotAResourceDictionary";
            internal const string ResourceDictionaryNotFound = "ResourceDictionaryNotFound";
            internal const string ResourceNotFound = "ResourceNotFound";
            internal const string TypeMustBeAnEnum = "TypeMustBeAnEnum";
        }

        private static System.Resources.ResourceManager _resourceManager;
        private static object _internalSyncObject;

        internal EX()
        {
        }

        internal static object InternalSyncObject
        {
            get
            {
                if ((object.ReferenceEquals( _internalSyncObject, null )))
                {
                    Interlocked.CompareExchange( ref _internalSyncObject, new object(), null );
                }
                
                return _internalSyncObject;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute( System.ComponentModel.EditorBrowsableState.Never )]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((object.ReferenceEquals( _resourceManager, null )))
                {
                    Monitor.Enter( InternalSyncObject );
                    
                    try
                    {
                        if ((object.ReferenceEquals( _resourceManager, null )))
                        {
                            Interlocked.Exchange( ref _resourceManager, new System.Resources.ResourceManager( "Infragistics.Prototypes.Services.EX", typeof( EX ).Assembly ) );
                        }
                    }
                    finally
                    {
                        Monitor.Exit( InternalSyncObject );
                    }
                }
                
                return _resourceManager;
            }
        }

        private static System.Globalization.CultureInfo _resourceCulture;
        [System.ComponentModel.EditorBrowsableAttribute( System.ComponentModel.EditorBrowsableState.Never )]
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

        /// <summary>
        /// Looks up a localized string similar to Document type is not supported..
        /// </summary>
        internal static string DocumentTypeIsNotSupported
        {
            get
            {
                return ResourceManager.GetString( "DocumentTypeIsNotSupported", _resourceCulture );
            }
        }

        /// <summary>
        /// Looks up a localized string similar to resource dictionary is not a ResourceDictionary type.
        /// </summary>
        internal static string NotAResourceDictionary
        {
            get
            {
                return ResourceManager.GetString( "NotAResourceDictionary", _resourceCulture );
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Type needs to be an enum type.
        /// </summary>
        internal static string TypeMustBeAnEnum
        {
            get
            {
                return ResourceManager.GetString( "TypeMustBeAnEnum", _resourceCulture );
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Document service {0} does not support thumbnail generation..
        /// </summary>
        internal static string DocumentServiceDoesNotSupportThumbnailGeneration( object arg0 )
        {
            return string.Format(_resourceCulture, ResourceManager.GetString( "DocumentServiceDoesNotSupportThumbnailGeneration", _resourceCulture ), arg0);
        }

        /// <summary>
        /// Looks up a localized string similar to Document type service for {0} is already registered..
        /// </summary>
        internal static string DocumentTypeServiceAlreadyRegistered( object arg0 )
        {
            return string.Format(_resourceCulture, ResourceManager.GetString( "DocumentTypeServiceAlreadyRegistered", _resourceCulture ), arg0);
        }

        /// <summary>
        /// Looks up a localized string similar to The file with the path: {0} was larger than the allowed size.
        /// </summary>
        internal static string FileTooLarge( object arg0 )
        {
            return string.Format(_resourceCulture, ResourceManager.GetString( "FileTooLarge", _resourceCulture ), arg0);
        }

        /// <summary>
        /// Looks up a localized string similar to Document with the path of {0} does not exist or is protected and cannot be opened..
        /// </summary>
        internal static string NoSuchDocument( object arg0 )
        {
            return string.Format(_resourceCulture, ResourceManager.GetString( "NoSuchDocument", _resourceCulture ), arg0);
        }

        /// <summary>
        /// Looks up a localized string similar to Could not find ResourceDictionary file: {0}..
        /// </summary>
        internal static string ResourceDictionaryNotFound( object arg0 )
        {
            return string.Format(_resourceCulture, ResourceManager.GetString( "ResourceDictionaryNotFound", _resourceCulture ), arg0);
        }

        /// <summary>
        /// Looks up a localized string similar to Could not find resource named: {0}..
        /// </summary>
        internal static string ResourceNotFound( object arg0 )
        {
            return string.Format(_resourceCulture, ResourceManager.GetString( "ResourceNotFound", _resourceCulture ), arg0);
        }
    }
}
