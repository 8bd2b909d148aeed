/*
 * Four exception types for the layer system, each with the usual three constructors (none,
 * message, message plus inner exception) passing straight to Exception.
 * LayerManager.InitializeVisual throws LayerConfigurationException when the built layer structure
 * is incomplete or a layer can't be given an external form. VisualNotInitializedException comes
 * from element transformations requested before initialization finished. UnknownLayerException
 * carries the name of an identifier that GetLayer did not find.
 */
using System;

namespace Infragistics.Designers.Layers
{
    public class LayerConfigurationException : Exception
    {
        public LayerConfigurationException()
        {
        }

        public LayerConfigurationException(string message)
            : base(message)
        {
        }

        public LayerConfigurationException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }

    public class AdornerLayerException : Exception
    {
        public AdornerLayerException()
        {
        }

        public AdornerLayerException(string message)
            : base(message)
        {
        }

        public AdornerLayerException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }

    public class VisualNotInitializedException : Exception
    {
        #region Construction
        public VisualNotInitializedException()
        {
        }

        public VisualNotInitializedException(string message)
            : base(message)
        {
        }

        public VisualNotInitializedException(string message, Exception exception)
            : base(message, exception)
        {
        }
        #endregion //Construction
    }

    public class UnknownLayerException : Exception
    {
        #region Construction
        public UnknownLayerException()
        {
        }

        public UnknownLayerException(string message)
            : base(message)
        {
        }

        public UnknownLayerException(string message, Exception exception)
            : base(message, exception)
        {
        }
        #endregion //Construction
    }
}
